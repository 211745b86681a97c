/*
 * Binds a list of TriggerListItem objects to rows that each hold three spinners: an input sensor,
 * an input channel type and a trigger type. GetView builds each row and preselects every spinner
 * from its item. The ItemSelected handlers write the user's choice back into the same
 * TriggerListItem, so the caller's list is edited in place. Each spinner carries its row position
 * in Tag, which is how a shared handler finds the item to change. The sensor choices are the
 * sensors marked IsSelected in the global sensor list at the moment the row is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoTrigger;
using VelleRel.TrignoTrigger;
using TrignoAvantiAndroid.TrignoActivity;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class SourceListAdapter : BaseAdapter<TriggerListItem>
    {
        private TopActivity mActivity;
        private ViewGroup mViewGroup = null;
        /// <summary>
        /// Kept by reference: the handlers below modify its items and DeleteBtn_Click removes from
        /// it, so the owner of the list sees those changes directly.
        /// </summary>
        private List<TriggerListItem> mTriggerList;
        private Android.Support.V4.App.Fragment mFragment;


        public SourceListAdapter(TopActivity context, Android.Support.V4.App.Fragment fragment, List<TriggerListItem> triggerList)
        {
            this.mActivity = context;
            this.mTriggerList = triggerList;
            this.mFragment = fragment;
        }

        public override TriggerListItem this[int position]
        {
            get
            {
                return mTriggerList[position];
            }
        }

        public override int Count
        {
            get
            {
                return mTriggerList.Count;
            }
        }

        /// <summary>
        /// Ids are plain positions, so they shift whenever an earlier item is removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int ViewTypeCount
        {
            get
            {
                return 1;
            }
        }

        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// A fresh row is inflated on every call and convertView is not reused, so new spinners and
        /// new handler subscriptions are created each time a row is shown.
        /// </summary>
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var item = mTriggerList[position];

            var view = convertView;

            if (mViewGroup == null)
            {
                mViewGroup = parent;
            }

            view = mActivity.LayoutInflater.Inflate(Resource.Layout.source_table_row, null);
            // The position in each Tag lets the shared handlers map a view back to its entry in
            // mTriggerList.
            view.Tag = position;
            
            var InputSensorSpinner = view.FindViewById<Spinner>(Resource.Id.InputSensorSpinner);
            var InputTypeSpinner = view.FindViewById<Spinner>(Resource.Id.InputTypeSpinner);
            var TriggerTransformSpinner = view.FindViewById<Spinner>(Resource.Id.TriggerTransformSpinner);

            InputSensorSpinner.Tag = position;
            InputTypeSpinner.Tag = position;
            TriggerTransformSpinner.Tag = position;

            // Only sensors with IsSelected set are offered, and this filtered list fixes the
            // spinner indexes, so the lookup below must search this same list.
            var slist = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected == true).ToList();            
            var dataAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, slist);
            dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            InputSensorSpinner.Adapter = dataAdapter;


            // Guid.Empty means no sensor is chosen yet, and the spinner stays on its default
            // entry; otherwise FindIndex looks the sensor up by SensorID in the filtered list and
            // yields -1 when it is not among the selected sensors.
            if (item.InputSensorID != System.Guid.Empty)
            {
                int pos = slist.FindIndex(t => t.SensorID.Equals(item.InputSensorID));
                InputSensorSpinner.SetSelection(pos);
            }
            InputSensorSpinner.ItemSelected += InputSensorSpinner_ItemSelected;


            // Channel choices are the descriptions of the TransformChannelTypes values that
            // StringUtils filters by AvantiAttribute; the item's current type is located by
            // matching its description text in this list.
            var inflist = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, VelleRel.TrignoAttribute.AvantiAttribute>().ToList();
            var dataAdapter1 = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, inflist);
            dataAdapter1.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            InputTypeSpinner.Adapter = dataAdapter1;
            if (item.InputChannelType != null)
            {
                int pos = inflist.IndexOf(StringUtils.GetDescription(item.InputChannelType));
                InputTypeSpinner.SetSelection(pos);                
            }
            InputTypeSpinner.ItemSelected += InputChannelSpinner_ItemSelected; ;


            // Trigger choices are the descriptions of every TrignoTriggerType value.
            var triggerlist = StringUtils.GetDescriptions(typeof(TrignoTriggerType)).ToList();
            var dataAdapter2 = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, triggerlist);
            dataAdapter2.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            TriggerTransformSpinner.Adapter = dataAdapter2;
            if (item.TrignoTriggerInfo.TriggerType != null)
            {
                // The enum's integer value is used directly as the spinner index, which matches
                // the description list only when the values run 0, 1, 2 and so on in the same
                // order GetDescriptions returns them.
                int pos = (int)item.TrignoTriggerInfo.TriggerType;
                TriggerTransformSpinner.SetSelection(pos);
            }
            TriggerTransformSpinner.ItemSelected += TriggerTransformSpinner_ItemSelected;

            return view;
        }

        /// <summary>
        /// Turns the chosen description back into a TrignoTriggerType and stores it on the
        /// TrignoTriggerInfo of the row found through the spinner's Tag.
        /// </summary>
        private void TriggerTransformSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            int pos = (int)spinner.Tag;
            string str = (string)spinner.SelectedItem;
            var type = str.GetEnumValueFromDescription<TrignoTriggerType>();
            this.mTriggerList[pos].TrignoTriggerInfo.TriggerType = type;
        }
        

        /// <summary>
        /// Same round trip as the trigger spinner: the description text becomes a
        /// TransformChannelTypes value, which is written to the item's InputChannelType.
        /// </summary>
        private void InputChannelSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            int pos = (int)spinner.Tag;
            string str = (string)spinner.SelectedItem;
            TransformChannelTypes type = str.GetEnumValueFromDescription<TransformChannelTypes>();
            this.mTriggerList[pos].InputChannelType = type;
        }


        /// <summary>
        /// The spinner's entries are SensorItem objects, so the selection is cast back and only its
        /// SensorID is kept on the item.
        /// </summary>
        private void InputSensorSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            int pos = (int)spinner.Tag;            
            var sel = ObjectTypeHelper.Cast<SensorItem>(spinner.SelectedItem);
            this.mTriggerList[pos].InputSensorID = sel.SensorID;
        }

        /// <summary>
        /// Removes the item at the position held in the button's Tag and refreshes the list;
        /// because ids and Tags are positions, every later row is rebuilt with its new index.
        /// </summary>
        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            var item = sender as Button;
            var pos = (int)item.Tag;

            this.mTriggerList.RemoveAt(pos);

            NotifyDataSetChanged();
        }
    }
}
