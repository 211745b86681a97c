/*
 * Shows a settings dialog for one sensor, where the user picks a sample mode, accelerometer and
 * gyroscope ranges, and two switch options, then writes the choice back to the sensor
 * configuration and the SensorItem. OnCreateView wires the widgets and groups the configuration's
 * sample mode strings by their first comma segment. It then calls RefreshUI, which selects the
 * saved mode (or the configuration's current one) and sets the switches from a GPIO number.
 * Spinner events rebuild a comma-separated mode key held in mModeKey; AdjustBandwidth queries that
 * key, and the save button passes it to SelectSampleMode along with the GPIO number read from the
 * switches. Other buttons open help, info, identify, MVC and SQC dialogs, and dismissing the
 * dialog asks the owning fragment to relink the sensor.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Android.App;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Text;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Contracts;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;

using Android.Support.V7.App;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.Util;
using Android.Graphics;
using DelsysAPI.Pipelines;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// Edits made while the dialog is open go onto the mSensorItem and mComponent passed to the
    /// constructor: the alias is written on every keystroke, while the mode and GPIO are applied to
    /// the configuration only by the save button.
    /// </summary>
    internal class TrignoBTSensorSettingSimpleDialog : DialogFragment
    {
        #region -- Private Member Variable --
        /// <summary>
        /// The save button
        /// </summary>
        Button mSaveSettingButton;
        /// <summary>
        /// The cancel button
        /// </summary>
        Button mCancelSettingButton;

        /// <summary>
        /// The help buttons carry string tags, set in OnCreateView, that Mhelp_Click matches to
        /// pick its content; mIdentifyButton instead carries the integer mIndex, which
        /// MIdentifyButton_Click unboxes.
        /// </summary>
        ImageButton mMVCButton, mSQCButton, mIdentifyButton, mEditnameButton,
                    mInfoButton, titleHelp, mvcHelp, sqcHelp;
        /// <summary>
        /// The main activity
        /// </summary>
        Activity mMainActivity;
        /// <summary>
        /// UUID for the Sensor
        /// </summary>
        string mUUID;
        
        /// <summary>
        /// Owning fragment; OnDismiss casts it to IMvcFragment and calls RelinkSensor, so it must
        /// implement that interface.
        /// </summary>
        Android.Support.V4.App.Fragment mFragment;

        Guid mSensorID;

        /// <summary>
        /// Static, so all instances share one value; each constructor call overwrites it with the
        /// activity's package name.
        /// </summary>
        private static string PACKAGE_NAME;
        
        /// <summary>
        /// Sensor component whose SensorConfiguration supplies the sample modes and receives the
        /// chosen mode and GPIO on save.
        /// </summary>
        private SensorTrignoBt mComponent;

        /// <summary>
        /// List item for this sensor; holds the saved mode, GPIO, alias, MVC target and the info
        /// fields read by this dialog.
        /// </summary>
        private SensorItem mSensorItem;

        /// <summary>
        /// Manager used to identify and idle the sensor, and passed on to the MVC and SQC dialogs.
        /// </summary>
        private ITrignoBtManager mComponentManager;

        /// <summary>
        /// Range and bandwidth switches; together they encode the GPIO number (see GetGPIOBySwitch
        /// and updateGPIO).
        /// </summary>
        private Switch mRangeSwitch, mBandwidthSwitch;

        /// <summary>
        /// mTxtMVCValue shows the item's target MVC in mV; each range and bandwidth label pair sits
        /// beside its switch, and the highlighted label of a pair reflects that switch's state.
        /// </summary>
        private TextView mTxtMVCValue, mTxtBandwidth1, mTxtBandwidth2, mTxtRange1, mTxtRange2;

        /// <summary>
        /// Editable sensor title; its text changes update AliasName at once, and its text is sent
        /// with the save event.
        /// </summary>
        EditText mTitleTextView;
        #endregion

        #region -- New Private Membr Variable and ui components --
        /// <summary>
        /// mModeKey is the full sample mode string being built, a group name followed by parts such
        /// as ",ACC:+/-2g,GYRO:+/-250dps". mAccKey and mGyroKey hold the range values read from a
        /// saved key, so AdjustModeKey can restore them when a mode group is picked again.
        /// </summary>
        private string mModeKey, mAccKey, mGyroKey;
        /// <summary>
        /// Mode group names in dictionary key order; this array backs the mode spinner, so a
        /// spinner position is also an index into it.
        /// </summary>
        private string[] mModeArray;
        /// <summary>
        /// Position of this sensor as given by the caller; it is echoed in the save event and
        /// handed to the identify and MVC dialogs.
        /// </summary>
        private int mIndex;
        /// <summary>
        /// Maps a mode's first comma segment to every full sample mode string that starts with it,
        /// so the range options of that mode can be collected.
        /// </summary>
        Dictionary<string, List<string>> mModeKeyDict;
        /// <summary>
        /// Mode group, accelerometer range and gyroscope range spinners; AdjustModeKey refills the
        /// last two each time the group changes.
        /// </summary>
        public Spinner ModeSelectionSpinner, AccSpinner, GyroSpinner;
        LinearLayout rootlayout;
        TextView title, helpMessage;
        ImageView image;
        ImageButton identifyHelp, modeHelp, imuHelp, bandwidthHelp, rangeHelp;
        #endregion

        #region -- Public Event --
        /// <summary>
        /// Raised by the save button with the index, the mode key and the title text, after the
        /// configuration has been updated.
        /// </summary>
        public event EventHandler<OnSensorSettingSaveEventArgs> OnSaveSetting;
        #endregion

        #region -- Constructor --
        /// <summary>
        /// Only stores its arguments; the views are built later, in OnCreateView.
        /// </summary>
        public TrignoBTSensorSettingSimpleDialog(Activity context,
            Android.Support.V4.App.Fragment fragment, SensorTrignoBt component, SensorItem item, ITrignoBtManager manager,int index)
        {
            mComponent = component;
            mMainActivity = context;
            mFragment = fragment;
            PACKAGE_NAME = mMainActivity.PackageName;
            mComponentManager = manager;
            mSensorItem = item;
            mIndex = index;
        }
        #endregion

        #region -- Overide Lifecycle Method --
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.TrignoBTsensorSettingSimpleDialog, container, false);

            rootlayout = view.FindViewById<LinearLayout>(Resource.Id.rootlayout);

            // Each help button gets a string tag that Mhelp_Click compares to choose the title,
            // message and picture; all eight buttons share that one handler.
            titleHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_HelpImg);
            titleHelp.Tag = "edit_button";

            modeHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_OperationTypeHelpImageView);
            modeHelp.Tag = "mode_button";

            imuHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_ImuOpImageBtn);
            imuHelp.Tag = "imu_button";

            bandwidthHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_bandwidthHelpImg);
            bandwidthHelp.Tag = "bandwidth_button";

            rangeHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_rangeHelpImg);
            rangeHelp.Tag = "range_button";

            mvcHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_liveMVCHelpImg);
            mvcHelp.Tag = "mvc_button";

            sqcHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_liveSQCHelpImg);
            sqcHelp.Tag = "sqc_button";

            identifyHelp = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_identifyHelpImg);
            identifyHelp.Tag = "identify_button";


            titleHelp.Click += Mhelp_Click;
            modeHelp.Click += Mhelp_Click;
            imuHelp.Click += Mhelp_Click;
            bandwidthHelp.Click += Mhelp_Click;
            rangeHelp.Click += Mhelp_Click;
            mvcHelp.Click += Mhelp_Click;
            sqcHelp.Click += Mhelp_Click;
            identifyHelp.Click += Mhelp_Click;

            ModeSelectionSpinner = view.FindViewById<Spinner>(Resource.Id.SensorSettingOpSpinner);
            // Groups sample mode strings by the text before the first comma, so "A,ACC:+/-2g" and
            // "A,ACC:+/-4g" both fall under "A". Regex.Split does not trim, so a segment keeps any
            // leading spaces.
            mModeKeyDict = mComponent.SensorConfiguration.SampleModes
                .GroupBy(x => Regex.Split(x, ",")[0])
                .ToDictionary(t => t.Key, t => t.ToList());
            mModeArray = mModeKeyDict.Keys.ToArray();
            ArrayAdapter adapter = new ArrayAdapter(this.mMainActivity, Android.Resource.Layout.SimpleSpinnerItem, mModeArray);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            // The handler is attached before the adapter is set, so selection events raised once
            // the adapter is in place, including the first one, go through AdjustModeKey and
            // AdjustBandwidth.
            ModeSelectionSpinner.ItemSelected += ModeSelectionSpinner_ItemSelected;
            ModeSelectionSpinner.Adapter = adapter;

            AccSpinner = view.FindViewById<Spinner>(Resource.Id.SensorSettingAccSpinner);
            GyroSpinner = view.FindViewById<Spinner>(Resource.Id.SensorSettingGyroSpinner);

            mSaveSettingButton = view.FindViewById<Button>(Resource.Id.SensorSetting_saveBtn);
            mCancelSettingButton = view.FindViewById<Button>(Resource.Id.SensorSetting_cancelBtn);

            mMVCButton = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_liveMVCImg);
            mSQCButton = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_liveSQCImg);

            mIdentifyButton = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_identifyImg);
            // The identify handler casts this tag back to int, so the tag must stay an integer.
            mIdentifyButton.Tag = mIndex;

            mEditnameButton = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_editSensorNameBtn);

            mInfoButton = view.FindViewById<ImageButton>(Resource.Id.SensorSetting_infoImg);

            mSaveSettingButton.Click += MSaveSettingButton_Click;
            mCancelSettingButton.Click += MCancelSettingButton_Click;
            mMVCButton.Click += MMVCButton_Click;
            mSQCButton.Click += MSQCButton_Click;
            mIdentifyButton.Click += MIdentifyButton_Click;
            mInfoButton.Click += MInfoButton_Click;



            mTxtMVCValue = view.FindViewById<TextView>(Resource.Id.SensorSetting_mvcTitle);
            // Shows the item's TargetMVC1 formatted by DoFormat4Dig with an "mV" suffix;
            // Mvc_OnSaveMVC refreshes the label the same way.
            mTxtMVCValue.Text = mSensorItem.TargetMVC1.DoFormat4Dig() + "mV";

            mRangeSwitch = view.FindViewById<Switch>(Resource.Id.SensorSetting_rangeSwitch);
            mBandwidthSwitch = view.FindViewById<Switch>(Resource.Id.SensorSetting_bandwidthSwitch);

            mTxtRange1 = view.FindViewById<TextView>(Resource.Id.SensorSetting_rangeTxt1);
            mTxtRange2 = view.FindViewById<TextView>(Resource.Id.SensorSetting_rangeTxt2);

            mTxtBandwidth1 = view.FindViewById<TextView>(Resource.Id.SensorSetting_bandwidthTxt1);
            mTxtBandwidth2 = view.FindViewById<TextView>(Resource.Id.SensorSetting_bandwidthTxt2);

            // This is a substring match: any sensor type containing "19" anywhere gets this first
            // bandwidth label text.
            if (mComponent.Properties.SensorType.IndexOf("19") >= 0)
            {
                mTxtBandwidth1.Text = "10-2000Hz";
            }

            mTitleTextView = view.FindViewById<EditText>(Resource.Id.SensorSettingLabelTextView);
            // Falls back to SensorName when no alias is set; MTitleTextView_TextChanged stores
            // blank text as a null alias, so clearing the field brings the sensor name back the
            // next time the dialog opens.
            mTitleTextView.Text = string.IsNullOrEmpty(mSensorItem.AliasName) ? mSensorItem.SensorName : mSensorItem.AliasName;
            // The handler is subscribed after the initial text is set, so filling the field here
            // does not write AliasName.
            mTitleTextView.TextChanged += MTitleTextView_TextChanged;

            // These handlers are attached before RefreshUI, so when RefreshUI changes Checked, the
            // labels are repainted through them as well.
            mRangeSwitch.CheckedChange += MRangeSwitch_CheckedChange;
            mBandwidthSwitch.CheckedChange += MBandwidthSwitch_CheckedChange;

            // Only the exact sensor types "14" and "18" enable the MVC and SQC buttons; every
            // other type disables them.
            switch (mComponent.Properties.SensorType)
            {
                case "14":
                    mMVCButton.Enabled = true;
                    mSQCButton.Enabled = true;
                    break;
                case "18":
                    mMVCButton.Enabled = true;
                    mSQCButton.Enabled = true;
                    break;
                default:
                    mMVCButton.Enabled = false;
                    mSQCButton.Enabled = false;
                    break;
            }

            // Runs after every view and handler is in place, because it sets spinner selections
            // and switch states whose events touch the other views.
            RefreshUI();

            return view;
        }

        /// <summary>
        /// Show the sensor information dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MInfoButton_Click(object sender, EventArgs e)
        {
            try
            {
                Android.Support.V7.App.AlertDialog.Builder alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mMainActivity);
                alertbuilder.SetIcon(Resource.Drawable.ic_information_white_24dp);
                alertbuilder.SetTitle(Resource.String.sensorinfo_dialog_title);

                // The serial is parsed as hexadecimal and shown in decimal, so "1A" becomes 26; a
                // null or non-hex serial throws and lands in the catch below.
                int intSerial = int.Parse(mSensorItem.SerialNumber, NumberStyles.HexNumber);

                string content1 = GetString(Resource.String.sensorinfo_dialog_serialnumber) + ": " + intSerial.ToString();

                string content2 = GetString(Resource.String.sensorinfo_dialog_sensortype) + ": " + mSensorItem.SensorType;

                // Takes six characters starting at index 4; a version string shorter than ten
                // characters throws ArgumentOutOfRangeException, which is also caught below.
                string tempFwVersion = mSensorItem.FirmwareVersion.Substring(4, 6);
                string content3 = GetString(Resource.String.sensorinfo_dialog_fwversion) + ": " + tempFwVersion;

                ArrayAdapter<string> tempArrayAdaper = new ArrayAdapter<string>(mMainActivity,
                    Android.Resource.Layout.SimpleExpandableListItem1);

                tempArrayAdaper.Add(content1);
                tempArrayAdaper.Add(content2);
                tempArrayAdaper.Add(content3);

                ListView tempListView = new ListView(mMainActivity);
                tempListView.Adapter = tempArrayAdaper;

                alertbuilder.SetView(tempListView);

                alertbuilder.SetCancelable(true)
                        .SetPositiveButton(GetString(Resource.String.general_lable_ok),
                        (a, b) =>
                        {
                            alertbuilder.Dispose();
                        });

                Android.Support.V7.App.AlertDialog dialog = alertbuilder.Create();

                dialog.Show();

                // The width is set after Show, once the dialog window exists; 1000 is in pixels,
                // and the height wraps the list.
                dialog.Window.SetLayout(1000, ViewGroup.LayoutParams.WrapContent);
            }
            catch
            {
                // Any failure while building the info list, including the parse and substring
                // above, shows the not-connected message instead of a dialog.
                Toast.MakeText(mMainActivity, GetString(Resource.String.sensorinfo_notconnectinfo), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Inflates a fresh help layout on every click, so removing the picture for a text-only
        /// topic does not affect later dialogs; a tag that matches no branch shows the layout with
        /// its default content.
        /// </summary>
        private void Mhelp_Click(object sender, EventArgs e)
        {
            LinearLayout.LayoutParams titleLayoutParams = new LinearLayout.LayoutParams(
                LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            titleLayoutParams.SetMargins(20, 35, 0, 0);

            ImageButton button = (ImageButton)sender;
            LayoutInflater builderInflater = LayoutInflater.From(mMainActivity);
            View dialogView = builderInflater.Inflate(Resource.Layout.TrignoBTImageHelpDialog, null);

            // These fields are overwritten on each click and point only at the views of the latest
            // help dialog.
            title = dialogView.FindViewById(Resource.Id.SensorSetting_HelpTitle) as TextView;
            helpMessage = dialogView.FindViewById(Resource.Id.SensorSetting_HelpMessage) as TextView;
            image = dialogView.FindViewById(Resource.Id.SensorSetting_SingleHelpImage) as ImageView;

            title.SetTextSize(ComplexUnitType.Dip, -1);
            helpMessage.SetTextSize(ComplexUnitType.Dip, 20);

            Android.Support.V7.App.AlertDialog.Builder alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mMainActivity);
            alertbuilder.SetView(dialogView);

            // The tag is compared with Equals against the strings set in OnCreateView, so the tag
            // strings here and there must stay identical.
            if (button.Tag.Equals("sqc_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_readysqcimage_title), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_readysqcimage_message), TextView.BufferType.Normal);
                image.SetImageResource(Resource.Drawable.ic_trignoSQICheckImg);
            }
            else if (button.Tag.Equals("mvc_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_readymvcimage_title), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_readymvcimage_message), TextView.BufferType.Normal);
                image.SetImageResource(Resource.Drawable.aero_team_slideMVC);
            }
            else if (button.Tag.Equals("edit_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_sensorname_title), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_sensorname_message), TextView.BufferType.Normal);
                image.SetImageResource(Resource.Drawable.ic_pencil_slide);
            }
            else if (button.Tag.Equals("identify_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_sensorIdentify_title), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_sensorIdentify_message), TextView.BufferType.Normal);
                image.SetImageResource(Resource.Drawable.aero_avantigoodskin);
            }
            else if (button.Tag.Equals("mode_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_sensor_operation_type_title), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_sensor_operation_type_message), TextView.BufferType.Normal);
                // Text-only topics remove the picture from its parent and give the title its own
                // margins of 20 on the left and 35 on top.
                title.LayoutParameters = titleLayoutParams;
                ((ViewGroup)image.Parent).RemoveView(image);
            }
            else if (button.Tag.Equals("imu_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_imu_title), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_imu_message), TextView.BufferType.Normal);
                ((ViewGroup)image.Parent).RemoveView(image);
                title.LayoutParameters = titleLayoutParams;
            }
            else if (button.Tag.Equals("bandwidth_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_bandwidthoption), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_bandwidthoption_message), TextView.BufferType.Normal);
                ((ViewGroup)image.Parent).RemoveView(image);
                title.LayoutParameters = titleLayoutParams;
            }
            else if (button.Tag.Equals("range_button"))
            {
                title.SetText(Resources.GetString(Resource.String.sensor_settingui_rangsoption), TextView.BufferType.Normal);
                helpMessage.SetText(Resources.GetString(Resource.String.sensor_settingui_rangsoption_message), TextView.BufferType.Normal);
                ((ViewGroup)image.Parent).RemoveView(image);
                title.LayoutParameters = titleLayoutParams;
            }

            alertbuilder.SetCancelable(true)
                        .SetPositiveButton(GetString(Resource.String.general_lable_ok),
                        (a, b) =>
                        {
                            alertbuilder.Dispose();
                        });

            Android.Support.V7.App.AlertDialog showdialog = alertbuilder.Create();

            // Clearing DimBehind leaves the settings dialog underneath undimmed while the help is
            // shown.
            showdialog.Window.ClearFlags(WindowManagerFlags.DimBehind);
            showdialog.Show();
            showdialog.Window.SetLayout(1000, ViewGroup.LayoutParams.WrapContent);
        }

        /// <summary>
        /// Blank or whitespace-only text sets AliasName to null; any other text is stored as typed,
        /// untrimmed, on every keystroke.
        /// </summary>
        private void MTitleTextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Text.ToString()) || string.IsNullOrWhiteSpace(e.Text.ToString()))
            {
                mSensorItem.AliasName = null;
            }
            else
            {
                mSensorItem.AliasName = e.Text.ToString();
            }
        }

        /// <summary>
        /// Rebuilds the mode key from the three current spinner selections; the accelerometer
        /// selection can be null when that spinner has no items, which sends AssembleModeKey into
        /// its gyroscope-only branch.
        /// </summary>
        private void GyroSpinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string toast = string.Format("Selected item:{0}", spinner.GetItemAtPosition(e.Position));

            AssembleModeKey(ModeSelectionSpinner.SelectedItem.ToString(), AccSpinner.SelectedItem?.ToString(), GyroSpinner.SelectedItem.ToString());

        }

        private void AccSpinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string toast = string.Format("Selected item:{0}", spinner.GetItemAtPosition(e.Position));
            AssembleModeKey(ModeSelectionSpinner.SelectedItem.ToString(), AccSpinner.SelectedItem.ToString(), GyroSpinner.SelectedItem?.ToString());
        }


        /// <summary>
        /// Joins a mode and its ranges into the layout that ReadKeyString parses: mode "EMG" with
        /// acc "+/-2g" and a null gyro gives "EMG, 1KHz,ACC:+/-2g". When both ranges are null, the
        /// result still carries ",ACC:" and ",GYRO:" with empty values.
        /// </summary>
        private void AssembleModeKey(string mode, string acc, string gyro)
        {
            // "EMG" gets ", 1KHz" appended, matching the same step in AdjustModeKey, so both paths
            // build the same key for that mode.
            if (string.Equals(mode, "EMG", StringComparison.OrdinalIgnoreCase))
            {
                mode += ", 1KHz";
            }

            if (gyro == null && acc != null)
            {
                mModeKey = mode + ",ACC:" + acc;
                Console.WriteLine("Mode key:{0}", mModeKey);
                return;
            }

            if (acc == null && gyro != null)
            {
                mModeKey = mode + ",GYRO:" + gyro;
                Console.WriteLine("Mode key:{0}", mModeKey);
                return;
            }

            mModeKey = mode + ",ACC:" + acc + ",GYRO:" + gyro;
            Console.WriteLine("Mode key:{0}", mModeKey);
        }

        /// <summary>
        /// Moves focus to the title field and asks the input method to show the soft keyboard for
        /// it.
        /// </summary>
        private void MEditnameButton_Click(object sender, EventArgs e)
        {
            mTitleTextView.RequestFocus();
            InputMethodManager imgr = (InputMethodManager)this.Context.GetSystemService(Context.InputMethodService);
            imgr.ShowSoftInput(mTitleTextView, 0);
        }

        /// <summary>
        /// When checked, the second bandwidth label is highlighted (white text on the green button
        /// colour) and the first is cleared; when unchecked, the reverse.
        /// </summary>
        private void MBandwidthSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                mTxtBandwidth1.SetTextColor(Color.Black);
                mTxtBandwidth1.SetBackgroundColor(Color.Transparent);
                mTxtBandwidth2.SetTextColor(Color.White);
                mTxtBandwidth2.SetBackgroundColor(Resources.GetColor(Resource.Color.trigno_green_button));
            }
            else
            {
                mTxtBandwidth2.SetTextColor(Color.Black);
                mTxtBandwidth2.SetBackgroundColor(Color.Transparent);
                mTxtBandwidth1.SetTextColor(Color.White);
                mTxtBandwidth1.SetBackgroundColor(Resources.GetColor(Resource.Color.trigno_green_button));
            }
        }

        /// <summary>
        /// Uses the same highlighting rule as the bandwidth switch, applied to the two range
        /// labels.
        /// </summary>
        private void MRangeSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                mTxtRange1.SetTextColor(Color.Black);
                mTxtRange1.SetBackgroundColor(Color.Transparent);
                mTxtRange2.SetTextColor(Color.White);
                mTxtRange2.SetBackgroundColor(Resources.GetColor(Resource.Color.trigno_green_button));
            }
            else
            {
                mTxtRange2.SetTextColor(Color.Black);
                mTxtRange2.SetBackgroundColor(Color.Transparent);
                mTxtRange1.SetTextColor(Color.White);
                mTxtRange1.SetBackgroundColor(Resources.GetColor(Resource.Color.trigno_green_button));
            }
        }

        /// <summary>
        /// Update the TextViews next to Bandwidth and range switches
        /// </summary>
        /// <param name="bandwidth">Bandwidth switch state</param>
        /// <param name="range">Range switch state</param>
        private void UpdateGpioTextView(bool bandwidth, bool range)
        {
            // Gives the same result as running both CheckedChange handlers. Setting Checked to the
            // value it already has raises no event, so this keeps the labels in line with the
            // switches anyway.
            mTxtRange1.SetTextColor(range ? Color.Black : Color.White);
            mTxtRange1.SetBackgroundColor(range ? Color.Transparent : Resources.GetColor(Resource.Color.trigno_green_button));

            mTxtRange2.SetTextColor(range ? Color.White : Color.Black);
            mTxtRange2.SetBackgroundColor(range ? Resources.GetColor(Resource.Color.trigno_green_button) : Color.Transparent);

            mTxtBandwidth1.SetTextColor(bandwidth ? Color.Black : Color.White);
            mTxtBandwidth1.SetBackgroundColor(bandwidth ? Color.Transparent : Resources.GetColor(Resource.Color.trigno_green_button));

            mTxtBandwidth2.SetTextColor(bandwidth ? Color.White : Color.Black);
            mTxtBandwidth2.SetBackgroundColor(bandwidth ? Resources.GetColor(Resource.Color.trigno_green_button) : Color.Transparent);
        }

        /// <summary>
        /// Opens the signal quality dialog with the same component, manager and item; the dialog
        /// cannot be cancelled by a touch outside or the back key, and any exception while showing
        /// it is swallowed.
        /// </summary>
        private void MSQCButton_Click(object sender, EventArgs e)
        {
            try
            {
                Android.App.FragmentTransaction trans = mMainActivity.FragmentManager.BeginTransaction();
                TrignoBTSQDialog sqcDialog = new TrignoBTSQDialog(mMainActivity, mComponent, mComponentManager, mSensorItem);
                sqcDialog.Cancelable = false;
                sqcDialog.Show(trans, "TrignoBT SQC");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Requires the activity to be a TopActivity with no task running and setting changes
        /// allowed; otherwise it shows a toast and returns before touching the sensor.
        /// </summary>
        private async void MIdentifyButton_Click(object sender, EventArgs e)
        {
            TopActivity mActivity = mMainActivity as TopActivity;
            if (mActivity.IsTaskRunning)
            {
                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.MainActivity_UnableOpration), ToastLength.Long).Show();
                return;
            }
            if (!mActivity.IsChangeSettingAllowed)
            {
                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.MainActivity_ChangeSettingDiallowed), ToastLength.Long).Show();
                return;
            }

            // The index is read from the button tag set in OnCreateView, which holds the same
            // value as mIndex.
            var owner = sender as ImageButton;
            var tempIndex = (int)owner.Tag;
            Console.WriteLine("click setting button in child view index is {0}", tempIndex);

            // When the first pipeline is armed or running, it is disarmed before the sensor is
            // asked to identify itself; in any other state the code goes straight to
            // identification.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed ||
                PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Running)
            {
                await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            // The identify dialog opens after this await completes, whatever result it returns.
            bool flag = await IdentifyComponent(mSensorItem);

            FragmentManager fm = mMainActivity.FragmentManager;
            FragmentTransaction ft = fm.BeginTransaction();
            TrignoBTSensorIdentifyDialog dialog = new TrignoBTSensorIdentifyDialog(mMainActivity, mSensorItem, tempIndex);
            dialog.Cancelable = false;
            dialog.Show(ft, "TrignoBT Identify");
            dialog.OnSaveIdentify += IdentifyDialog_OnSaveIdentify;
        }

        /// <summary>
        /// When the identify dialog saves, a non-null alias replaces the title text, which also
        /// updates AliasName through TextChanged; the sensor is then returned to idle through the
        /// manager.
        /// </summary>
        private async void IdentifyDialog_OnSaveIdentify(object sender, OnIdentifySaveEventArgs e)
        {
            if (e.AliasName != null)
            {
                mTitleTextView.Text = e.AliasName;
            }

            bool success = await mComponentManager.IdleComponentAsync(mSensorItem.Sensor);
        }

        /// <summary>
        /// Awaits the manager's identify call for the item's sensor and returns its result
        /// unchanged.
        /// </summary>
        public async Task<bool> IdentifyComponent(SensorItem si)
        {
            var success = await mComponentManager.IdentifyComponentAsync(si.Sensor);
            return success;
        }

        /// <summary>
        /// Opens the MVC dialog for this sensor and index, subscribing to its save event so the MVC
        /// label updates when a new target is saved.
        /// </summary>
        private void MMVCButton_Click(object sender, EventArgs e)
        {
            Android.App.FragmentTransaction trans = mMainActivity.FragmentManager.BeginTransaction();
            TrignoBTMVCDialog mvcDialog = new TrignoBTMVCDialog(mMainActivity, mComponent, mSensorItem, mComponentManager, mIndex);
            mvcDialog.OnSaveMVC += Mvc_OnSaveMVC;
            mvcDialog.Cancelable = false;
            mvcDialog.Show(trans, "TrignoBT MVC");
        }

        private void Mvc_OnSaveMVC(object sender, OnMVCSaveEventArgs e)
        {
            mTxtMVCValue.Text = e.SensorSetting.TargetMVC1.DoFormat4Dig() + "mV";
        }

        /// <summary>
        /// AdjustModeKey must run before AdjustBandwidth, because AdjustBandwidth reads the
        /// mModeKey that AdjustModeKey rebuilds, not its own argument.
        /// </summary>
        private void ModeSelectionSpinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string opString = spinner.GetItemAtPosition(e.Position).ToString();
            var pos = e.Position;
            var currentPos = spinner.SelectedItemPosition;
            Console.WriteLine("select position:{0}", e.Position);
            Console.WriteLine("Current select position:{0}", currentPos);
            AdjustModeKey(opString);
            AdjustBandwidth(opString);
        }

        /// <summary>
        /// Asks the configuration whether the current mode key allows the wide bandwidth; if it
        /// does not, the bandwidth switch is forced on and locked, which makes GetGPIOBySwitch
        /// return 0 or 2.
        /// </summary>
        private void AdjustBandwidth(string key)
        {
            BTCompConfig tempConfig = mComponent.SensorConfiguration;
            var isWide = tempConfig.IsWideBW(mModeKey);
            if (isWide)
            {
                mBandwidthSwitch.Enabled = true;
                mBandwidthSwitch.Clickable = true;
            }
            else
            {
                mBandwidthSwitch.Enabled = false;
                mBandwidthSwitch.Clickable = false;
                mBandwidthSwitch.Checked = true;
            }

            UpdateGpioTextView(mBandwidthSwitch.Checked, mRangeSwitch.Checked);
        }

        /// <summary>
        /// Resets mModeKey to the chosen group and appends one ACC and one GYRO value, preferring
        /// the remembered mAccKey and mGyroKey and falling back to "+/-2g" and "+/-250dps". For
        /// example, group "X" with nothing remembered and both range lists filled gives
        /// "X,ACC:+/-2g,GYRO:+/-250dps". A key not found in the dictionary leaves mModeKey and the
        /// spinners as they were.
        /// </summary>
        private void AdjustModeKey(string key)
        {
            Console.WriteLine("Adjust Mode Key");
            if (mModeKeyDict.ContainsKey(key))
            {
                // Collects the distinct range values that appear in the group's full mode strings.
                var accKeyArray = GetKeyArrays(mModeKeyDict[key], "ACC");
                var gyroKeyArray = GetKeyArrays(mModeKeyDict[key], "GYRO");

                mModeKey = key;

                if (string.Equals(mModeKey, "EMG", StringComparison.OrdinalIgnoreCase))
                {
                    mModeKey += ", 1KHz";
                }

                // With no values, the spinner gets an adapter over the empty list and is disabled,
                // and no ACC part is added to the key.
                if (accKeyArray == null || accKeyArray.Length == 0)
                {
                    ArrayAdapter accAdapter = new ArrayAdapter(this.mMainActivity, Android.Resource.Layout.SimpleSpinnerItem, accKeyArray);
                    accAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    AccSpinner.Adapter = accAdapter;
                    AccSpinner.Enabled = false;
                    AccSpinner.Clickable = false;
                }
                else
                {
                    AccSpinner.Enabled = true;
                    AccSpinner.Clickable = true;
                    // Removing the handler before adding it keeps a single subscription, since
                    // this method runs on every mode change.
                    AccSpinner.ItemSelected -= AccSpinner_ItemSelected;
                    AccSpinner.ItemSelected += AccSpinner_ItemSelected;

                    ArrayAdapter accAdapter = new ArrayAdapter(this.mMainActivity, Android.Resource.Layout.SimpleSpinnerItem, accKeyArray);
                    accAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    AccSpinner.Adapter = accAdapter;

                    if (mAccKey != null)
                    {
                        int index = accAdapter.GetPosition(mAccKey);
                        // Changing the selection can raise ItemSelected, which rebuilds mModeKey
                        // from all three spinners through AssembleModeKey.
                        AccSpinner.SetSelection(index);
                        mModeKey = mModeKey + ",ACC:" + mAccKey;
                    }
                    else
                    {
                        int index = accAdapter.GetPosition("+/-2g");
                        AccSpinner.SetSelection(index);
                        mModeKey = mModeKey + ",ACC:" + "+/-2g";
                    }
                }

                // The gyroscope spinner follows the same rules as the accelerometer spinner above,
                // with "+/-250dps" as its fallback value.
                if (gyroKeyArray == null || gyroKeyArray.Length == 0)
                {
                    ArrayAdapter gyroAdapter = new ArrayAdapter(this.mMainActivity, Android.Resource.Layout.SimpleSpinnerItem, gyroKeyArray);
                    gyroAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    GyroSpinner.Adapter = gyroAdapter;
                    GyroSpinner.Enabled = false;
                    GyroSpinner.Clickable = false;
                }
                else
                {
                    GyroSpinner.Enabled = true;
                    GyroSpinner.Clickable = true;
                    GyroSpinner.ItemSelected -= GyroSpinner_ItemSelected;
                    GyroSpinner.ItemSelected += GyroSpinner_ItemSelected;

                    ArrayAdapter gyroAdapter = new ArrayAdapter(this.mMainActivity, Android.Resource.Layout.SimpleSpinnerItem, gyroKeyArray);
                    gyroAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                    GyroSpinner.Adapter = gyroAdapter;

                    if (mGyroKey != null)
                    {
                        int index = gyroAdapter.GetPosition(mGyroKey);
                        GyroSpinner.SetSelection(index);
                        mModeKey = mModeKey + ",GYRO:" + mGyroKey;
                    }
                    else
                    {
                        int index = gyroAdapter.GetPosition("+/-250dps");
                        GyroSpinner.SetSelection(index);
                        mModeKey = mModeKey + ",GYRO:" + "+/-250dps";
                    }
                }
            }

            Console.WriteLine("Mode key:{0}", mModeKey);
        }

        /// <summary>
        /// Loads the dialog state. With no saved SensorMode, the configuration's current sample key
        /// and GPIO are used; otherwise the item's saved mode and GPIO are. A null configuration
        /// leaves the layout's defaults in place.
        /// </summary>
        private void RefreshUI()
        {
            if (string.IsNullOrEmpty(mSensorItem.SensorMode))
            {
                if(mComponent.SensorConfiguration != null)
                {
                    BTCompConfig tempConfig = mComponent.SensorConfiguration; 
                    updateSpinner(tempConfig.SampleKeyString);
                    updateGPIO(tempConfig.WideBW, tempConfig.GPIO, tempConfig.SampleKeyString);
                }  
            }
            else
            {
                updateSpinner(mSensorItem.SensorMode);
                updateGPIO(mSensorItem.Sensor.SensorConfiguration.WideBW, mSensorItem.SensorGPIO, mSensorItem.SensorMode);
            }
        }


        /// <summary>
        /// Takes the group from the key's first segment, rebuilds the range spinners for it and
        /// selects the group, then selects the ACC and GYRO values parsed from the key and
        /// remembers them. AdjustModeKey runs before mAccKey and mGyroKey are set here, so it uses
        /// the defaults or earlier values; a later mode selection event runs it again with the
        /// parsed values.
        /// </summary>
        private void updateSpinner(string key)
        {
            string temp = Regex.Split(key, @",")[0];
            AdjustModeKey(temp);

            var mode_index = Array.IndexOf(mModeArray, temp);
            // Array.IndexOf returns -1 for a group that is not in mModeArray.
            ModeSelectionSpinner.SetSelection(mode_index);

            mAccKey = ReadKeyString(key, "ACC");
            mGyroKey = ReadKeyString(key, "GYRO");

            if (mAccKey != null)
            {
                var tempAdapter = (ArrayAdapter)AccSpinner.Adapter;
                var position = tempAdapter.GetPosition(mAccKey);
                var temppos = AccSpinner.SelectedItemPosition;
                // The second argument animates the move to the new position.
                AccSpinner.SetSelection(position, true);
                Console.WriteLine("ACC Selection:{0}", position);
            }

            if (mGyroKey != null)
            {
                var gyroAdatper = (ArrayAdapter)GyroSpinner.Adapter;
                var position = gyroAdatper.GetPosition(mGyroKey);
                GyroSpinner.SetSelection(position, true);
            }
        }

        /// <summary>
        /// Maps the GPIO number to switch states: 0 turns both on, 1 turns bandwidth off and range
        /// on, 2 turns bandwidth on and range off, and 3 turns both off; any other value leaves the
        /// switches as they are. Without wide bandwidth, the bandwidth switch is then forced on and
        /// locked, and the labels are repainted.
        /// </summary>
        private void updateGPIO(bool wideBW, int gp, string key)
        {
            switch (gp)
            {
                case 0:
                    mBandwidthSwitch.Checked = true;
                    mRangeSwitch.Checked = true;
                    break;
                case 1:
                    mBandwidthSwitch.Checked = false;
                    mRangeSwitch.Checked = true;
                    break;
                case 2:
                    mBandwidthSwitch.Checked = true;
                    mRangeSwitch.Checked = false;
                    break;
                case 3:
                    mBandwidthSwitch.Checked = false;
                    mRangeSwitch.Checked = false;
                    break;
            }
            if (wideBW)
            {
                mBandwidthSwitch.Enabled = true;
                mBandwidthSwitch.Clickable = true;
            }
            else
            {
                mBandwidthSwitch.Enabled = false;
                mBandwidthSwitch.Clickable = false;
                mBandwidthSwitch.Checked = true;
            }

            UpdateGpioTextView(mBandwidthSwitch.Checked, mRangeSwitch.Checked);
        }

        /// <summary>
        /// Inverse of updateGPIO: bit 0 is set when bandwidth is off and bit 1 when range is off,
        /// so bandwidth off with range on gives 1. The four checks cover every combination, so the
        /// final throw is not reached.
        /// </summary>
        private int GetGPIOBySwitch()
        {
            if (mBandwidthSwitch.Checked && mRangeSwitch.Checked) return 0;
            if (!mBandwidthSwitch.Checked && mRangeSwitch.Checked) return 1;
            if (mBandwidthSwitch.Checked && !mRangeSwitch.Checked) return 2;
            if (!mBandwidthSwitch.Checked && !mRangeSwitch.Checked) return 3;
            throw new Exception("fatal error");
        }

        /// <summary>
        /// Parses the selected item as an integer and logs it; a non-numeric item throws
        /// FormatException.
        /// </summary>
        private void MultiplexSpinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            int temp = int.Parse(spinner.GetItemAtPosition(e.Position).ToString());
            Console.WriteLine("selecte item :{0}", temp);
        }

        /// <summary>
        /// Operation type combox selection event handle
        /// </summary>
        /// <param name="sender">Event Send object</param>
        /// <param name="e">Item selected event</param>
        private void OperationTypeSpinner_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Only logs the selected item.
            Spinner spinner = (Spinner)sender;
            Console.WriteLine("selecte item :{0}", (spinner.GetItemAtPosition(e.Position)));
        }

        /// <summary>
        /// Dismiss setting dialog
        /// </summary>
        /// <param name="sender">Event send object</param>
        /// <param name="e">Event</param>
        private void MCancelSettingButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        /// <summary>
        /// Save setting and dismiss setting dialog
        /// </summary>
        /// <param name="sender">Event send object</param>
        /// <param name="e">Event</param>
        private void MSaveSettingButton_Click(object sender, EventArgs e)
        {
            // Without a mode key nothing is applied and an exception is thrown, leaving the item
            // unchanged and the dialog open.
            if (mModeKey != null)
            {
                // The configuration receives the mode first and then the GPIO number; the same
                // GPIO value is stored on the item so RefreshUI can restore it next time.
                mComponent.SensorConfiguration.SelectSampleMode(mModeKey);

                int tempGPIO = GetGPIOBySwitch();

                mSensorItem.SensorGPIO = tempGPIO;

                mComponent.SensorConfiguration.SetGPIO(tempGPIO);
            }
            else
            {
                throw new Exception("Inappropriate Mode");
            }

            // Storing the key on the item makes the next opening of the dialog take the saved-mode
            // branch of RefreshUI.
            mSensorItem.SensorMode = mModeKey;

            OnSensorSettingSaveEventArgs eArgs = new OnSensorSettingSaveEventArgs(mIndex, mModeKey, mTitleTextView.Text);
            // Copying the delegate to a local avoids a race if a handler unsubscribes between the
            // null check and the call.
            var SaveSettingEvent = OnSaveSetting;
            if (SaveSettingEvent != null)
            {
                SaveSettingEvent(this, eArgs);
            }

            SaveSetting();
            Dismiss();
        }

        /// <summary>
        /// Save setting
        /// </summary>
        private void SaveSetting()
        {

        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // RequestFeature has to run before base.OnActivityCreated, where the dialog's content
            // view is attached; Android rejects feature requests after that point.
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            // Assigns the animation resource named nothing to the dialog window once base setup is
            // done.
            Dialog.Window.Attributes.WindowAnimations = Resource.Animation.nothing;
        }

        /// <summary>
        /// Every dismissal, whether by save or cancel, asks the owning fragment to relink the
        /// sensor.
        /// </summary>
        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            (mFragment as IMvcFragment).RelinkSensor();
        }

        #region -- Private Method --

        /// <summary>
        /// Splits the input into comma segments and returns the text after the first colon of the
        /// ACC and GYRO segments; later matches overwrite earlier ones, and unlike ReadKeyString, a
        /// matching segment without a colon throws.
        /// </summary>
        public void ReadString(string input, out string accArray, out string gyroArray)
        {
            accArray = null;
            gyroArray = null;
            string[] temp = Regex.Split(input, @",");

            foreach (var item in temp)
            {
                if (item.IndexOf("ACC", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    accArray = Regex.Split(item, @":")[1];
                }

                if (item.IndexOf("GYRO", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    gyroArray = Regex.Split(item, @":")[1];
                }
            }
        }

        /// <summary>
        /// Returns the text between the first and second colon of the last comma segment containing
        /// key, ignoring case; "X,ACC:+/-2g,GYRO:+/-250dps" with "GYRO" gives "+/-250dps". A
        /// matching segment without a colon is skipped, and no match returns null.
        /// </summary>
        public string ReadKeyString(string input, string key)
        {
            string result = null;
            string[] temp = Regex.Split(input, @",");

            foreach (var item in temp)
            {
                if (item.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    try
                    {
                        result = Regex.Split(item, @":")[1];
                    }
                    catch { }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps each full mode string to its value for key, drops nulls and duplicates, and returns
        /// an array that is empty, not null, when nothing matches.
        /// </summary>
        public string[] GetKeyArrays(List<string> inputList, string key)
        {
            string[] arrays = null;
            arrays = inputList
                .Select(x => ReadKeyString(x, key))
                .Where(y => y != null)
                .ToList()
                .Distinct()
                .ToArray();
            return arrays;
        }

        /// <summary>
        /// Appends ",ACC:" and ",GYRO:" parts to input in the layout ReadKeyString reads; null
        /// values become empty text.
        /// </summary>
        public string WriteString(string input, string accArray, string gyroArray)
        {
            string output = input;
            output = output + ",ACC:" + accArray + ",GYRO:" + gyroArray;
            return output;
        }
        #endregion

        #endregion

    }
}
