/*
 * Settings screen that shows the values held in the shared TrignoGlobal app setting, writes each
 * edit straight back into it, and persists it to Setting.json when the activity stops. OnCreate
 * finds the views and attaches every handler, then calls UpdateUI to fill the views from the
 * singleton. Because the handlers are attached first, values that UpdateUI writes can pass back
 * through them. Switch and text handlers only change the in-memory setting. SaveSetting writes the
 * file after folding the countdown field and the current sensor list into it. Two buttons open
 * confirmation dialogs: one deletes the log folder, the other resets the setting.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Text;
using Android.Widget;
using Android.Support.V7.App;
using Android.Graphics;
using Java.IO;
using Android.Support.V4.Content;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoSensor;

namespace TrignoAvantiAndroid.TrignoActivity
{
    /// <summary>
    /// Locked to landscape, in either direction the user holds the device.
    /// </summary>
    [Activity(Label = "App Setting", Icon = "@drawable/app_Trigno_Avanti_512", Theme = "@style/MyTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.UserLandscape)]
    public class AppsettingActivity : ActionBarActivity
    {
        // Clear all saved log data 
        private Button mCleanDataButton;
        // Clear all temporyary cache data
        private Button mCleanCacheButton;
        // File system available size
        private TextView mTxtAvailableStorage;
        // Enable file rename function
        private Switch mSwitchRenameData;
        /// <summary>
        /// Yes or no label beside the rename switch, kept in step with IsRenameEnable.
        /// </summary>
        private TextView mTxtRenameFile;
        // Enable show data summary function
        private TextView mTxtShowSummary;
        /// <summary>
        /// Mirrored into AppSetting.IsShowSummary, with mTxtShowSummary showing its state as the
        /// yes or no text.
        /// </summary>
        private Switch mSwitchShowSummary;
        // App version
        private TextView mTxtAppVersion;
        // DelsysAPI version
        private TextView mTxtDelsysAPIVersion;
        // Cyclic threshold
        private EditText mEditThreshold;// Threshold
        /// <summary>
        /// Holds the accumulated-value threshold exactly as stored. This differs from
        /// mEditThreshold, whose text is a thousand times the stored RMS threshold.
        /// </summary>
        private EditText mEditThresholdAcc; // Threshold for ACC
        // Device information
        private DeviceInformation mDeviceInformation;
        // Language setting
        private Spinner mLanguageSpinner;

        /// <summary>
        /// Spinner position of the saved language, found in OnCreate.
        /// </summary>
        private int index;
        /// <summary>
        /// Counts ItemSelected callbacks. While it is 0, the next callback is swallowed and the
        /// count becomes 1. After that, every selection is applied.
        /// </summary>
        private int flag = 0;  // 演示ItemSelectedListener触发的bug，在程序刚启动的时候

        /// <summary>
        /// Countdown length in whole seconds. It is read only in SaveCountDownValue and is editable
        /// only while the countdown switch is on.
        /// </summary>
        private EditText mTimerInSeconds;

        /// <summary>
        /// Yes or no text for the countdown switch.
        /// </summary>
        private TextView mtimerOnOffstatus;
        private Switch mOnOffCountdownSwitch;

        public event EventHandler<OnSaveDataChangeEventArgs> SaveDataChange;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.Title = Resources.GetString(Resource.String.toast_app_setting);
            SetContentView(Resource.Layout.app_setting_view);

            Android.Support.V7.Widget.Toolbar toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolBar);

            // App version
            mTxtAppVersion = FindViewById<TextView>(Resource.Id.textViewAppVersion);
            // DelsysAPI version
            mTxtDelsysAPIVersion = FindViewById<TextView>(Resource.Id.textViewDelsysAPIVersion);
            // Clean data
            mCleanDataButton = FindViewById<Button>(Resource.Id.buttonCleanData);
            mCleanDataButton.Click += MCleanDataButton_Click;
            // Clean cache
            mCleanCacheButton = FindViewById<Button>(Resource.Id.buttonCleanCache);
            mCleanCacheButton.Click += MCleanCacheButton_Click;
            // Enable file auto rename function or not
            mSwitchRenameData = FindViewById<Switch>(Resource.Id.switchRenameData);
            mSwitchRenameData.CheckedChange += MRenameDataSwitch_CheckedChange;
            mTxtRenameFile = FindViewById<TextView>(Resource.Id.textViewRename);
            // Enable show data monitor summary panel or not
            mTxtShowSummary = FindViewById<TextView>(Resource.Id.textViewShowSummary);
            mSwitchShowSummary = FindViewById<Switch>(Resource.Id.switchShowSummary);
            mSwitchShowSummary.CheckedChange += MShowSummarySwitch_CheckedChange;

            // Display Storage size if usable
            mTxtAvailableStorage = FindViewById<TextView>(Resource.Id.textViewSDAvailable);

            // Threshold setting
            mEditThreshold = FindViewById<EditText>(Resource.Id.editTextThreshold);
            mEditThreshold.TextChanged += MEditThreshold_TextChanged;
            mEditThresholdAcc = FindViewById<EditText>(Resource.Id.editTextThresholdAcc);
            mEditThresholdAcc.TextChanged += MEditThresholdAcc_TextChanged;

            mTimerInSeconds = FindViewById<EditText>(Resource.Id.countdownTimerInSeconds);
            mtimerOnOffstatus = FindViewById<TextView>(Resource.Id.switchCountdownBeforeCollectionTextView);
            mOnOffCountdownSwitch = FindViewById<Switch>(Resource.Id.switchCountdownBeforeCollection);
            mOnOffCountdownSwitch.CheckedChange += MOnOffCountdownSwitch_CheckedChange;

            // Language setting spinner
            mLanguageSpinner = FindViewById<Spinner>(Resource.Id.spinnerLanguage);
            // Spinner entries are the strings of TrignoGlobal.Languages.locale in order, so a
            // position maps straight back to an entry of that array.
            var langAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, TrignoGlobal.Languages.locale);

            // The handler is in place before the adapter and SetSelection, so any callback they
            // cause goes through the flag check in MLanguageSpinner_ItemSelected.
            mLanguageSpinner.ItemSelected += MLanguageSpinner_ItemSelected;
            mLanguageSpinner.Adapter = langAdapter;

            string[] lang = TrignoGlobal.Languages.locale;
            try
            {
                // Matches by substring: the first locale entry that contains the saved language
                // string wins. If the saved language is null, Contains throws and the catch
                // selects entry 0.
                index = Array.FindIndex(lang, (temp1 => temp1.Contains(TrignoGlobal.Singleton.Instance.AppSetting.language)));
            }
            catch
            {
                index = 0;
            }
            mLanguageSpinner.SetSelection(index);

            // Filling the views comes after every handler is attached, so setting the switches and
            // texts here can run their handlers with the same values.
            UpdateUI();

            // The status bar colour only takes effect when the window draws the system bar
            // backgrounds, so the flag is added first.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.SetStatusBarColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.chartActionColor)));
        }

        protected override void OnStop()
        {
            base.OnStop();
            System.Console.WriteLine("OnStop*************************");
            // Edits made on this screen live only in the singleton until this point. OnStop runs
            // whenever the screen leaves view, so leaving by any route saves them.
            SaveSetting();
        }

        /// <summary>
        /// Keeps three things in step: the countdown flag, its yes or no label, and whether the
        /// seconds field can be edited.
        /// </summary>
        private void MOnOffCountdownSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            TrignoGlobal.Singleton.Instance.AppSetting.IsCountdownEnabled = e.IsChecked ? true : false;
            mtimerOnOffstatus.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsCountdownEnabled ? GetString(Resource.String.yes_response_string) : GetString(Resource.String.no_response_string);
            mTimerInSeconds.Enabled = TrignoGlobal.Singleton.Instance.AppSetting.IsCountdownEnabled ? true : false;
        }

        // Save app setting
        public void SaveSetting()
        {
            // Copies the seconds field into TrignoGlobal first. This runs on every save, including
            // the one from OnStop.
            SaveCountDownValue();

            // Save to file
            string fp = (string)this.ApplicationContext.FilesDir.AbsolutePath;
            // The path is the app's private files folder plus Setting.json.
            string filePath = System.IO.Path.Combine(fp, "Setting.json");
            AppSettingWritter appSetting = new AppSettingWritter(filePath);
            // Throws before anything is saved if the singleton has no setting object.
            if (TrignoGlobal.Singleton.Instance.AppSetting == null)
                throw new Exception("Invalid app setting");
            // Update sensor configuration
            foreach (SensorItem si in TrignoGlobal.Singleton.Instance.SensorList)
            {
                // Keyed by SensorID. A known sensor's entry is replaced with a fresh SensorSetting
                // built from the live item, and an unseen sensor is added. Entries for sensors no
                // longer in SensorList are left as they are.
                if (TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary.ContainsKey(si.SensorID))
                    TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary[si.SensorID] = new SensorSetting(si);
                else // new sensor
                    TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary.Add(si.SensorID, new SensorSetting(si));
            }
            // Update save time
            TrignoGlobal.Singleton.Instance.AppSetting.LastUpdateTime = DateTime.Now;
            // The writer is closed right after this single save.
            appSetting.SaveSetting(TrignoGlobal.Singleton.Instance.AppSetting);
            appSetting.Close();
        }

        private void SaveCountDownValue()
        {
            try
            {
                // Whole seconds only, and values below 1 become 3. For example, "10" gives 10, and
                // "0" or "-2" give 3. Empty or non-numeric text throws, and the catch also gives
                // 3.
                int temp = Int32.Parse(mTimerInSeconds.Text);
                TrignoGlobal.Singleton.Instance.CountDownSeconds = temp >= 1 ? temp : 3;
            }
            catch
            {
                TrignoGlobal.Singleton.Instance.CountDownSeconds = 3;
            }
        }

        /// <summary>
        /// Stores the picked locale string as the language and confirms with a toast. The text of
        /// the chosen item is the locale entry itself.
        /// </summary>
        private void MLanguageSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // 演示ItemSelectedListener会在Create是被触发的
            if (flag == 0)
            {
                flag = flag + 1;
                return;
            }
            Spinner spinner = (Spinner)sender;
            string temp = spinner.GetItemAtPosition(e.Position).ToString();
            TrignoGlobal.Singleton.Instance.AppSetting.language = temp;
            // Show In Toast
            Toast.MakeText(this, GetString(Resource.String.toast_language_update), ToastLength.Long).Show();
        }

        /// <summary>
        /// Live validation of the accumulated threshold. Empty text is ignored. A negative number
        /// turns the text red and is not stored, while a non-negative one turns it black and is
        /// stored as typed. Text that does not parse is dropped by the catch, leaving both the
        /// colour and the stored value unchanged.
        /// </summary>
        private void MEditThresholdAcc_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText editText = sender as EditText;
            try
            {
                if (!string.IsNullOrEmpty(editText.Text.ToString()))
                {
                    float cacc = float.Parse(editText.Text.ToString());
                    if (cacc < 0)
                    {
                        editText.SetTextColor(Color.Red);
                        return;
                    }
                    else
                    {
                        editText.SetTextColor(Color.Black);
                        TrignoGlobal.Singleton.Instance.AppSetting.CyclicThresholdAcc = (float)cacc;
                    }
                }
            }
            catch (Exception)
            {
                // Cannot convert
            }
        }

        /// <summary>
        /// Same checks as the accumulated field, but the typed number is divided by 1000 before
        /// storing. Typing 50 stores 0.05, and UpdateUI multiplies it back by 1000 to show 50.
        /// </summary>
        private void MEditThreshold_TextChanged(object sender, TextChangedEventArgs e)
        {
            EditText editText = sender as EditText;
            try
            {
                if (!string.IsNullOrEmpty(editText.Text.ToString()))
                {
                    float distance = float.Parse(editText.Text.ToString());
                    if (distance < 0)
                    {
                        editText.SetTextColor(Color.Red);
                        return;
                    }
                    else
                    {
                        editText.SetTextColor(Color.Black);
                        TrignoGlobal.Singleton.Instance.AppSetting.CyclicThresholdRMS = (float)distance / 1000.0f;
                    }
                }
            }
            catch (Exception)
            {
                // Cannot convert
            }
        }

        /// <summary>
        /// Mirrors the switch into IsShowSummary and refreshes its yes or no label from the stored
        /// value.
        /// </summary>
        private void MShowSummarySwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            TrignoGlobal.Singleton.Instance.AppSetting.IsShowSummary = e.IsChecked ? true : false;
            mTxtShowSummary.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsShowSummary ? this.Resources.GetString(Resource.String.yes_response_string) : this.Resources.GetString(Resource.String.no_response_string);
        }

        private void MDisplayOrientationSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            TrignoGlobal.Singleton.Instance.AppSetting.IsPitchRollYawDisplay = e.IsChecked ? true : false;
        }

        private void MNotificationButton_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Mirrors the switch into IsRenameEnable and refreshes its yes or no label from the stored
        /// value.
        /// </summary>
        private void MRenameDataSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            TrignoGlobal.Singleton.Instance.AppSetting.IsRenameEnable = e.IsChecked ? true : false;
            mTxtRenameFile.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsRenameEnable ? this.Resources.GetString(Resource.String.yes_response_string) : this.Resources.GetString(Resource.String.no_response_string);
        }

        /// <summary>
        /// Asks for confirmation first. Only OK deletes the whole app root folder, including the
        /// folder itself. Cancel does nothing.
        /// </summary>
        private void MCleanDataButton_Click(object sender, EventArgs eventArgs)
        {
            // Dialog
            var dialog = new Android.App.AlertDialog.Builder(this);
            dialog.SetTitle(Android.App.Application.Context.GetString(Resource.String.dialog_warning_title_string));
            dialog.SetMessage(Android.App.Application.Context.GetString(Resource.String.setting_delete_log_data_warning));
            dialog.SetPositiveButton(Android.App.Application.Context.GetString(Resource.String.dialog_confirm_ok_string), (senderAlert, args) =>
            {
                // Delete
                File file = new File(AppGlobal.APP_ROOT_FOLDER);
                DeleteRecursive(file);
            });

            dialog.SetNegativeButton(Android.App.Application.Context.GetString(Resource.String.dialog_confirm_cancel_string), (senderAlert, args) =>
            {
                // Dismiss
            });
            var dialog1 = dialog.Create();
            dialog1.Show();
        }

        private readonly object DataTransmitLock = new object();
        private static readonly File _pathFile = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);

        /// <summary>
        /// Depth first: children are deleted before their parent, because a directory is only
        /// removed by Delete once it is empty. For a plain file, only the Delete runs.
        /// </summary>
        private void DeleteRecursive(File fileOrDirectory)
        {
            if (fileOrDirectory.IsDirectory)
                foreach (File child in fileOrDirectory.ListFiles())
                    DeleteRecursive(child);

            fileOrDirectory.Delete();
        }

        /// <summary>
        /// After confirmation, resets the in-memory app setting. The reset values reach
        /// Setting.json on the next SaveSetting, for example when this screen stops.
        /// </summary>
        private void MCleanCacheButton_Click(object sender, EventArgs eventArgs)
        {
            // Dialog
            var dialog = new Android.App.AlertDialog.Builder(this);
            dialog.SetTitle(Android.App.Application.Context.GetString(Resource.String.dialog_warning_title_string));
            dialog.SetMessage(Android.App.Application.Context.GetString(Resource.String.setting_delete_tmp_data_warning));
            dialog.SetPositiveButton(Android.App.Application.Context.GetString(Resource.String.dialog_confirm_ok_string), (senderAlert, args) =>
            {
                // Delete

                TrignoGlobal.Singleton.Instance.AppSetting.Reset();
            });

            dialog.SetNegativeButton(Android.App.Application.Context.GetString(Resource.String.dialog_confirm_cancel_string), (senderAlert, args) =>
            {
                // Dismiss
            });
            var dialog1 = dialog.Create();
            dialog1.Show();
        }

        private async void MStorageButton_Click(object sender, EventArgs e)
        {
            DeviceInformation mDeviceInfo = await DeviceInformation.GetDeviceInformation(this);
        }

        /// <summary>
        /// Copies the singleton's state into every view. This is also the only place where the
        /// storage text and the version labels are set.
        /// </summary>
        private void UpdateUI()
        {
            // Get Storage capacity
            mDeviceInformation = DeviceInformation.GetLiteDeviceInformation(this);
            // Free internal storage comes from the lite device information and is turned into
            // display text by FileUtils.SystemStorage.
            mTxtAvailableStorage.Text = FileUtils.SystemStorage(mDeviceInformation.AvailableInternalStorage);
            // Update app settings
            // Update rename button info
            mTxtRenameFile.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsRenameEnable ? Resources.GetString(Resource.String.yes_response_string) : Resources.GetString(Resource.String.no_response_string);
            mSwitchRenameData.Checked = TrignoGlobal.Singleton.Instance.AppSetting.IsRenameEnable;
            // Update app version
            mTxtAppVersion.Text = "App Version: " + TrignoGlobal.Singleton.Instance.AvantiAppVersion;
            // Update DelsysAPI version
            mTxtDelsysAPIVersion.Text = "DelsysAPI Version: v" + TrignoGlobal.Singleton.Instance.DelsysAPIVersion;
            // Update show summary button info
            mSwitchShowSummary.Checked = TrignoGlobal.Singleton.Instance.AppSetting.IsShowSummary;
            mTxtShowSummary.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsShowSummary ? this.Resources.GetString(Resource.String.yes_response_string) : this.Resources.GetString(Resource.String.no_response_string);
            // In RMS threshold setting
            string rms = StringUtils.DoFormat2Dig(TrignoGlobal.Singleton.Instance.AppSetting.CyclicThresholdRMS * 1000);
            mEditThreshold.Text = rms;
            // In Accumulated value threshold setting
            string accv = StringUtils.DoFormat2Dig(TrignoGlobal.Singleton.Instance.AppSetting.CyclicThresholdAcc);
            mEditThresholdAcc.Text = accv;

            mOnOffCountdownSwitch.Checked = TrignoGlobal.Singleton.Instance.AppSetting.IsCountdownEnabled;
            mtimerOnOffstatus.Text = TrignoGlobal.Singleton.Instance.AppSetting.IsCountdownEnabled ? GetString(Resource.String.yes_response_string) : GetString(Resource.String.no_response_string);

            // Shows the current countdown length, which SaveCountDownValue reads back on save.
            mTimerInSeconds.Text = TrignoGlobal.Singleton.Instance.CountDownSeconds.ToString();
            mTimerInSeconds.Enabled = TrignoGlobal.Singleton.Instance.AppSetting.IsCountdownEnabled ? true : false;
        }
    }
}
