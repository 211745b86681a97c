/*
 * Edits one Trigno sensor's settings in a dialog: sample mode, two GPIO switches for bandwidth and
 * range, alias, threshold, accelerometer trigger channel and a body-map placement. The constructor
 * stores the component, SensorItem, manager and index, then builds the plot model the body map
 * needs. OnCreateView wires the views and ends with RefreshUI, which loads mode and GPIO from the
 * item, or from the component's configuration when the item has no saved mode. Edits collect in
 * pending fields and reach the item and component only when Save is clicked; Save then raises
 * OnSaveSetting and dismisses, while Cancel only dismisses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoAdapter;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Contracts;
using Android.Support.V4.App;
using DelsysPlot.AndroidPlot.Global;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysPlot.AndroidPlot.Events;
using TrignoAvantiAndroid.Util;
using Android.Graphics;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class TrignoSettingDialog : Android.App.DialogFragment
    {
        Button mSaveSettingButton;
        Button mCancelSettingButton;
        ImageButton mMVCButton;
        ImageButton mIdentifyButton;
        ImageButton mEditnameButton;

        Activity mMainActivity;
        string mUUID;
        Android.Support.V4.App.Fragment mFragment;
        /// <summary>
        /// Static, so every instance shares the package name written by the latest constructor
        /// call.
        /// </summary>
        static string PACKAGE_NAME;

        SensorTrignoBt mComponent;
        TrignoAvantiAndroid.TrignoSensor.SensorItem mSensorItem;
        ITrignoBtManager mComponentManager;
        Switch mRangeSwitch;
        Switch mBandwidthSwitch;
        TextView mTxtMode;
        TextView mTxtMVCValue;
        TextView mTxtBandwidth1;
        TextView mTxtBandwidth2;
        TextView mTxtRange1;
        TextView mTxtRange2;
        EditText mTitleTextView;
        EditText mThresholdText;
        /// <summary>
        /// Full sample-mode string that Save applies; RefreshUI sets it, and Save throws while it
        /// is still null.
        /// </summary>
        string mModeKey;
        string mAccKey;
        string mGyroKey;
        RelativeLayout mBodymapContainer;
        /// <summary>
        /// One entry per mode prefix (the text before the first comma) taken from the component's
        /// SampleModes; updateSpinner searches it.
        /// </summary>
        string[] mModeArray;
        /// <summary>
        /// Passed through unchanged to the MVC dialog and to the save event arguments.
        /// </summary>
        int mIndex;

        /// <summary>
        /// Maps each mode prefix to every full mode string that shares it; for example "EMG, 1KHz"
        /// is filed under the key "EMG".
        /// </summary>
        Dictionary<string, List<string>> mModeKeyDict;
        /// <summary>
        /// Holds one plot model for this sensor, built in the constructor before OnCreateView hands
        /// the dictionary to the body-map container.
        /// </summary>
        Dictionary<Guid, DelsysPlot.AndroidPlot.Model.PlotModel> mPlotModelDictionary;
        DelsysPlot.AndroidPlot.Bodymap.BodymapNamingContainer _BodymapNamingContainer;

        /// <summary>
        /// Pending body-map placement: _Matrix, _Location and _MuscleName stay null until the
        /// container raises SensorViewCreateEvent, and Save copies only the values that are set.
        /// </summary>
        Matrix _Matrix;
        PointF _Location;
        string _MuscleName;
        /// <summary>
        /// Starts at 0; written to the item only when a placement was picked in this dialog.
        /// </summary>
        int _BodyTag;
        /// <summary>
        /// Null until a non-negative number is typed; stored as the entry divided by 1000, so
        /// typing 25 gives 0.025.
        /// </summary>
        float? _Threshold;
        /// <summary>
        /// Null means no alias. Save writes this value even when it is null, which clears the
        /// item's alias.
        /// </summary>
        string _AliasName;
        public Spinner AccSpinner;

        public event EventHandler<OnSensorBodymapSettingSaveEventArgs> OnSaveSetting;

        /// <summary>
        /// Assignment order matters: InitPlotModel reads mSensorItem, so the item must be stored
        /// before that call.
        /// </summary>
        public TrignoSettingDialog(Activity context, Android.Support.V4.App.Fragment fragment, SensorTrignoBt component, TrignoAvantiAndroid.TrignoSensor.SensorItem item, ITrignoBtManager manager, int index)
        {
            this.mComponent = component;
            this.mMainActivity = context;
            this.mFragment = fragment;
            PACKAGE_NAME = mMainActivity.PackageName;

            this.mComponentManager = manager;
            this.mSensorItem = item;
            this.mIndex = index;

            InitPlotModel();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = inflater.Inflate(Resource.Layout.m_dlglayout_trigno_settings, container, false);

            // Groups the sample modes by the text before their first comma, then turns each group
            // into a list keyed by that prefix.
            mModeKeyDict = mComponent.SensorConfiguration.SampleModes.GroupBy(
                    x =>
                    {
                        // Splits on a literal comma; a mode with no comma becomes its own key in
                        // full.
                        return System.Text.RegularExpressions.Regex.Split(x, ",")[0];
                    }
                ).ToDictionary(t => t.Key, t => t.ToList());

            mModeArray = mModeKeyDict.Keys.ToArray();

            ArrayAdapter<string> modeAdapter = new ArrayAdapter<string>(this.mMainActivity, Android.Resource.Layout.SimpleSpinnerItem, mModeArray);
            modeAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            mTxtMode = view.FindViewById<TextView>(Resource.Id.txtMode);

            mBodymapContainer = view.FindViewById<RelativeLayout>(Resource.Id.bodymapContainer);
            // The container gets the dictionary built by InitPlotModel and is told to select this
            // sensor's model.
            _BodymapNamingContainer = new DelsysPlot.AndroidPlot.Bodymap.BodymapNamingContainer(this.mMainActivity, mPlotModelDictionary);
            _BodymapNamingContainer.SetSelectedModel(mSensorItem.SensorID);
            _BodymapNamingContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            _BodymapNamingContainer.Id = 888;
            // Removing the handler before adding it keeps at most one subscription of it on the
            // container.
            _BodymapNamingContainer.SensorViewCreateEvent -= _BodymapNamingContainer_SensorViewCreateEvent;
            _BodymapNamingContainer.SensorViewCreateEvent += _BodymapNamingContainer_SensorViewCreateEvent;
            // Clears the layout so the new naming container is its only child.
            mBodymapContainer.RemoveAllViews();
            mBodymapContainer.AddView(_BodymapNamingContainer);

            AccSpinner = view.FindViewById<Spinner>(Resource.Id.spinner_acc);
            // Spinner entries are the descriptions of TrignoAccChannels. Each one is mapped back
            // to its enum value to find the item's current channel.
            var enumItems = StringUtils.GetDescriptions(typeof(TrignoAccChannels)).ToList();
            ArrayAdapter<string> adapterAcc = new ArrayAdapter<string>(this.mMainActivity, Android.Resource.Layout.SimpleSpinnerItem, enumItems);
            adapterAcc.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            AccSpinner.Adapter = adapterAcc;
            int accIndex = enumItems.FindIndex(s => s.GetEnumValueFromDescription<TrignoAccChannels>().Equals(mSensorItem.AccTriggerChannel));
            // When no description matches, FindIndex returns -1 and the spinner keeps its default
            // first position.
            if (accIndex >= 0)
            {
                AccSpinner.SetSelection(accIndex);
            }
            // Save reads the channel from AccSpinner.SelectedItem itself, not from anything this
            // handler keeps.
            AccSpinner.ItemSelected += AccSpinner_ItemSelected;

            mSaveSettingButton = view.FindViewById<Button>(Resource.Id.btn_addSensor);
            mCancelSettingButton = view.FindViewById<Button>(Resource.Id.btn_canselSetting);
            mMVCButton = view.FindViewById<ImageButton>(Resource.Id.btn_mvc);
            mIdentifyButton = view.FindViewById<ImageButton>(Resource.Id.btn_identify);

            mEditnameButton = view.FindViewById<ImageButton>(Resource.Id.btn_editname);
            mSaveSettingButton.Click += MSaveSettingButton_Click;
            mCancelSettingButton.Click += MCancelSettingButton_Click;
            mMVCButton.Click += MMVCButton_Click;
            mIdentifyButton.Click += MIdentifyButton_Click;


            mTxtMVCValue = view.FindViewById<TextView>(Resource.Id.txt_mvc);
            // Shows TargetMVC1 in DoFormat4Dig form with an "mV" suffix; Mvc_OnSaveMVC rewrites it
            // in the same format.
            mTxtMVCValue.Text = mSensorItem.TargetMVC1.DoFormat4Dig() + "mV";

            mRangeSwitch = view.FindViewById<Switch>(Resource.Id.switch_range);
            mBandwidthSwitch = view.FindViewById<Switch>(Resource.Id.switch_bandwidth);

            mTxtRange1 = view.FindViewById<TextView>(Resource.Id.txt_range1);
            mTxtRange2 = view.FindViewById<TextView>(Resource.Id.txt_range2);
            mTxtBandwidth1 = view.FindViewById<TextView>(Resource.Id.txt_bwidth1);
            mTxtBandwidth2 = view.FindViewById<TextView>(Resource.Id.txt_bwidth2);

            mTitleTextView = view.FindViewById<EditText>(Resource.Id.txt_sensortitle);
            // Shows the alias when one is set, otherwise the sensor name. The TextChanged handler
            // is attached only after this fill, so showing the sensor name does not turn it into
            // an alias.
            mTitleTextView.Text = string.IsNullOrEmpty(mSensorItem.AliasName) ? mSensorItem.SensorName : mSensorItem.AliasName;
            _AliasName = mSensorItem.AliasName;
            mTitleTextView.TextChanged += MTitleTextView_TextChanged;

            mThresholdText = view.FindViewById<EditText>(Resource.Id.txtthreshold);
            // Shows the stored threshold multiplied by 1000, so 0.025 displays as "25". The
            // handler is attached afterwards, so this fill does not set _Threshold.
            mThresholdText.Text = (mSensorItem.Threshold * 1000).ToString();
            mThresholdText.TextChanged += MThresholdText_TextChanged;

            // Attached before RefreshUI, so the Checked changes made in updateGPIO also fire these
            // colour handlers; UpdateGpioTextView repaints the labels afterwards anyway.
            mRangeSwitch.CheckedChange += MRangeSwitch_CheckedChange;
            mBandwidthSwitch.CheckedChange += MBandwidthSwitch_CheckedChange;

            if (mComponent.Properties.SensorType.Equals("14") ||
               mComponent.Properties.SensorType.Equals("18"))
            {
                mMVCButton.Enabled = true;
            }
            else
            {
                mMVCButton.Enabled = false;
            }

            // Runs last because it needs mTxtMode, both switches, the four range and bandwidth
            // labels, mModeArray and the body-map container to exist.
            RefreshUI();

            return view;
        }

        void AccSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string selectedChannelString = (string)spinner.GetItemAtPosition(e.Position);
            var enumValue = selectedChannelString.GetEnumValueFromDescription<TrignoAccChannels>();
        }

        /// <summary>
        /// Keeps the previous _Threshold on empty text or negative input (negative input also turns
        /// the text red), and on any text that float.Parse rejects, such as a lone "-", because the
        /// exception is caught.
        /// </summary>
        private void MThresholdText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            TextView view = sender as TextView;

            try {
                // e.Text holds the whole current content of the field, not just the changed
                // characters.
                if (string.IsNullOrEmpty(e.Text.ToString()))
                {
                    return;
                }


                float value = float.Parse(e.Text.ToString());

                if (value < 0)
                {
                    view.SetTextColor(Color.Red);
                }
                else
                {
                    view.SetTextColor(Color.Black);
                    // Converts the typed value back to stored units; for example "250" becomes
                    // 0.25.
                    _Threshold = (float)value / 1000;
                } 
            }catch(Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Copies the event's matrix and touch point into new objects, so later changes inside the
        /// container do not alter the pending placement.
        /// </summary>
        private void _BodymapNamingContainer_SensorViewCreateEvent(object sender, BodySensorViewCreateEventArgs e)
        {
            _Matrix = new Matrix();
            _Matrix.Set(e.ImageMatrix);
            _Location = new PointF();
            _Location.Set(e.TouchPoint);
            _MuscleName = e.Name;
            _BodyTag = e.BodymapTag;
        }

        /// <summary>
        /// Replaces the dictionary with one that holds a single Site-chart model for this sensor,
        /// keyed by the model's ID.
        /// </summary>
        public void InitPlotModel()
        {
            mPlotModelDictionary = new Dictionary<Guid, DelsysPlot.AndroidPlot.Model.PlotModel>();

            DelsysPlot.AndroidPlot.Model.PlotModel pModel1 = new DelsysPlot.AndroidPlot.Model.PlotModel(mSensorItem.SensorID, mSensorItem.SensorID, DataFormat.Strings, mSensorItem.SensorName, ChartType.Site, false);
            mPlotModelDictionary.Add(pModel1.ID, pModel1);
        }

        /// <summary>
        /// Text that is empty or only whitespace clears the pending alias; for example "  " makes
        /// Save write a null alias.
        /// </summary>
        private void MTitleTextView_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Text.ToString()) || string.IsNullOrWhiteSpace(e.Text.ToString()))
            {
                _AliasName = null;
                return;
            }
            _AliasName = e.Text.ToString();
        }

        /// <summary>
        /// Builds "mode,ACC:acc,GYRO:gyro"; for example "EMG", "2" and "250" give
        /// "EMG,ACC:2,GYRO:250", which ReadString splits back apart.
        /// </summary>
        private void AssembleModeKey(string mode, string acc, string gyro)
        {
            mModeKey = mode + ",ACC:" + acc + ",GYRO:" + gyro;
            Console.WriteLine("Mode key:{0}", mModeKey);
        }

        /// <summary>
        /// Focus is requested first so that ShowSoftInput targets a focused view.
        /// </summary>
        void MEditnameButton_Click(object sender, EventArgs e)
        {
            mTitleTextView.RequestFocus();
            InputMethodManager manager = (InputMethodManager)this.Context.GetSystemService(Context.InputMethodService);
            manager.ShowSoftInput(mTitleTextView, 0);
        }

        /// <summary>
        /// When checked, the second bandwidth label is highlighted in white on red_text; when
        /// unchecked, the first one is. UpdateGpioTextView uses the same scheme.
        /// </summary>
        private void MBandwidthSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                mTxtBandwidth1.SetTextColor(Color.Black);
                mTxtBandwidth1.SetBackgroundColor(Color.Transparent);
                mTxtBandwidth2.SetTextColor(Color.White);
                mTxtBandwidth2.SetBackgroundColor(Resources.GetColor(Resource.Color.red_text));
            }
            else
            {
                mTxtBandwidth2.SetTextColor(Color.Black);
                mTxtBandwidth2.SetBackgroundColor(Color.Transparent);
                mTxtBandwidth1.SetTextColor(Color.White);
                mTxtBandwidth1.SetBackgroundColor(Resources.GetColor(Resource.Color.red_text));
            }
        }

        /// <summary>
        /// Same highlighting rule as the bandwidth switch, applied to the two range labels.
        /// </summary>
        private void MRangeSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                mTxtRange1.SetTextColor(Color.Black);
                mTxtRange1.SetBackgroundColor(Color.Transparent);
                mTxtRange2.SetTextColor(Color.White);
                mTxtRange2.SetBackgroundColor(Resources.GetColor(Resource.Color.red_text));
            }
            else
            {
                mTxtRange2.SetTextColor(Color.Black);
                mTxtRange2.SetBackgroundColor(Color.Transparent);
                mTxtRange1.SetTextColor(Color.White);
                mTxtRange1.SetBackgroundColor(Resources.GetColor(Resource.Color.red_text));
            }
        }

        /// <summary>
        /// Repaints both label pairs from flags instead of from events, so the colours match the
        /// switches even when a Checked value did not change.
        /// </summary>
        void UpdateGpioTextView(bool bandwidth, bool range)
        {
            // Range
            mTxtRange1.SetTextColor(range ? Color.Black : Color.White);
            mTxtRange1.SetBackgroundColor(range ? Color.Transparent : Resources.GetColor(Resource.Color.red_text));
            mTxtRange2.SetTextColor(range ? Color.White : Color.Black);
            mTxtRange2.SetBackgroundColor(range ? Resources.GetColor(Resource.Color.red_text) : Color.Transparent);

            // Bandwidth
            mTxtBandwidth1.SetTextColor(bandwidth ? Color.Black : Color.White);
            mTxtBandwidth1.SetBackgroundColor(bandwidth ? Color.Transparent : Resources.GetColor(Resource.Color.red_text));
            mTxtBandwidth2.SetTextColor(bandwidth ? Color.White : Color.Black);
            mTxtBandwidth2.SetBackgroundColor(bandwidth ? Resources.GetColor(Resource.Color.red_text) : Color.Transparent);
        }
        
        /// <summary>
        /// Shows a non-cancelable TrignoBTSQDialog for this sensor; any exception while building or
        /// showing it is swallowed, and this dialog stays open.
        /// </summary>
        void MSQCButton_Click(object sender, EventArgs e)
        {
            try {

                Android.App.FragmentTransaction fragTransaction = this.mMainActivity.FragmentManager.BeginTransaction();
                TrignoBTSQDialog dlgMVCDialog = new TrignoBTSQDialog(this.mMainActivity, mComponent, mComponentManager, mSensorItem);
                dlgMVCDialog.Cancelable = false;
                dlgMVCDialog.Show(fragTransaction, "TrignoBT SQC");
            } catch (Exception ex)
            {

            }
            
        }


        /// <summary>
        /// Opens a SelectColorDialog through the activity's fragment manager; the body awaits
        /// nothing, so it runs synchronously.
        /// </summary>
        async void MIdentifyButton_Click(object sender, EventArgs e)
        {
            SelectColorDialog identifyDialog = new SelectColorDialog(mMainActivity, null, null, 0);
            var fragmentManager = this.mMainActivity.FragmentManager;
            var fragmentTransaction = fragmentManager.BeginTransaction();
            identifyDialog.Show(fragmentTransaction, "Select Color Dialog");
        }

        /// <summary>
        /// Setting mTitleTextView.Text fires MTitleTextView_TextChanged, which updates _AliasName;
        /// the sensor is then idled through the manager.
        /// </summary>
        async void IdentifyDialog_OnSaveIdentify(object sender, OnIdentifySaveEventArgs e)
        {
            if (e.AliasName != null)
            {
                mTitleTextView.Text = e.AliasName;
            }
            var result = await mComponentManager.IdleComponentAsync(mSensorItem.Sensor);
        }

        /// <summary>
        /// Awaits the manager's identify call for the given item's sensor and returns its result
        /// unchanged.
        /// </summary>
        public async Task<bool> IdentifyComponent(TrignoAvantiAndroid.TrignoSensor.SensorItem si)
        {
            var result = await mComponentManager.IdentifyComponentAsync(si.Sensor);
            return result;
        }

        /// <summary>
        /// Opens a non-cancelable MVC dialog that shares this dialog's component, item, manager and
        /// index; its save event refreshes the MVC label here.
        /// </summary>
        void MMVCButton_Click(object sender, EventArgs e)
        {
            var fragmentTransaction = this.mMainActivity.FragmentManager.BeginTransaction();
            TrignoBTMVCDialog mvc = new TrignoBTMVCDialog(this.mMainActivity, mComponent, mSensorItem, mComponentManager, mIndex);
            mvc.OnSaveMVC += Mvc_OnSaveMVC;
            mvc.Cancelable = false;
            mvc.Show(fragmentTransaction, "TrignoBT MVC");
        }

        /// <summary>
        /// Reads the value from the event's SensorSetting and uses the same format as OnCreateView.
        /// </summary>
        private void Mvc_OnSaveMVC(object sender, OnMVCSaveEventArgs e)
        {
            mTxtMVCValue.Text = e.SensorSetting.TargetMVC1.DoFormat4Dig() + "mV";
        }

        void ModeSelectionSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            string selected = spinner.GetItemAtPosition(e.Position).ToString();
            int position1 = e.Position;
            int position2 = spinner.SelectedItemPosition;

            Console.WriteLine("select position:{0}", e.Position);
            Console.WriteLine("Current select position:{0}", position2);

            // The full selected text decides whether the bandwidth switch is locked.
            AdjustBandwidth(selected);
        }

        /// <summary>
        /// Modes whose key contains "RMS" in any letter case leave bandwidth editable. Any other
        /// mode locks the switch checked, so GetGPIOBySwitch can then return only 0 or 2.
        /// </summary>
        void AdjustBandwidth(string key)
        {
            //RMS

            if (key.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0)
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
        /// A saved item mode wins; otherwise the component's current SampleKeyString and GPIO are
        /// used. If the item has no mode and the configuration is null, mModeKey stays null and
        /// Save later throws.
        /// </summary>
        void RefreshUI()
        {
            if(string.IsNullOrEmpty(mSensorItem.SensorMode))
            {
                if (mComponent.SensorConfiguration != null)
                {
                    var btConfig = mComponent.SensorConfiguration;

                    updateSpinner(btConfig.SampleKeyString);

                    mModeKey = btConfig.SampleKeyString;

                    updateGPIO(btConfig.GPIO, btConfig.SampleKeyString);
                }
            }
            else
            {
                updateSpinner(mSensorItem.SensorMode);
                mModeKey = mSensorItem.SensorMode;
                updateGPIO(mSensorItem.SensorGPIO, mSensorItem.SensorMode);
            }

            // The non-short-circuit & evaluates all three checks; the placement is redrawn only
            // when matrix, location and muscle name are all present.
            if(mSensorItem.ImageMatrix != null & mSensorItem.ImageLocation != null & !string.IsNullOrEmpty(mSensorItem.MuscleName))
            {
                _BodymapNamingContainer.CreateBodySensorView(mSensorItem.SensorID, mSensorItem.ImageMatrix, mSensorItem.ImageLocation, mSensorItem.MuscleName, mSensorItem.BodymapTag);
            }

        }

        /// <summary>
        /// Shows only the prefix before the first comma; for example "EMG, 1KHz" shows "EMG".
        /// </summary>
        void updateSpinner(string key)
        {
            string arrayKey = System.Text.RegularExpressions.Regex.Split(key, ",")[0];

            mTxtMode.Text = arrayKey;
            int position = Array.IndexOf(mModeArray, arrayKey);
        }

        /// <summary>
        /// Maps a GPIO value from 0 to 3 onto the two switches, the inverse of GetGPIOBySwitch.
        /// Other values leave the switches unchanged. Then the RMS rule applies: gp 3 with a
        /// non-RMS key ends with bandwidth checked and range unchecked, so Save writes 2.
        /// </summary>
        void updateGPIO(int gp,string key)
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

            if (key.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0)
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
        /// Bandwidth unchecked adds 1 and range unchecked adds 2; for example bandwidth off and
        /// range on gives 1. The four branches cover every combination, so the throw is never
        /// reached.
        /// </summary>
        int GetGPIOBySwitch()
        {
            // Bandwidth + Range
            if (mBandwidthSwitch.Checked && mRangeSwitch.Checked)
            {
                return 0;
            }
            else if (!mBandwidthSwitch.Checked && mRangeSwitch.Checked)
            {
                return 1;
            }
            else if (mBandwidthSwitch.Checked && !mRangeSwitch.Checked)
            {
                return 2;
            }
            else if (!mBandwidthSwitch.Checked && !mRangeSwitch.Checked)
            {
                return 3;
            }

            else 
            {
                throw new Exception("fatal error");
            }
        }

        void MultiplexSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            // int.Parse throws FormatException if the spinner item's text is not a whole number.
            int seleted = int.Parse(spinner.GetItemAtPosition(e.Position).ToString());
            Console.WriteLine("selecte item :{0}", seleted);
        }

        void OperationTypeSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            Console.WriteLine("selecte item :{0}", spinner.GetItemAtPosition(e.Position));
        }

        /// <summary>
        /// Discards every pending edit; neither the item nor the component is touched.
        /// </summary>
        void MCancelSettingButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        /// <summary>
        /// Order: require a mode, apply it and the GPIO value to the component and the item, copy
        /// the pending placement, threshold, alias and accelerometer channel, then notify listeners
        /// and close.
        /// </summary>
        void MSaveSettingButton_Click(object sender, EventArgs e)
        {
            if(mModeKey == null)
            {
                throw new Exception("Inappropriate Mode");
            }

            // Only the exact text "EMG" is expanded to the full mode string "EMG, 1KHz"; any other
            // key is passed on as it is.
            if (mModeKey.Equals("EMG"))
            {
                mModeKey = "EMG, 1KHz";
            }
            mComponent.SensorConfiguration.SelectSampleMode(mModeKey);

            int gpioValue = GetGPIOBySwitch();
            mSensorItem.SensorGPIO = gpioValue;
            mComponent.SensorConfiguration.SetGPIO(gpioValue);

            mSensorItem.SensorMode = mModeKey;

            if (_Matrix != null)
            {
                // Copies into a new Matrix so that the item does not share an object with this
                // dialog.
                mSensorItem.ImageMatrix = new Matrix();
                mSensorItem.ImageMatrix.Set(_Matrix);
            }

            if (_Location != null)
            {
                mSensorItem.ImageLocation = new PointF();
                mSensorItem.ImageLocation.Set(_Location);
            }

            if(!string.IsNullOrEmpty(_MuscleName))
            {
                mSensorItem.MuscleName = _MuscleName;
            }

            if(_Matrix != null)
            {
                mSensorItem.BodymapTag = _BodyTag;
            }

            if (_Threshold.HasValue)
            {
                mSensorItem.Threshold = _Threshold.Value;
            }
            // Written unconditionally, so a cleared title removes the item's alias.
            mSensorItem.AliasName = _AliasName;

            var accString = (string)AccSpinner.SelectedItem;
            // The spinner holds description strings; this maps the selected one back to its
            // TrignoAccChannels value.
            var channel = accString.GetEnumValueFromDescription<TrignoAccChannels>();
            mSensorItem.AccTriggerChannel = channel;

            // The arguments carry the raw title text, which may be the sensor name rather than the
            // alias. Matrix and location are null, and the tag is 0, when no placement was picked.
            OnSensorBodymapSettingSaveEventArgs args = new OnSensorBodymapSettingSaveEventArgs(mIndex, mModeKey,
                mTitleTextView.Text,_Matrix, _Location, _BodyTag);

            // Raised after the item and the component are updated, so subscribers see the new
            // values.
            OnSaveSetting?.Invoke(this, args);
            Dismiss();
        }


        public override void OnActivityCreated(Bundle savedInstanceState)
        {

            // As in the other dialogs, this must precede base.OnActivityCreated, which sets the
            // dialog content.
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);

            this.Dialog.Window.Attributes.WindowAnimations = Resource.Style.dialog_trigno_animation_top;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        //Return acc gryo array, if acc string is null , then expect null
        public void ReadString(string input,out string accArray, out string gyroArray)
        {
            accArray=null;
            gyroArray =null;

            // Splits on commas. For each part containing ACC or GYRO in any case, the piece after
            // its first colon is taken, and later matches overwrite earlier ones. For example
            // "EMG,ACC:2,GYRO:250" yields "2" and "250"; a matching part with no colon throws
            // IndexOutOfRangeException.
            string[] values =System.Text.RegularExpressions.Regex.Split(input, ",");

            foreach (var s in values)
            {
                if (s.IndexOf("ACC", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    accArray = System.Text.RegularExpressions.Regex.Split(s, ":")[1];
                }

                if(s.IndexOf("GYRO", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    gyroArray = System.Text.RegularExpressions.Regex.Split(s, ":")[1];
                }
            }
        }

        /// <summary>
        /// Matches the key as a case-insensitive substring of each comma part and returns the piece
        /// after that part's first colon. The last matching part wins, and the result is null when
        /// no part matches.
        /// </summary>
        public string ReadKeyString(string input, string key)
        {
            string array = null;

            string[] values = System.Text.RegularExpressions.Regex.Split(input, ",");

            foreach (var s in values)
            {
                if (s.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    array= System.Text.RegularExpressions.Regex.Split(s, ":")[1];
                }
            }
            return array;
        }


        /// <summary>
        /// Applies ReadKeyString to every entry, drops nulls and removes duplicates; for example
        /// "EMG,ACC:2", "EMG,ACC:2" and "EMG,ACC:4" with key "ACC" give "2" and "4".
        /// </summary>
        public string[] GetKeyArrays(List<string> inputList, string key)
        {
            string[] array = null;

            array = inputList.Select(x=> ReadKeyString(x, key)).Where(y => y != null).ToList().Distinct().ToArray();

            return array;
        }
        /// <summary>
        /// Appends the ACC and GYRO parts to the input. A null array becomes empty text, so
        /// ReadString later returns "" for it instead of null.
        /// </summary>
        public string WriteString(string input, string accArray, string gyroArray)
        {

            string output = input;
            output = output + ",ACC:" + accArray + ",GYRO:" + gyroArray;
            return output;
        }
    }
}
