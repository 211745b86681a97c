/*
 * List adapter that shows one row per sensor in the shared TrignoGlobal sensor list, each with a
 * name, MVC value, target switch and ratio field, and lets the user open an MVC dialog per sensor.
 * Each row is built once and returned as is on later calls. Its controls are tagged with the row
 * position, which the handlers use to index straight into the sensor list. Row views are also kept
 * in mViewList so that a saved MVC value can be written into the right row. Before the dialog
 * opens, DeselectOtherComponents uses the component manager to leave only the chosen sensor
 * selected. A failure, or the dialog's dismissal, hands control to the activity's RelinkSensor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using DelsysAPI.Contracts;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class TrignoMVCListAdapter : BaseAdapter<SensorItem>
    {
        /// <summary>
        /// Host activity. It supplies the inflater, the fragment manager, the running-task check
        /// and RelinkSensor.
        /// </summary>
        private TopActivity mActivity;
        private ViewGroup mViewGroup;
        /// <summary>
        /// Performs the select and deselect calls on sensors and is passed on to the MVC dialog.
        /// </summary>
        private ITrignoBtManager mComponentManager;
        private Android.Support.V4.App.Fragment mFragment;

        /// <summary>
        /// Row views indexed by position and filled by GetView. Mvc_OnSaveMVC looks rows up here to
        /// update their MVC label.
        /// </summary>
        List<View> mViewList = new List<View>();

        public TrignoMVCListAdapter(TopActivity context,Android.Support.V4.App.Fragment fragment, ITrignoBtManager manager)
        {
            this.mActivity = context;
            this.mComponentManager = manager;
            this.mFragment = fragment;
        }

        public override SensorItem this[int position]
        {
            // Items and count are read live from the shared list rather than from a copy.
            get { return TrignoGlobal.Singleton.Instance.SensorList[position]; }
        }

        public override int Count
        {
            get { return TrignoGlobal.Singleton.Instance.SensorList.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }


        public override int ViewTypeCount
        {
            // One view type per row, so a row view is only ever handed back for its own position.
            // Max keeps the count at 1 or more when the list is empty, since ListView requires a
            // positive count.
            get { return Math.Max(1, Count); }
        }

        public override int GetItemViewType(int position)
        {
            // Each position is its own type, matching ViewTypeCount.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = TrignoGlobal.Singleton.Instance.SensorList[position];
            String typeName = item.SensorType;
            View tempView = convertView;

            // The first parent seen is kept, and later calls do not replace it.
            if (mViewGroup == null)
                mViewGroup = parent;

            //  Not found in view pool
            if (tempView == null)
            {
                // Inflate Trigno MVC fragment ListView item
                tempView = this.mActivity.LayoutInflater.Inflate(Resource.Layout.trigno_mvc_fragment_child_layout, null);
                // Set Tag
                tempView.Tag = position;

                TextView sensorNameTextView = tempView.FindViewById<TextView>(Resource.Id.sensorItemNameTextView);
                ImageButton mvcButton = tempView.FindViewById<ImageButton>(Resource.Id.mvcButton);
                TextView mvcNumberTextView = tempView.FindViewById<TextView>(Resource.Id.mvcNumberTextView);
                var mvcSwitch = tempView.FindViewById<Switch>(Resource.Id.mvcSwitch);
                ImageView sensorNameFlipButton = tempView.FindViewById<ImageView>(Resource.Id.sensorNameFlipButton);
                EditText ratioEditText = tempView.FindViewById<EditText>(Resource.Id.ratioEditText);

                // Set tag
                mvcButton.Tag = position;
                mvcSwitch.Tag = position;
                sensorNameFlipButton.Tag = position;
                mvcNumberTextView.Tag = position;
                ratioEditText.Tag = position;

                // The alias wins when set, and a null alias falls back to the sensor name.
                sensorNameTextView.Text = item.AliasName == null ? item.SensorName : item.AliasName;
                mvcNumberTextView.Text = StringUtils.DoFormat4Dig(item.TargetMVC1) + "mV";

                // Add mvc switch event
                mvcSwitch.Checked = item.IsTarget;
                // The ratio is shown as a whole percent, so an MVCRatio of 0.8 shows as 80.
                ratioEditText.Text = Math.Round((double)(item.MVCRatio * 100f)).ToString();

                // Handlers are attached after the initial values are set, so filling the row does
                // not trigger them.
                mvcSwitch.CheckedChange += MvcSwitch_CheckedChange;
                mvcButton.Click += MvcButton_Click;
                ratioEditText.TextChanged += MvcRatio_TextChanged;

                // Selection image change
                if (item.IsSelected)
                {
                    // Selected sensors start with the up arrow, and others keep the layout's
                    // image.
                    sensorNameFlipButton.SetImageResource(Resource.Drawable.ic_arrow_drop_up);
                }

                // Add appends, so a row lands at its own index only when positions are built in
                // ascending order, such as 0, 1, 2.
                if (position < mViewList.Count)
                    mViewList[position] = tempView;
                else
                    mViewList.Add(tempView);
            }
            // A non-null convertView is returned without refreshing its contents.
            return tempView;
        }

        /// <summary>
        /// The ratio field is a whole percent, so 85 stores 0.85. Empty text is skipped, and
        /// negatives turn red and are not stored. Non-integer text such as 8.5 fails int.Parse and
        /// is ignored by the catch.
        /// </summary>
        void MvcRatio_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EditText editText = sender as EditText;
            int index = (int)editText.Tag;
            try
            {
                if (!string.IsNullOrEmpty(editText.Text.ToString()))
                {
                    int mvcGain = int.Parse(editText.Text.ToString());
                    if (mvcGain < 0)
                    {
                        editText.SetTextColor(Color.Red);
                        return;
                    }
                    else
                    {
                        editText.SetTextColor(Color.Black);
                        TrignoGlobal.Singleton.Instance.SensorList[index].MVCRatio = mvcGain / 100.0f;
                    }
                }
            }
            catch (Exception)
            {
                // Cannot convert
            }
        }

        /// <summary>
        /// Sets the tagged sensor's IsTarget to follow the switch.
        /// </summary>
        void MvcSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            Switch mvcswitch = sender as Switch;
            int index = (int)mvcswitch.Tag;
            if (e.IsChecked)
            {
                TrignoGlobal.Singleton.Instance.SensorList[index].IsTarget = true;
            }
            else
            {
                TrignoGlobal.Singleton.Instance.SensorList[index].IsTarget = false;
            }
        }

        // Open the MVC dialog for the sensor
        private async void MvcButton_Click(object sender, EventArgs e)
        {
            // No MVC dialog can open while the activity is running a task.
            if (this.mActivity.IsTaskRunning)
            {
                Toast.MakeText(Android.App.Application.Context, "Please stop task first", ToastLength.Long).Show();
                return;
            }

            ImageButton mvctv = sender as ImageButton;
            int tempIndex = (int)mvctv.Tag;
            System.Console.WriteLine("click setting button in child view index is {0}", tempIndex);

            // The sensor type is compared as a string. The listed codes are refused with a toast
            // before any selection changes.
            string sensorType = TrignoGlobal.Singleton.Instance.SensorList[tempIndex].Sensor.Properties.SensorType;
            if (sensorType.Equals("20") || sensorType.Equals("21") || sensorType.Equals("22") || sensorType.Equals("23") || sensorType.Equals("25") || sensorType.Equals("26"))
            {
                Toast.MakeText(this.mActivity, Resource.String.toast_mvc_sensor_not_supported, ToastLength.Long).Show();
                return;
            }

            // Only the chosen sensor is left selected before the dialog opens. If a select or
            // deselect call fails, the sensors are relinked and the dialog does not open.
            try
            {
                await DeselectOtherComponents(tempIndex);
            }
            catch (Exception)
            {
                this.mActivity.RelinkSensor();
                return;
            }
            // The dialog gets the sensor, its list item, the manager and the row position. Its
            // save and dismiss events are routed back into this adapter.
            Android.App.FragmentManager fm = this.mActivity.FragmentManager;
            Android.App.FragmentTransaction ft = fm.BeginTransaction();
            TrignoLayout.TrignoBTMVCDialog TDF = new TrignoLayout.TrignoBTMVCDialog(this.mActivity, TrignoGlobal.Singleton.Instance.SensorList[tempIndex].Sensor, TrignoGlobal.Singleton.Instance.SensorList[tempIndex], mComponentManager, tempIndex);
            TDF.OnSaveMVC += Mvc_OnSaveMVC;
            TDF.OnDismissMVC += Mvc_OnDismissMVC;
            // Not cancelable, so a back press or an outside touch does not close it.
            TDF.Cancelable = false;
            TDF.Show(ft, "TrignoBT MVC");
        }

        /// <summary>
        /// Relinks the sensors whenever the dialog is dismissed.
        /// </summary>
        private void Mvc_OnDismissMVC(object sender, OnMVCDismissEventArgs e)
        {
            this.mActivity.RelinkSensor();
        }

        /// <summary>
        /// A negative index means there is no row to update. Otherwise the row's MVC label is
        /// rewritten in the same format as at inflation, with an mV suffix.
        /// </summary>
        private void Mvc_OnSaveMVC(object sender, OnMVCSaveEventArgs e)
        {
            if (e.Index >= 0)
            {
                mViewList[e.Index].FindViewById<TextView>(Resource.Id.mvcNumberTextView).Text = StringUtils.DoFormat4Dig(e.NewMvcValue) + "mV";
            }
        }

        private void SensorImageView_Click(object sender, EventArgs e)
        {
            ImageView imageView = (ImageView)sender;
            System.Console.WriteLine("Sensor ImageView in the list view now, index is {0}", imageView.Tag);
            string text = string.Format("index is {0}", imageView.Tag);
            Toast.MakeText(this.mActivity, text, ToastLength.Long).Show();
        }

        private void ButtonSensorDetail_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            int index = Convert.ToInt32(button.Tag);
            View itemView = mViewList[index];
            if (TrignoGlobal.Singleton.Instance.SensorList[index].IsSelected)
            {
                int back = ContextCompat.GetColor(this.mActivity, Resource.Color.sensorListNormalBackground);
                Color newColor = new Android.Graphics.Color(back);
                itemView.SetBackgroundColor(newColor);
                TrignoGlobal.Singleton.Instance.SensorList[index].IsSelected = !TrignoGlobal.Singleton.Instance.SensorList[index].IsSelected;
            }
            else
            {
                int back = ContextCompat.GetColor(this.mActivity, Resource.Color.sensorListHighLightBackground);
                Color newColor1 = new Android.Graphics.Color(back);
                itemView.SetBackgroundColor(newColor1);
                TrignoGlobal.Singleton.Instance.SensorList[index].IsSelected = !TrignoGlobal.Singleton.Instance.SensorList[index].IsSelected;
            }
            System.Console.WriteLine("click button in the list view now, index is {0}", button.Tag);
        }

        /// <summary>
        /// Awaits each call in list order, one at a time. For example, with three sensors, index 1,
        /// and sensors 0 and 2 selected: sensor 0 is deselected, sensor 1 is selected, and sensor 2
        /// is deselected. A failed call sets IsSelected from its result and throws, so later
        /// sensors are untouched and the caller relinks.
        /// </summary>
        private async Task DeselectOtherComponents(int index)
        {
            // Every sensor's state is kept first, so a relink after a failure restores the sensors
            // that the walk did not reach as well.
            foreach (SensorItem sensorItem in TrignoGlobal.Singleton.Instance.SensorList)
                sensorItem.IsPreviousSelected = sensorItem.IsSelected;
            for (int i = 0; i < TrignoGlobal.Singleton.Instance.SensorList.Count; i++)
            {
                if (i == index)
                {
                    TrignoGlobal.Singleton.Instance.SensorList[i].IsPreviousSelected = TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected;
                    if (!TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected)
                    {
                        // The chosen sensor is selected only if it is not already. A false result
                        // leaves it unselected and stops the walk.
                        bool result = await SelectComponent(TrignoGlobal.Singleton.Instance.SensorList[i]);
                        TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected = result;
                        if (!result)
                            throw new System.Exception("crazy exception");
                    }
                }
                else
                {
                    TrignoGlobal.Singleton.Instance.SensorList[i].IsPreviousSelected = TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected;
                    if (TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected)
                    {
                        // A successful deselect makes IsSelected false. A false result keeps the
                        // sensor selected and stops the walk.
                        bool result = await DeselectComponent(TrignoGlobal.Singleton.Instance.SensorList[i]);
                        TrignoGlobal.Singleton.Instance.SensorList[i].IsSelected = !result;
                        if (!result)
                            throw new System.Exception("crazy exception");
                    }

                }
            }
        }

        /// <summary>
        /// Returns the manager's result for the item's sensor; SelectComponent below does the same
        /// for selection.
        /// </summary>
        public async Task<bool> DeselectComponent(SensorItem si)
        {
            bool d_result = await mComponentManager.DeselectComponentAsync(si.Sensor);
            return d_result;
        }

        public async Task<bool> SelectComponent(SensorItem si)
        {
            bool s_result = await mComponentManager.SelectComponentAsync(si.Sensor);
            return s_result;
        }
    }
}
