/*
 * Lists TrignoTriggerInfo entries as rows showing the trigger type title, a sensor spinner, the
 * channel type description and an editable threshold. Only the sensor and the threshold can be
 * changed here. The spinner's ItemSelected handler stores the chosen SensorID, and the threshold's
 * TextChanged handler stores each valid number. Both write directly to the entry in the caller's
 * list, found through the position kept in each view's Tag. A new row with fresh handlers is
 * inflated on every GetView call.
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
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoTrigger;
using VelleRel.TrignoTrigger;
using TrignoAvantiAndroid.TrignoActivity;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class TriggerListAdapter : BaseAdapter<TrignoTriggerInfo>
    {
        private TopActivity mActivity;
        private ViewGroup mViewGroup = null;
        /// <summary>
        /// Held by reference, so edits go straight into the caller's TrignoTriggerInfo objects.
        /// </summary>
        private List<TrignoTriggerInfo> mTriggerInfoList;
        private Android.Support.V4.App.Fragment mFragment;


        public TriggerListAdapter(TopActivity context, Android.Support.V4.App.Fragment fragment, List<TrignoTriggerInfo> triggerinfoList)
        {
            this.mActivity = context;
            this.mTriggerInfoList = triggerinfoList;
            this.mFragment = fragment;
        }

        public override TrignoTriggerInfo this[int position]
        {
            get
            {
                return mTriggerInfoList[position];
            }
        }

        public override int Count
        {
            get
            {
                return mTriggerInfoList.Count;
            }
        }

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

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var item = mTriggerInfoList[position];

            var view = convertView;

            if (mViewGroup == null)
            {
                mViewGroup = parent;
            }

            view = mActivity.LayoutInflater.Inflate(Resource.Layout.trigger_table_row, null);
            view.Tag = position;
            
            var TitleTXT = view.FindViewById<TextView>(Resource.Id.tv_trigger_title);
            var InputSensorSpinner = view.FindViewById<Spinner>(Resource.Id.InputSensorSpinner);
            var ChannelTV = view.FindViewById<TextView>(Resource.Id.tv_channel_desc);            
            var ThreshEV = view.FindViewById<EditText>(Resource.Id.thresh_value);


            TitleTXT.Tag = position;
            InputSensorSpinner.Tag = position;
            ChannelTV.Tag = position;
            ThreshEV.Tag = position;

            // Sensor choices are the currently selected sensors; the index lookup below searches
            // this same filtered list.
            var slist = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected == true).ToList();            
            var dataAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, slist);
            dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            InputSensorSpinner.Adapter = dataAdapter;

            // Guid.Empty stands for no sensor; otherwise the sensor is found by SensorID, and
            // FindIndex gives -1 when it is not among the selected ones.
            if (item.TriggerSensorID != System.Guid.Empty)
            {
                int pos = slist.FindIndex(t => t.SensorID.Equals(item.TriggerSensorID));
                InputSensorSpinner.SetSelection(pos);
            }
            InputSensorSpinner.ItemSelected += InputSensorSpinner_ItemSelected;        

            // Type and channel are shown read-only, as their descriptions.
            TitleTXT.Text = item.TriggerType.GetDescription();
            ChannelTV.Text = item.TriggerChannelType.GetDescription();

            // The threshold is shown through StringUtils.DoFormat4Dig, and Text is set before
            // TextChanged is attached, so this initial fill does not run the handler.
            ThreshEV.Text = StringUtils.DoFormat4Dig(item.Threshold);
            ThreshEV.TextChanged += EditThreshold_TextChanged; ;


            return view;

        }

        /// <summary>
        /// Checks the threshold as the user types. Text that parses to 0 or more turns black and is
        /// stored, so 0.75 sets Threshold to 0.75. A negative value such as -2 turns red and is not
        /// stored. Empty text is ignored, and text that float.Parse rejects throws into the empty
        /// catch, leaving both the color and the stored value as they were.
        /// </summary>
        private void EditThreshold_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var TV = sender as EditText;
            
            try
            {
                if (!String.IsNullOrEmpty(TV.Text.ToString()))
                {
                    // float.Parse follows the current culture, so the decimal separator it accepts
                    // depends on the device locale.
                    float th = float.Parse(TV.Text.ToString());
                    if (th < 0.0f)
                    {
                        TV.SetTextColor(Android.Graphics.Color.Red);
                    }
                    else
                    {
                        TV.SetTextColor(Android.Graphics.Color.Black);

                        var pos = (int)TV.Tag;
                        mTriggerInfoList[pos].Threshold = th;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
          

        /// <summary>
        /// Casts the selected spinner entry back to SensorItem and saves its SensorID on the entry
        /// for this row.
        /// </summary>
        private void InputSensorSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            int pos = (int)spinner.Tag;            
            var sel = ObjectTypeHelper.Cast<SensorItem>(spinner.SelectedItem);
            this.mTriggerInfoList[pos].TriggerSensorID = sel.SensorID;
        }
    }
}
