/*
 * Shows an editable list of trigger pairs, one row per TriggerListItem, and writes each user edit
 * straight back into the shared list passed to the constructor. GetView builds every row from
 * scratch, fills its spinners from the selected sensors and from enum descriptions, preselects
 * current values and tags each widget with the row position. The event handlers read that tag to
 * find which list entry to change. Deleting removes the entry and calls NotifyDataSetChanged so
 * rows are rebuilt with new tags.
 */
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using VelleRel.TrignoAttribute;
using VelleRel.TrignoTrigger;
using System;
using System.Collections.Generic;
using System.Linq;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoTrigger;
using TrignoAvantiAndroid.Util;
using Color = Android.Graphics.Color;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class TriggerPairListAdapter : BaseAdapter<VelleRel.TrignoTrigger.TriggerListItem>
    {
        /// <summary>
        /// Supplies the layout inflater for rows and the context for every spinner adapter.
        /// </summary>
        TopActivity mActivity;
        /// <summary>
        /// Holds the parent from the first GetView call only; later calls leave it unchanged.
        /// </summary>
        ViewGroup mViewGroup;

        /// <summary>
        /// Kept as the caller's own list object, so edits and deletions made here are seen by
        /// whoever passed it in.
        /// </summary>
        List<TriggerListItem> mTriggerList;

        Fragment mFragment;

        public TriggerPairListAdapter(TopActivity context, Fragment fragment, List<TriggerListItem> triggerList)
        {
            this.mActivity = context;
            this.mTriggerList = triggerList;
            this.mFragment = fragment;

        } // TriggerPairListAdapter()

        public override VelleRel.TrignoTrigger.TriggerListItem this[int position] => mTriggerList[position];
        public override int Count => mTriggerList.Count;

        /// <summary>
        /// The position doubles as the id, so ids shift when an earlier row is deleted.
        /// </summary>
        public override long GetItemId(int position) => position;

        /// <summary>
        /// All positions share one view type; GetView inflates a fresh row on every call, so a
        /// row built for one item is never reused for another item's position.
        /// </summary>
        public override int ViewTypeCount => 1;
        public override int GetItemViewType(int position) => 0;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;

            TriggerListItem item = mTriggerList[position];

            if (mViewGroup == null) { this.mViewGroup = parent; }

            // A new row is inflated on every call and convertView is ignored, so handlers attached
            // below are never added twice to the same widget.
            row = mActivity.LayoutInflater.Inflate(Resource.Layout.TriggerPairItemView, null);
            row.Tag = position;

            //Trigger
            Spinner triggerSensorSpinner = row.FindViewById<Spinner>(Resource.Id.TriggerSensorSpinner);
            Spinner triggerStreamTypeSpinner = row.FindViewById<Spinner>(Resource.Id.TriggerStreamTypeSpinner);
            Spinner triggerTransformSpinner = row.FindViewById<Spinner>(Resource.Id.TriggerTransformSpinner);

            //Input
            Spinner inputSensorSpinner = row.FindViewById<Spinner>(Resource.Id.InputSensorSpinner);
            Spinner inputStreamTypeSpinner = row.FindViewById<Spinner>(Resource.Id.InputStreamTypeSpinner);

            //Threshold Item
            EditText thresholdTxt = row.FindViewById<EditText>(Resource.Id.ThresholdTxt);

            //DeleteBtn
            Button deleteBtn = row.FindViewById<Button>(Resource.Id.DeleteBtn);

            // Every widget carries its row position so the shared handlers can tell which list
            // entry to update, e.g. a spinner tagged 2 edits mTriggerList[2].
            triggerSensorSpinner.Tag = position;
            triggerStreamTypeSpinner.Tag = position;
            triggerTransformSpinner.Tag = position;
            inputSensorSpinner.Tag = position;
            inputStreamTypeSpinner.Tag = position;
            thresholdTxt.Tag = position;
            deleteBtn.Tag = position;

            //sensorSpinner
            List<SensorItem> streamableSensorList = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();
            ArrayAdapter sensorAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, streamableSensorList);
            sensorAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            triggerSensorSpinner.Adapter = sensorAdapter;

            // FindIndex returns -1 when the stored sensor id is not among the currently selected
            // sensors.
            if (item.InputSensorID != Guid.Empty)
            {
                // found the sensor in the streamable sensor list
                int index = streamableSensorList.FindIndex(t => t.SensorID.Equals(item.InputSensorID));
                triggerSensorSpinner.SetSelection(index);
            } // if

            // The spinner found by TriggerSensorSpinner is wired to the handler that sets
            // InputSensorID.
            triggerSensorSpinner.ItemSelected += InputSensorSpinner_ItemSelected;

            //Input
            List<string> triggerChannels = StringUtils.FilterStringEnumWithAttributeOf<TransformChannelTypes, AvantiAttribute>().ToList();
            var triggerArrayAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, triggerChannels);
            triggerArrayAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            triggerStreamTypeSpinner.Adapter = triggerArrayAdapter;

            if (item.InputChannelType != null)
            {
                // found the channel in the channel list
                int index = triggerChannels.IndexOf(StringUtils.GetDescription(item.InputChannelType));
                triggerStreamTypeSpinner.SetSelection(index);
            } // if

            // Selections from this spinner set InputChannelType on the item.
            triggerStreamTypeSpinner.ItemSelected += InputChannelSpinner_ItemSelected;

            var enumsValues = StringUtils.GetDescriptions(typeof(TrignoTriggerType)).ToList();

            //triggerTransformSpinner
            var transformAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, enumsValues);
            transformAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            triggerTransformSpinner.Adapter = transformAdapter;

            // The enum value itself is used as the spinner position, which matches only while
            // GetDescriptions lists descriptions in declaration order and the values run 0, 1, 2
            // and so on; a value of 2 selects the third entry.
            if (item.TrignoTriggerInfo.TriggerType != null)
            {
                int triggerTransformEnumValue = (int)item.TrignoTriggerInfo.TriggerType;
                triggerTransformSpinner.SetSelection(triggerTransformEnumValue);
            } // if

            triggerTransformSpinner.ItemSelected += TriggerTransformSpinner_ItemSelected;

            //TriggerSensorSpinner
            var triggerSensorAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, streamableSensorList);
            triggerSensorAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            inputSensorSpinner.Adapter = triggerSensorAdapter;

            if (item.TrignoTriggerInfo.TriggerSensorID != Guid.Empty)
            {
                // found the sensor in the streamable sensor list
                int index = streamableSensorList.FindIndex(t => t.SensorID.Equals(item.TrignoTriggerInfo.TriggerSensorID));
                inputSensorSpinner.SetSelection(index);
            } // if

            // The spinner found by InputSensorSpinner is wired to the handler that sets
            // TriggerSensorID.
            inputSensorSpinner.ItemSelected += TriggerSensorSpinner_ItemSelected;

            // Channel Type
            ArrayAdapter inputChannelAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, triggerChannels);
            inputChannelAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            inputStreamTypeSpinner.Adapter = inputChannelAdapter;

            inputStreamTypeSpinner.ItemSelected += TriggerChannelSpinner_ItemSelected;

            //EmgThreshold Value
            thresholdTxt.Text = StringUtils.DoFormat4Dig(item.TrignoTriggerInfo.Threshold);
            thresholdTxt.TextChanged += ThresholdTxt_TextChanged;

            deleteBtn.Text = "Delete";
            deleteBtn.Click += DeleteBtn_Click;

            return row;

        }

        private void ThresholdTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Entered on every keystroke, so partial text such as "-" or "1." can reach the parse
            // below.
            EditText thresholdTxt = sender as EditText;

            try
            {
                // Empty text returns early, leaving the stored threshold and text colour
                // unchanged.
                if (string.IsNullOrEmpty((thresholdTxt.Text).ToString())) { return; }

                // Text that fails to parse throws and is swallowed by the empty catch, so the last
                // good value stays stored.
                var value = float.Parse((thresholdTxt.Text).ToString());

                // Negative values are only flagged in red and never stored; typing "-0.5" keeps
                // the previous threshold, while "1.25" turns black and is saved.
                if (value < 0)
                {
                    thresholdTxt.SetTextColor(Color.Red);
                }
                else
                {
                    thresholdTxt.SetTextColor(Color.Black);

                    int index = (int)thresholdTxt.Tag;

                    this.mTriggerList[index].TrignoTriggerInfo.Threshold = value;
                }
            }
            catch (Exception) { }
        }

        private void TriggerTransformSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            // The tag set in GetView gives the list position this spinner belongs to.
            int index = (int)spinner.Tag;

            // Reverses the mapping used when filling the spinner: the shown description is turned
            // back into its TrignoTriggerType value.
            var enumValue = StringUtils.GetEnumValueFromDescription<TrignoTriggerType>((string)spinner.SelectedItem);
            this.mTriggerList[index].TrignoTriggerInfo.TriggerType = enumValue;
        }

        private void TriggerSensorSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            int index = (int)spinner.Tag;

            // Spinner items come back as Java objects, so the selection is cast back to SensorItem
            // before its id is read.
            var selectedSensor = ObjectTypeHelper.Cast<SensorItem>(spinner.SelectedItem);
            this.mTriggerList[index].TrignoTriggerInfo.TriggerSensorID = selectedSensor.SensorID;
        }

        private void TriggerChannelSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            int index = (int)spinner.Tag;

            var selectedString = (string)spinner.SelectedItem;
            var value = StringUtils.GetEnumValueFromDescription<TransformChannelTypes>(selectedString);
        }

        private void InputChannelSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            int index = (int)spinner.Tag;

            var selectedString = (string)spinner.SelectedItem;
            var value = StringUtils.GetEnumValueFromDescription<TransformChannelTypes>(selectedString);
            // Stores the channel chosen in the spinner found by TriggerStreamTypeSpinner as the
            // item's input channel.
            this.mTriggerList[index].InputChannelType = value;
        }

        private void InputSensorSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            int index = (int)spinner.Tag;

            var selectedSensor = ObjectTypeHelper.Cast<SensorItem>(spinner.SelectedItem);
            // Stores the chosen sensor id as the item's InputSensorID.
            this.mTriggerList[index].InputSensorID = selectedSensor.SensorID;
        }

        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            Button deleteBtn = sender as Button;
            int index = (int)deleteBtn.Tag;

            // Removing shifts every later item down one place; for example deleting position 1 of
            // 3 moves the old position 2 to 1.
            this.mTriggerList.RemoveAt(index);
            // Triggers a rebuild of the rows, so each new row is tagged with its item's new
            // position and the handlers keep editing the right entry.
            NotifyDataSetChanged();
        } // DeleteBtn_Click()

    }
}
