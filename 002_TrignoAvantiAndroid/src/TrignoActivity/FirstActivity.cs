/*
 * Runs the main screen of an Android app that scans for wireless sensors, streams their data
 * through a processing pipeline, plots it live and records it to .shpf files. OnCreate loads the
 * saved settings, wires up the device pipeline, and builds the drawer, the toolbar and the
 * sensor-list fragment; on first launch, OnResume starts a sensor scan behind a busy dialog.
 * Before each run, GenerateTransforms rebuilds the pipeline's transform list and refills
 * mOuputChannelDict and the per-channel index dictionaries, choosing an EMG layout or a trigger
 * layout based on the fragment on screen. During a run, the data-ready handler zeroes lost
 * samples, writes frames to the open file under DataTransmitLock while recording, and passes each
 * packet to the UI thread through mHandler. StartRecord must create the file and write its header
 * before it raises the recording flag, and StopRecord closes the file under the same lock before
 * offering rename and summary screens.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Android.Support.V4.App;
using Android.Widget;
using Android.Bluetooth;

using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoTransform;
using TrignoAvantiAndroid.ConfigurationFragments;
using TrignoAvantiAndroid.TrignoListener;
using Android.Views;
using TrignoAvantiAndroid.TrignoFragment;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.Util;
using System.Collections.Generic;
using TrignoAvantiAndroid.TrignoControl;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.RealTimeFragments;
using System.IO;
using TrignoAvantiAndroid.TrignoSensor;
using System.Diagnostics;
using Shpf;
using DelsysAPI.Transforms;
using Com.Syncfusion.Sfbusyindicator;
using Com.Syncfusion.Sfbusyindicator.Enums;
using DelsysAPI.Channels.BT;
using TrignoAvantiAndroid.TrignoTrigger;
using Android.Views.Animations;
using static Android.Views.View;
using System.Threading.Tasks;
using VelleRel;
using VelleRel.TrignoAttribute;
using VelleRel.TrignoTrigger;
using VelleRel.TrignoTransform;

namespace TrignoAvantiAndroid.TrignoActivity
{
    /// <summary>
    /// Main activity, held in the user's portrait orientation. It implements ITouchListener so that
    /// single taps can close the drawer layers. The class is not partial, so the members it uses
    /// but does not declare, such as mPipeline, mOuputChannelDict, mShpfFile, IsTaskRunning and
    /// IsRecordRunning, come from TopActivity and are shared with it.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.UserPortrait, Theme = "@style/MyTheme")]
    public class FirstActivity : TopActivity, ITouchListener
    {
        /// <summary>
        /// Log tag that OnSingleTap passes to Android.Util.Log.Info.
        /// </summary>
        private const string tag = "tag1";
        private Android.Support.V7.Widget.Toolbar mToolbar;
        private MyActionBarDrawerToggle mDrawerToggle;
        private CustomDrawerLayout mDrawerLayout;
        /// <summary>
        /// Second-layer fragment currently toggled over the drawer by ShowFragment. It is null
        /// until ShowFragment first shows one, and OnSingleTap and the Home button pass it back to
        /// ShowFragment to hide it.
        /// </summary>
        private Android.Support.V4.App.Fragment mCurrentDrawableFragment = null;
        /// <summary>
        /// Sensor list placed in the drawer's fragment container. Its ListViewHidden and
        /// ScanComplete events drive self-checks and the closing of the scan dialog.
        /// </summary>
        private SensorListFragment _SensorListFragment;

        /// <summary>
        /// Plotting area whose touches go to mGestureDetector. OnCreate makes it non-clickable.
        /// </summary>
        private CustomPlottingLayout mPlottingLayout;
        /// <summary>
        /// Drawer's fragment container. KidDrawerIsOpen toggles whether it is clickable, and
        /// OnSingleTap closes the drawer through it.
        /// </summary>
        private FrameLayout mFragmentContainer = null;
        /// <summary>
        /// When ShowFragment replaces one drawer fragment with another, it pushes the previous
        /// fragment here.
        /// </summary>
        private Stack<Android.Support.V4.App.Fragment> mStackFragment = null;
        /// <summary>
        /// Backing field for KidDrawerIsOpen. It is true while a second-layer fragment is visible
        /// on top of the drawer.
        /// </summary>
        private bool mKidDrawerIsOpen = false;
        /// <summary>
        /// Setting this to true locks the drawer open and makes the drawer container clickable.
        /// Setting it to false unlocks the drawer and releases the clicks.
        /// </summary>
        public bool KidDrawerIsOpen
        {
            get
            {
                return mKidDrawerIsOpen;
            }
            set
            {
                // Lock mode and clickability are only reapplied when the value actually changes,
                // so assigning the same value twice does nothing.
                if (mKidDrawerIsOpen != value)
                {
                    mKidDrawerIsOpen = value;
                    if (mKidDrawerIsOpen)
                    {
                        // A drawer locked open cannot be swiped shut while the second-layer panel
                        // is showing. Because the container is clickable, it consumes touches
                        // instead of passing them to the views underneath.
                        mDrawerLayout.SetDrawerLockMode(Android.Support.V4.Widget.DrawerLayout.LockModeLockedOpen);
                        mFragmentContainer.Clickable = true;
                    }
                    else
                    {
                        // Returns the drawer to normal swipe behaviour once no second-layer panel
                        // is open.
                        mDrawerLayout.SetDrawerLockMode(Android.Support.V4.Widget.DrawerLayout.LockModeUnlocked);
                        mFragmentContainer.Clickable = false;
                    }
                }
            }
        }
        /// <summary>
        /// Always returns true on this screen, so the base activity treats settings changes as
        /// permitted here.
        /// </summary>
        public override bool IsChangeSettingAllowed
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Host container for the major screens (RMS, cyclic, archive). GetCurrentFragment looks up
        /// whichever fragment is currently in it.
        /// </summary>
        private FrameLayout mMajorFragmentContainer = null;

        private Button _EMGSummaryBtn;
        private Button _CyclicBtn;
        private Button _CustomziedBtn;

        /// <summary>
        /// Major fragment that receives live data in handleMessage and decides the file folder and
        /// summary type. It is reassigned by the button clicks, OnShowFragment, OnSwitchFragment,
        /// GotoFragment and GenerateTransforms.
        /// </summary>
        private IMajorFragment mCurrentMajorFragment;
        /// <summary>
        /// Interprets touches on the plotting layout. MyGestureListener receives the recognised
        /// gestures.
        /// </summary>
        public Android.Views.GestureDetector mGestureDetector;
        /// <summary>
        /// Keyed by output channel Guid. Each transform generator adds one zero entry for every
        /// output channel it maps, and GenerateTransforms replaces the dictionary with a new empty
        /// one before each rebuild.
        /// </summary>
        public Dictionary<Guid, int> mDataLineIndexDictionary;
        /// <summary>
        /// Per-channel count of packets that had lost data, keyed like mDataLineIndexDictionary.
        /// The data-ready handler increments it, and a Guid missing from the dictionary would throw
        /// there.
        /// </summary>
        public Dictionary<Guid, int> mDataDropIndexDictionary;
        /// <summary>
        /// File stream of the current recording. CreateNewShpfFile opens it, and StopRecord closes
        /// it under DataTransmitLock.
        /// </summary>
        private FileStream mFileStream;
        public float mDataIndex;
        private Android.Views.IMenu mOptionMenu;
        /// <summary>
        /// Dialog that hosts mProgressDialog during the first-launch scan. It is dismissed by
        /// either the scan-complete handler or the timeout in TimerDelayRemoveDialog, whichever
        /// comes first.
        /// </summary>
        private Android.App.Dialog dialog;

        /// <summary>
        /// Divides by the display density and truncates the result toward zero. For example, 300 px
        /// at density 2.0 gives 150, and 301 px at density 2.0 also gives 150.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            var dp = (int)((pixelValue) / Resources.DisplayMetrics.Density);
            return dp;
        }

        /// <summary>
        /// Request code passed to RequestPermissions. OnRequestPermissionsResult matches it to
        /// recognise the answer to this request.
        /// </summary>
        const int PERMISSION_STORAGE_ACCESS_CODE = 5;
        /// <summary>
        /// Loads Setting.json and refreshes the file record table once storage access is available.
        /// Otherwise it asks the user for storage, Bluetooth admin and location permissions.
        /// </summary>
        private void CheckAppPermissions()
        {
            // Below API 23, permissions are granted at install time, so the settings can be read
            // straight away.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                ReadSetting("Setting.json");
                FileUtils.UpdateFileRecordTable();
                return;
            }
            // If any of the five permissions is missing, all five are requested together. The
            // settings are then loaded later, from the permission callback, rather than here.
            if (PackageManager.CheckPermission(Android.Manifest.Permission.ReadExternalStorage, PackageName) != Android.Content.PM.Permission.Granted
                || PackageManager.CheckPermission(Android.Manifest.Permission.WriteExternalStorage, PackageName) != Android.Content.PM.Permission.Granted
                || PackageManager.CheckPermission(Android.Manifest.Permission.BluetoothAdmin, PackageName) != Android.Content.PM.Permission.Granted
                || PackageManager.CheckPermission(Android.Manifest.Permission.AccessCoarseLocation, PackageName) != Android.Content.PM.Permission.Granted
                || PackageManager.CheckPermission(Android.Manifest.Permission.AccessFineLocation, PackageName) != Android.Content.PM.Permission.Granted)
            {

                var permissions = new string[5]{
                    Android.Manifest.Permission.ReadExternalStorage,
                    Android.Manifest.Permission.WriteExternalStorage,
                    Android.Manifest.Permission.BluetoothAdmin,
                    Android.Manifest.Permission.AccessCoarseLocation,
                    Android.Manifest.Permission.AccessFineLocation };
                // RequestPermissions returns immediately and the answer arrives in
                // OnRequestPermissionsResult. OnCreate therefore carries on without settings, and
                // lang stays null when SetLanguage runs.
                RequestPermissions(permissions, PERMISSION_STORAGE_ACCESS_CODE);
            }
            else
            {
                ReadSetting("Setting.json");
                FileUtils.UpdateFileRecordTable();
            }

        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // The settings are loaded when the first grant result, which corresponds to
            // read-storage in the request array, comes back granted. A cancelled request arrives
            // with an empty array and is ignored.
            if (requestCode == PERMISSION_STORAGE_ACCESS_CODE && grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
            {
                ReadSetting("Setting.json");
                FileUtils.UpdateFileRecordTable();
            }
        }

        /// <summary>
        /// Setup order matters here. Settings must be read before SetLanguage, InitTrignoBT must
        /// set mPipeline before OnResume uses it, and the views must be inflated before the drawer
        /// toggle is built.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            // Runs first so that, when permissions are already granted, AppSetting and lang are
            // filled before SetLanguage and the pipeline setup.
            CheckAppPermissions();

            // This only has an effect when ReadSetting has already set lang. On a first run that
            // needs a permission prompt, lang is still null and the locale is left unchanged.
            SetLanguage();
            // Sends crashes on any thread, and exceptions from tasks nobody awaited, to
            // ExceptionFileWriter.
            AppDomain.CurrentDomain.UnhandledException +=
              new UnhandledExceptionEventHandler(
                  CurrentDomainOnUnhandledException);

            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            // This busy indicator is later placed inside the dialog that OnResume shows while
            // scanning. Its title comes from the dialog_scanning string.
            mProgressDialog = new SfBusyIndicator(this);
            mProgressDialog.AnimationType = AnimationTypes.HorizontalPulsingBox;
            mProgressDialog.TextColor = Android.Graphics.Color.ParseColor("#00af2b");
            mProgressDialog.Duration = 800;
            mProgressDialog.Title = GetString(Resource.String.dialog_scanning);
            mProgressDialog.FontFace = Android.Graphics.Typeface.Create("Arial", Android.Graphics.TypefaceStyle.Bold);
            mProgressDialog.TextSize = 25;
            mProgressDialog.ViewBoxHeight = 80;
            mProgressDialog.ViewBoxWidth = 100;

            // Looks up the referenced assembly named DelsysAPI so that its version can be stored
            // on the singleton for display elsewhere.
            var Assemblies = System.Reflection.Assembly.GetExecutingAssembly().GetReferencedAssemblies();
            var Delsys = Assemblies.SingleOrDefault(t => t.Name == "DelsysAPI");

            string DelsysAPIVersion = Delsys.Version.ToString();
            // The installed package's version name is read from the package manager and stored on
            // the singleton next to the API version.
            string AppVersion = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionName;
            int AppVersionNumber = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode;
            Singleton.Instance.DelsysAPIVersion = DelsysAPIVersion;
            Singleton.Instance.AvantiAppVersion = AppVersion;
            // Caches the available transform descriptions. TransformFromName searches this
            // dictionary by class name.
            Singleton.Instance.TransformInfoDict = TransformHelper.GetTransformInfo();
            // Must run before SetContentView and OnResume, because it creates the pipeline and
            // assigns mPipeline, which the scan timeout in OnResume reads.
            InitTrignoBT();

            SetContentView(Resource.Layout.firstactivitylayout);

            _EMGSummaryBtn = FindViewById<Button>(Resource.Id.EmgSummaryBtn);
            _CyclicBtn = FindViewById<Button>(Resource.Id.CyclicBtn);
            _CustomziedBtn = FindViewById<Button>(Resource.Id.CustomziedBtn);
            // Each button opens its own major screen in majorFragmentContainer and pushes it onto
            // the back stack.
            _CustomziedBtn.Click += _CustomziedBtn_Click;
            _EMGSummaryBtn.Click += _EMGSummaryBtn_Click;
            _CyclicBtn.Click += _CyclicBtn_Click;


            //Actionbar 
            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            mDrawerLayout = FindViewById<CustomDrawerLayout>(Resource.Id.drawerLayout);

            // The gesture detector receives raw touch events from MPlottingLayout_Touch and
            // reports recognised gestures to MyGestureListener.
            mGestureDetector = new Android.Views.GestureDetector(this, new MyGestureListener(this));

            mPlottingLayout = FindViewById<CustomPlottingLayout>(Resource.Id.plottingLayout);
            mPlottingLayout.Touch += MPlottingLayout_Touch;
            mPlottingLayout.Clickable = false;

            mFragmentContainer = FindViewById<FrameLayout>(Resource.Id.fragmentContainer);

            // The sensor list is created once per activity instance. Its events are subscribed
            // here before it is added, so no event raised after attachment is missed.
            _SensorListFragment = new SensorListFragment();
            _SensorListFragment.ListViewHidden += MFragment1_mOnListViewHidden;
            _SensorListFragment.ScanComplete += MFragment1_ScanComplete;

            // Stack that ShowFragment fills with drawer fragments as newer ones replace them.
            mStackFragment = new Stack<Android.Support.V4.App.Fragment>();


            SetSupportActionBar(mToolbar);
            Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();

            // The sensor list goes into the drawer container under the tag "SensorListFragment",
            // so it can later be found by that tag.
            transaction.Add(Resource.Id.fragmentContainer, _SensorListFragment, "SensorListFragment");


            transaction.Commit();
            mMajorFragmentContainer = FindViewById<FrameLayout>(Resource.Id.majorFragmentContainer);

            // Links the toolbar's home icon to the drawer. The two string resources describe the
            // open and closed states.
            mDrawerToggle = new MyActionBarDrawerToggle(this, mDrawerLayout, Resource.String.drawer_open, Resource.String.drawer_close);

            mDrawerLayout.SetDrawerListener(mDrawerToggle);

            SupportActionBar.SetHomeButtonEnabled(true);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            SupportActionBar.SetDisplayShowTitleEnabled(true);

            // Syncs the hamburger icon with the drawer's current state. OnPostCreate syncs it
            // again after state restoration.
            mDrawerToggle.SyncState();

            // OnSaveInstanceState stores "Opened" or "Closed" under "DrawerState", and the title
            // is restored from it. A fresh start, with no bundle, gets the closed title.
            if (bundle != null)
            {
                if (bundle.GetString("DrawerState") == "Opened")
                {
                    SupportActionBar.SetTitle(Resource.String.drawer_open);
                }
                else
                {
                    SupportActionBar.SetTitle(Resource.String.drawer_close);
                }
            }
            else
            {
                SupportActionBar.SetTitle(Resource.String.drawer_close);
            }
            // The Handler is created on the UI thread, so messages that the pipeline's data
            // callback posts to it run handleMessage on the UI thread.
            mHandler = new Handler(handleMessage);
            // Lets the window draw its own system bar backgrounds so that the transparent status
            // bar colour set next takes effect.
            this.Window.AddFlags((WindowManagerFlags)WindowManagerFlags.DrawsSystemBarBackgrounds);
            this.Window.SetStatusBarColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.colorTransparent)));


        }
        /// <summary>
        /// Language name read from the saved settings by ReadSetting. It stays null until
        /// ReadSetting finds a settings file.
        /// </summary>
        string lang = null;
        /// <summary>
        /// Maps the stored language name to a locale and applies it to the base context's
        /// resources. With lang null nothing changes, and any name not listed falls back to
        /// English.
        /// </summary>
        private void SetLanguage()
        {
            if (lang != null)
            {
                if (lang.Equals("German"))
                {
                    // Each branch builds a fresh Configuration that carries only the locale, then
                    // pushes it into the base resources together with the current display metrics.
                    Java.Util.Locale locale = new Java.Util.Locale("de");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    this.BaseContext.Resources.UpdateConfiguration(config, this.BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Dutch"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale("nl");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    this.BaseContext.Resources.UpdateConfiguration(config, this.BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("French"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale("fr");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    this.BaseContext.Resources.UpdateConfiguration(config, this.BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Spanish"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale("es");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    this.BaseContext.Resources.UpdateConfiguration(config, this.BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Japanese"))
                {
                    // Japanese, Chinese and the English fallback build their locale from the
                    // predefined locale's language tag instead of a literal code.
                    Java.Util.Locale locale = new Java.Util.Locale(Java.Util.Locale.Japanese.ToLanguageTag());
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    this.BaseContext.Resources.UpdateConfiguration(config, this.BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Chinese"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale(Java.Util.Locale.Chinese.ToLanguageTag());
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    this.BaseContext.Resources.UpdateConfiguration(config, this.BaseContext.Resources.DisplayMetrics);
                }
                else
                {
                    Java.Util.Locale locale = new Java.Util.Locale(Java.Util.Locale.English.ToLanguageTag());
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    this.BaseContext.Resources.UpdateConfiguration(config, this.BaseContext.Resources.DisplayMetrics);
                }
            }
        }
        /// <summary>
        /// Opens the archive screen in the major container. It is added, not replaced, so the
        /// screen below it stays in place and Back pops back to it.
        /// </summary>
        private void _CustomziedBtn_Click(object sender, EventArgs e)
        {

            SummaryArchiveFragment mFragmentInstance = new SummaryArchiveFragment();
            Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.majorFragmentContainer, mFragmentInstance, FragmentTag.ConfigTag.TriggerConfigTag)
                .AddToBackStack(FragmentTag.ConfigTag.TriggerConfigTag);
            transaction.Commit();

        }
        /// <summary>
        /// Returns the fragment currently in the major container, or null if none is there.
        /// GenerateTransforms relies on this result to pick a transform layout.
        /// </summary>
        private Android.Support.V4.App.Fragment GetCurrentFragment()
        {
            Android.Support.V4.App.Fragment currentFragment = this.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer);
            return currentFragment;
        }
        /// <summary>
        /// Adds the cyclic configuration screen to the major container and puts it on the back
        /// stack under its own tag.
        /// </summary>
        private void _ConfigBtn_Click(object sender, EventArgs e)
        {

            CyclicConfigFragment mFragmentInstance = new CyclicConfigFragment();
            Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.majorFragmentContainer, mFragmentInstance, FragmentTag.ConfigTag.CyclicConfigTag)
                .AddToBackStack(FragmentTag.ConfigTag.CyclicConfigTag);
            transaction.Commit();
        }
        /// <summary>
        /// Opens the cyclic configuration screen and makes it the current major fragment, so its
        /// switch and show events can later hand control to other tagged fragments.
        /// </summary>
        private void _CyclicBtn_Click(object sender, EventArgs e)
        {
            SubCyclicConfigFragment mFragmentInstance = new SubCyclicConfigFragment();

            // Removing the handler before adding it keeps a single subscription, even if this code
            // runs against an instance that was already subscribed.
            mFragmentInstance.SwitchFragment -= OnSwitchFragment;
            mFragmentInstance.SwitchFragment += OnSwitchFragment;

            mFragmentInstance.ShowFragment -= OnShowFragment;
            mFragmentInstance.ShowFragment += OnShowFragment;
            // Assigned before the commit, so code that reads mCurrentMajorFragment sees the new
            // screen even before the transaction has been executed.
            mCurrentMajorFragment = mFragmentInstance;

            Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();

            transaction.Add(Resource.Id.majorFragmentContainer, mFragmentInstance, FragmentTag.ConfigTag.SubCyclicConfigTag)
                .AddToBackStack(FragmentTag.ConfigTag.SubCyclicConfigTag);


            transaction.Commit();
        }

        /// <summary>
        /// Opens the live RMS screen. GenerateTransforms later recognises this fragment type and
        /// builds the EMG transform layout for it.
        /// </summary>
        private void _EMGSummaryBtn_Click(object sender, EventArgs e)
        {

            RmsRealTimeDataFragment mFragmentInstance = new RmsRealTimeDataFragment();

            mFragmentInstance.SwitchFragment -= OnSwitchFragment;
            mFragmentInstance.SwitchFragment += OnSwitchFragment;

            mFragmentInstance.ShowFragment -= OnShowFragment;
            mFragmentInstance.ShowFragment += OnShowFragment;
            mCurrentMajorFragment = mFragmentInstance;

            Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();

            // The RMS screen is tagged RmsRealTimeTag. StopRecord, RenameDialog and
            // CreateNewShpfFile compare against that tag to choose the folder and summary for RMS
            // recordings.
            transaction.Add(Resource.Id.majorFragmentContainer, mFragmentInstance, FragmentTag.PlotTag.RmsRealTimeTag)
                .AddToBackStack(FragmentTag.PlotTag.RmsRealTimeTag);
            transaction.Commit();

        }
        /// <summary>
        /// Wraps the task exception in an outer exception whose message names the hook, so the log
        /// shows which handler caught it.
        /// </summary>
        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            var ex = new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception);
            ExceptionFileWriter.ToLogUnhandledException(ex);
        }

        /// <summary>
        /// ExceptionObject is cast with as, so a thrown object that is not an Exception ends up as
        /// a null inner exception in the logged wrapper.
        /// </summary>
        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            var ex = new Exception("CurrentDomainOnUnhandledException", unhandledExceptionEventArgs.ExceptionObject as Exception);
            ExceptionFileWriter.ToLogUnhandledException(ex);
        }

        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
        }

        public override void OnAttachFragment(Android.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
        }

        /// <summary>
        /// Back pops the support back stack when IsGoHomePageAllowed is true. base.OnBackPressed is
        /// not called, so Back does not finish the activity from here.
        /// </summary>
        public override void OnBackPressed()
        {
            if (IsGoHomePageAllowed)
            {
                SupportFragmentManager.PopBackStack();

            }
            Android.Support.V4.App.Fragment currentFragment = this.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer);

            return;
        }
        protected override void OnStart()
        {
            base.OnStart();
            Console.WriteLine("OnStart*************************");
        }
        /// <summary>
        /// Ensures OnResume starts the sensor scan once per activity instance, not on every resume.
        /// </summary>
        private bool mIsAppFirstLaunch = true;

        /// <summary>
        /// Busy indicator built in OnCreate and shown inside the scan dialog. Both the
        /// scan-complete handler and the timeout set IsBusy back to false.
        /// </summary>
        SfBusyIndicator mProgressDialog;

        /// <summary>
        /// On the first resume, it checks the Bluetooth adapter and, if Bluetooth is enabled, shows
        /// a busy dialog and starts a scan. If there is no adapter or it is disabled, only a toast
        /// is shown and no scan begins.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Console.WriteLine("OnResume*************************");
            // The flag is cleared after every outcome, so a device with Bluetooth off is not asked
            // again when the activity resumes.
            if (mIsAppFirstLaunch)
            {
                BluetoothAdapter m_BluetoothAdapter = BluetoothAdapter.DefaultAdapter;

                if (m_BluetoothAdapter == null)
                {
                    Toast.MakeText(this, "Bluetooth not supported", ToastLength.Long).Show();
                }
                else if (!m_BluetoothAdapter.IsEnabled)
                {
                    Toast.MakeText(this, "Enable Bluetooth Please", ToastLength.Long).Show();
                }
                else
                {
                    dialog = new Android.App.Dialog(this);
                    // Feature value 1 is Window.FEATURE_NO_TITLE in the Android window API. It
                    // must be requested before SetContentView for the dialog to appear without a
                    // title bar.
                    dialog.RequestWindowFeature(1);
                    dialog.SetContentView(mProgressDialog);
                    // Fixed window size of 600 by 600 pixels, independent of screen density.
                    dialog.Window.SetLayout(600, 600);
                    mProgressDialog.IsBusy = true;
                    // A cancelable dialog can be dismissed by the user before the scan ends, and
                    // the later Dismiss calls still run against it.
                    dialog.SetCancelable(true);
                    dialog.Show();

                    Toast.MakeText(this, Resource.String.dialog_scanning, ToastLength.Long).Show();
                    // Not awaited. It only raises OnStartScanning, so the scan itself is carried
                    // out by the event's subscribers.
                    InitScanAndSelectSensor();
                    // Closes the dialog after the pipeline's scan timeout, in case no
                    // scan-complete event arrives first.
                    TimerDelayRemoveDialog(mPipeline.TrignoBtManager.ScanTimeout);
                }

                mIsAppFirstLaunch = false;
            }
        }

        /// <summary>
        /// Writes the current settings, including one SensorSetting per known sensor, to
        /// Setting.json in the app's private files directory. It throws if AppSetting was never
        /// loaded or created.
        /// </summary>
        public void SaveSetting()
        {
            string filesdir = ApplicationContext.FilesDir.AbsolutePath;
            string savepath = Path.Combine(filesdir, "Setting.json");
            AppSettingWritter mAppSettingWritter = new AppSettingWritter(savepath);
            if (Singleton.Instance.AppSetting == null)
            {
                throw new Exception("Invalid app setting");
            }
            // Upserts by SensorID. Existing entries are replaced with a fresh snapshot of the
            // sensor, and new sensors are added, so sensors missing from SensorList keep their old
            // saved entry.
            foreach (var item in Singleton.Instance.SensorList)
            {
                if (Singleton.Instance.AppSetting._SensorItemDictionary.ContainsKey(item.SensorID))
                {
                    Singleton.Instance.AppSetting._SensorItemDictionary[item.SensorID] = new SensorSetting(item);
                }
                else
                {
                    Singleton.Instance.AppSetting._SensorItemDictionary.Add(item.SensorID, new SensorSetting(item));
                }
            }
            // The timestamp is written into the saved file. ReadSetting reads it back as
            // LastUpdateTime.
            Singleton.Instance.AppSetting.LastUpdateTime = DateTime.Now;
            mAppSettingWritter.SaveSetting(Singleton.Instance.AppSetting);
            mAppSettingWritter.Close();
        }

        /// <summary>
        /// Waits the given number of milliseconds, then clears the busy state and dismisses the
        /// scan dialog. The wait uses an awaited Task.Delay on the UI thread, so the UI is not
        /// blocked while it waits.
        /// </summary>
        private void TimerDelayRemoveDialog(int time)
        {

            new System.Threading.Thread(() =>
            {
                // The dialog and indicator must be touched on the UI thread, which is why the
                // delayed work is posted there rather than run on the new thread.
                RunOnUiThread(async () =>
                {

                    await System.Threading.Tasks.Task.Delay(time);
                    mProgressDialog.IsBusy = false;
                    dialog.Dismiss();
                });
            }).Start();
        }


        protected override void OnPause()
        {
            base.OnPause();
            Console.WriteLine("OnPause*************************");
        }
        /// <summary>
        /// Settings are saved every time the activity stops, so sensor changes survive the app
        /// being killed in the background.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            Console.WriteLine("OnStop*************************");
            SaveSetting();
        }
        public override void OnSaveInstanceState(Bundle outState, PersistableBundle outPersistentState)
        {
            base.OnSaveInstanceState(outState, outPersistentState);
            Console.WriteLine("OnSaveInstance*************************");
        }
        /// <summary>
        /// Scan finished: it closes the busy dialog and re-raises the completion through the
        /// activity's own OnSensorScanComplete, with fresh event arguments.
        /// </summary>
        private void MFragment1_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            mProgressDialog.IsBusy = false;
            dialog.Dismiss();
            OnSensorScanComplete(new OnSensorScanCompleteEventArgs());
        }
        /// <summary>
        /// A major fragment announces itself as the visible one. Later data and recordings go to
        /// the fragment named in the event.
        /// </summary>
        private void OnShowFragment(object sender, OnShowFragmentEventArgs e)
        {

            mCurrentMajorFragment = e.ShowMajorFragment;
            Console.WriteLine("current major fragment: {0}", mCurrentMajorFragment.MajorFragmentTag);

        }
        /// <summary>
        /// Hides the source fragment and shows the destination, both looked up by tag, inside a
        /// single back-stack entry, so Back reverses the switch. The destination must implement
        /// IMajorFragment or the cast throws.
        /// </summary>
        private void OnSwitchFragment(object sender, OnSwitchFragmentEventArgs e)
        {

            Console.WriteLine("From {0} to {1}", e.SourceFragmentTag, e.DestinationFragmentTag);
            Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
            Android.Support.V4.App.Fragment sourceFragment = this.SupportFragmentManager.FindFragmentByTag(e.SourceFragmentTag);
            Android.Support.V4.App.Fragment destinationFragment = this.SupportFragmentManager.FindFragmentByTag(e.DestinationFragmentTag);

            // The current fragment is updated before the commit, so data arriving in between
            // already goes to the destination fragment.
            mCurrentMajorFragment = (IMajorFragment)destinationFragment;

            transaction.Hide(sourceFragment);
            transaction.Show(destinationFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Works like OnSwitchFragment, but takes the source from the current major fragment's tag.
        /// mCurrentMajorFragment must therefore be set before this is called.
        /// </summary>
        private void GotoFragment(string tag)
        {
            Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
            Android.Support.V4.App.Fragment sourceFragment = this.SupportFragmentManager.FindFragmentByTag(mCurrentMajorFragment.MajorFragmentTag);
            Android.Support.V4.App.Fragment destinationFragment = this.SupportFragmentManager.FindFragmentByTag(tag);
            mCurrentMajorFragment = (IMajorFragment)destinationFragment;

            transaction.Hide(sourceFragment);
            transaction.Show(destinationFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        /// <summary>
        /// Runs on the UI thread for every packet posted by the data-ready handler. An open dialog
        /// fragment takes the data in preference to the major fragment, and the major fragment only
        /// receives data while a task is running.
        /// </summary>
        public void handleMessage(Android.OS.Message msg)
        {
            // The posted object is a JavaObjectWrapper around the managed TransformData array, so
            // it can travel inside an Android Message.
            TransformData[] mCurrentTranformData = ((JavaObjectWrapper<TransformData[]>)msg.Obj).Value;
            if (mCurrentDialogFrag != null)
            {
                mCurrentDialogFrag.InvalidateFragment(mCurrentTranformData);
                return;
            }
            if (IsTaskRunning)
            {
                mCurrentMajorFragment.InvalidateFragment(mCurrentTranformData);
            }
        }
        /// <summary>
        /// These values are snapshotted from the global plot database when the activity is
        /// constructed. ResetPlotXaxis copies the current values again.
        /// </summary>
        public float X_Min = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Min;
        public float X_Max = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Max;
        public float X_Range = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Range;
        public float X_Current = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Current;
        /// <summary>
        /// Copies the x-axis minimum, maximum, range and current position from the global plot
        /// database back into this activity's public fields.
        /// </summary>
        public void ResetPlotXaxis()
        {
            X_Min = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }
        /// <summary>
        /// Writes the .shpf header and one parameter block per output channel, in channel-index
        /// order. It must run after GenerateTransforms has filled mOuputChannelDict and after
        /// CreateNewShpfFile has opened mShpfFile.
        /// </summary>
        public void InitShpfFile()
        {
            int TotalSamples = 0;
            List<ShpfChannelParameter> ChannelParameterList = new List<ShpfChannelParameter>();
            // The fastest channel sets the reference rate. For example, with channels at 2000 Hz
            // and 148 Hz, overrallmax is 2000 and the slower channel's ratio is 148/2000 = 0.074.
            // An empty dictionary makes Max throw.
            double overrallmax = mOuputChannelDict.Values.Max(y => y.Frequency);
            for (int i = 0; i < mOuputChannelDict.Count; i++)
            {
                // Looks up the channel whose ChannelIndex equals i. This relies on the generators
                // assigning indices 0 to n-1 with no gaps through their shared count variable.
                var channel = mOuputChannelDict.Values.Where(x => x.ChannelIndex == i).FirstOrDefault();

                // The channel's display name is "<parent>: <channel>", and its description joins
                // the trigger type's description with the transform type's description.
                var param = new ShpfChannelParameter(i,
                     channel.Gain, 0, 1, 0, 1000, i, channel.MinValue, channel.MaxValue,
                     channel.Frequency,
                     overrallmax,
                     channel.Frequency / overrallmax,
                     i,
                     channel.RefIndex,
                     true,
                     true,
                     -1,
                     0,
                     channel.SamplesPerFrame,
                     channel.ParentName + ": " + channel.ChannelName,
                     channel.Unit,
                     channel.TriggerType.GetDescription() + channel.TransformChannelType.GetDescription(),
                     Shpf.Global.HpfChannelType.UserDefind,
                     Shpf.Global.ChannelDataType.Float,
                     "Start Trigger",
                     "Stop Trigger",
                     DateTime.Now.ToString());
                ChannelParameterList.Add(param);
                // The header's total sample count is the sum of every channel's samples per frame.
                // For example, two channels of 26 and 2 samples give 28.
                TotalSamples += channel.SamplesPerFrame;
            }
            // Kept so that the data-ready handler can read each channel's ChannelWidth when it
            // slices frames.
            mShpfChannelList = ChannelParameterList;
            mShpfHeader = new ShpfHeader(
                Shpf.Global.ShpfProcessorType.DS,
                Shpf.Global.ShpfDataSource.Playback,
                ChannelParameterList.Count,
                TotalSamples);
            // Fails loudly here, before anything is written, if CreateNewShpfFile has not opened a
            // file.
            if (mShpfFile == null)
            {
                throw new System.NullReferenceException("Shpf File is Null");
            }
            mShpfFile.WriteHeader(mShpfHeader);
            mShpfFile.WriteParameterList(mShpfChannelList);
        }
        /// <summary>
        /// Serialises the summary template's trigger manager to JSON. FileMode.Create overwrites
        /// any existing config file at that path.
        /// </summary>
        public void WriteConfigFile(string filepath)
        {
            var fs = new FileStream(filepath, FileMode.Create, FileAccess.ReadWrite);
            var writter = new StreamWriter(fs);
            string output = Newtonsoft.Json.JsonConvert.SerializeObject(Singleton.Instance._SummaryTemplate._TriggerManager);
            writter.Write(output);
            writter.Flush();
            writter.Close();
            fs.Close();
        }
        /// <summary>
        /// Builds one display title per output channel of a sensor, in the same order as the
        /// channel list. It returns null when the component is unavailable and throws when the
        /// number of titles built does not equal count.
        /// </summary>
        public string[] GetChannelName(DelsysAPI.Configurations.Component.BTCompConfig someconfig, string name, int sensorIndex, int count)
        {
            string[] Title = new string[count];
            int index = 0;
            if (someconfig.IsComponentAvailable())
            {

                for (int j = 0; j < someconfig.NumChannels; j++)
                {
                    if (someconfig.IsChannelAvailable(j))
                    {
                        int channelOperationType = someconfig.GetChanOperationType(j);
                        string optype;
                        // Maps the channel's operation-type code to a label. Codes 0 to 3 have
                        // names, and every other code becomes "RAW".
                        switch (channelOperationType)
                        {
                            case 0:
                                optype = "EMG";
                                break;
                            case 1:
                                optype = "ArithmeticMean";
                                break;
                            case 2:
                                optype = "EMG RMS";
                                break;
                            case 3:
                                optype = "FFT";
                                break;
                            default:
                                optype = "RAW";
                                break;
                        }
                        // When the sensor name contains any of these digit pairs, the titles carry
                        // the channel number as well. Otherwise every title of that sensor shares
                        // the bare sensor index.
                        if (name.IndexOf("16", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            name.IndexOf("17", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            name.IndexOf("20", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            name.IndexOf("25", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            name.IndexOf("23", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            name.IndexOf("27", StringComparison.OrdinalIgnoreCase) >= 0 ||
                            name.IndexOf("28", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // One title is added for each multiplexed slot. For example, channel
                            // j=1 with multiplex 2 on sensor 3, using the EMG label, gives "EMG
                            // 3-2" twice.
                            for (int k = 0; k < someconfig.GetChanMultiplex(j); k++)
                            {
                                int tempnumber = j + 1;
                                Title[index] = optype + " " + sensorIndex + "-" + tempnumber;
                                index++;
                            }
                        }
                        else
                        {
                            for (int k = 0; k < someconfig.GetChanMultiplex(j); k++)
                            {
                                Title[index] = optype + " " + sensorIndex;
                                index++;
                            }
                        }
                    }
                }
                // The inertial groups follow the analog channels in a fixed order (Acc, Gyro, Mag,
                // then orientation), with X, Y and Z titles for each. This order must match the
                // order of the component's channels.
                if (someconfig.IsAccEnabled)
                {
                    Title[index] = "Acc " + sensorIndex + ".X";
                    index++;
                    Title[index] = "Acc " + sensorIndex + ".Y";
                    index++;
                    Title[index] = "Acc " + sensorIndex + ".Z";
                    index++;
                }
                if (someconfig.IsGyroEnabled)
                {
                    Title[index] = "Gyro " + sensorIndex + ".X";
                    index++;
                    Title[index] = "Gyro " + sensorIndex + ".Y";
                    index++;
                    Title[index] = "Gyro " + sensorIndex + ".Z";
                    index++;
                }
                if (someconfig.IsMagEnabled)
                {
                    Title[index] = "Mag " + sensorIndex + ".X";
                    index++;
                    Title[index] = "Mag " + sensorIndex + ".Y";
                    index++;
                    Title[index] = "Mag " + sensorIndex + ".Z";
                    index++;
                }
                // Orientation contributes five titles: W, X, Y, Z and Accuracy.
                // GenerateEMGTransforms relies on these being the last five channels of the
                // sensor.
                if (someconfig.IsOrientationEnabled)
                {
                    Title[index] = "Quat " + sensorIndex + ".W";
                    index++;
                    Title[index] = "Quat " + sensorIndex + ".X";
                    index++;
                    Title[index] = "Quat " + sensorIndex + ".Y";
                    index++;
                    Title[index] = "Quat " + sensorIndex + ".Z";
                    index++;
                    Title[index] = "Quat " + sensorIndex + ".Accuracy";
                    index++;
                }
                // Guards the caller's index arithmetic. For example, count 4 with one analog
                // channel and Acc enabled gives 1 + 3 = 4 titles and passes, but count 5 would
                // throw.
                if (index != count)
                {
                    throw new Exception("Channel Not Match");
                }
                return Title;
            }
            return null;
        }
        /// <summary>
        /// Clears and rebuilds the pipeline's transforms and the per-channel dictionaries, then
        /// returns the output mapping for the next run. An open dialog fragment or an RMS major
        /// screen gets the EMG layout, and any other screen gets the customised trigger layout.
        /// </summary>
        public override DelsysAPI.Configurations.OutputConfig GenerateTransforms()
        {
            // All three dictionaries are replaced rather than cleared, so a generator that throws
            // midway leaves partial, new dictionaries instead of stale entries from the previous
            // run.
            mDataLineIndexDictionary = new Dictionary<Guid, int>();
            mDataDropIndexDictionary = new Dictionary<Guid, int>();
            mOuputChannelDict = new Dictionary<Guid, TrignoChannel>();
            if (mPipeline.TransformManager.TransformList.Count > 0)
            {
                mPipeline.TransformManager.TransformList.Clear();
            }
            if (mCurrentDialogFrag != null)
            {
                return GenerateEMGTransforms();
            }
            // The current major fragment is re-read from the container. If no fragment is there,
            // or it is not an IMajorFragment, the GetType call on the next line throws.
            mCurrentMajorFragment = GetCurrentFragment() as IMajorFragment;
            if (typeof(RmsRealTimeDataFragment).IsAssignableFrom((mCurrentMajorFragment.GetType())))
            {
                return GenerateEMGTransforms();
            }
            else
            {
                return GenerateCustomizedTriggerTransforms();
            }

        }

        /// <summary>
        /// For every selected, available sensor, it adds a raw pass-through of all physical
        /// channels, plus one or three output channels for each configured trigger on that sensor.
        /// Output slots are numbered consecutively across sensors.
        /// </summary>
        private DelsysAPI.Configurations.OutputConfig GenerateCustomizedTriggerTransforms()
        {
            int numOutputChannels = 0;
            List<TrignoTriggerInfo> _TriggerInfoList = Singleton.Instance._SummaryTemplate._TriggerInfoList;

            var triggers = 0;
            for (int h = 0; h < mPipeline.TrignoBtManager.Components.Count; h++)
            {
                if (mPipeline.TrignoBtManager.Components[h].State == DelsysAPI.Utils.SelectionState.Selected)
                {
                    var component = mPipeline.TrignoBtManager.Components[h];

                    DelsysAPI.Configurations.Component.BTCompConfig someconfig = (component as DelsysAPI.Components.TrignoBT.SensorTrignoBt).SensorConfiguration;
                    if (someconfig.IsComponentAvailable())
                    {
                        numOutputChannels += mPipeline.TrignoBtManager.Components[h].BtChannels.Count;
                        // Inclination-type triggers produce three outputs (X, Y, Z) and every
                        // other trigger produces one. For example, a 4-channel sensor with one
                        // over-threshold trigger and one inclination trigger needs 4 + 1 + 3 = 8
                        // slots.
                        triggers += _TriggerInfoList.Where(x => x.TriggerSensorID.Equals(component.Id)).Sum(x =>
                            x.TriggerType == TrignoTriggerType.Inclination || x.TriggerType == TrignoTriggerType.InclinationOverTheShold ? 3 : 1);
                    }
                }
            }
            DelsysAPI.Configurations.OutputConfig mOutputConfig = new DelsysAPI.Configurations.OutputConfig();
            // NumChannels must equal the number of MapOutputChannel calls made below. Otherwise
            // the output indices would not line up with the config.
            mOutputConfig.NumChannels = numOutputChannels + triggers;


            int count = 0;
            for (int i = 0; i < mPipeline.TrignoBtManager.Components.Count; i++)
            {
                if (mPipeline.TrignoBtManager.Components[i].State == DelsysAPI.Utils.SelectionState.Selected)
                {
                    var component = mPipeline.TrignoBtManager.Components[i];
                    // First throws if a selected component has no matching entry in the singleton
                    // sensor list.
                    var mSensorItem = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(mPipeline.TrignoBtManager.Components[i].Id));
                    var sensortype = mSensorItem.Sensor.Properties.SensorType;
                    // An empty alias falls back to the sensor's name, and the result is stored on
                    // every channel of this sensor.
                    string sensorAlias = string.IsNullOrEmpty(mSensorItem.AliasName) ? mSensorItem.SensorName : mSensorItem.AliasName;

                    DelsysAPI.Configurations.Component.BTCompConfig someconfig = (component as DelsysAPI.Components.TrignoBT.SensorTrignoBt).SensorConfiguration;
                    if (someconfig.IsComponentAvailable())
                    {
                        var channelCount = mPipeline.TrignoBtManager.Components[i].BtChannels.Count;

                        #region physical channel
                        VelleRel.TrignoTransform.TrignoPhysicalChannel[] PhysicalChannelArray = null;
                        // The sensor type string picks the helper that describes the physical
                        // channels. A type string not listed here throws, so nothing further is
                        // built for that run.
                        if (sensortype.Equals("14") || sensortype.Equals("18") || sensortype.Equals("24") || sensortype.Equals("19"))
                        {
                            PhysicalChannelArray = TransformHelper.GetAvantiPhysicalChannel(someconfig, component.Name, mSensorItem.SensorIndex, channelCount);
                        }
                        else if (sensortype.Equals("16") || sensortype.Equals("17"))
                        {
                            PhysicalChannelArray = TransformHelper.GetQuattroPhysicalChannel(someconfig, component.Name, mSensorItem.SensorIndex, channelCount, sensortype);
                        }
                        else if (sensortype.Equals("20") || sensortype.Equals("25"))
                        {
                            PhysicalChannelArray = TransformHelper.GetFSRAnalogPhysicalChannel(someconfig, component.Name, mSensorItem.SensorIndex, channelCount, sensortype);
                        }
                        else if (sensortype.Equals("27") || sensortype.Equals("28"))
                        {
                            PhysicalChannelArray = TransformHelper.GetQuattroPhysicalChannel(someconfig, component.Name, mSensorItem.SensorIndex, channelCount, sensortype);
                        }
                        else
                        {
                            throw new Exception("Not supported");
                        }
                        #endregion

                        #region Physical Transform
                        // One raw-data transform per sensor, with as many inputs and outputs as
                        // the sensor has channels, each output mirroring its input's frame timing
                        // and samples per frame.
                        TransformRawData mTransform = new TransformRawData(channelCount, channelCount);
                        mPipeline.TransformManager.AddTransform(mTransform);
                        for (int s = 0; s < channelCount; s++)
                        {
                            var inputchannel = mPipeline.TrignoBtManager.Components[i].BtChannels[s];
                            var tempChannel = new DelsysAPI.Channels.Transform.ChannelTransform(inputchannel.FrameInterval
                               , inputchannel.SamplesPerFrame, (component as DelsysAPI.Components.TrignoBT.SensorTrignoBt).BtChannels[s].Unit);

                            mPipeline.TransformManager.AddInputChannel(mTransform, inputchannel);
                            mPipeline.TransformManager.AddOutputChannel(mTransform, tempChannel);

                            // count is the running output index across all sensors. The same value
                            // is stored as the TrignoChannel's ChannelIndex, which InitShpfFile
                            // depends on.
                            Guid id = mOutputConfig.MapOutputChannel(count, tempChannel);
                            // Links a physical channel to a trigger from the summary template that
                            // reads the same channel type on the same sensor. Its source channel
                            // index is recorded, or -1 when no trigger uses the channel.
                            var sourceTrigger = Singleton.Instance._SummaryTemplate._TriggerList.FirstOrDefault(
                                t => t.InputChannelType == PhysicalChannelArray[s].ChannelType && t.InputSensorID.Equals(mSensorItem.SensorID));

                            mOuputChannelDict.Add(id, new TrignoChannel(
                                         id,
                                         PhysicalChannelArray[s].ChannelName,
                                         mSensorItem.SensorID,
                                         sensorAlias,
                                         count,
                                         inputchannel.SampleRate,
                                         inputchannel.SamplesPerFrame,
                                         (TrignoChannelTypes)inputchannel.Type,
                                         inputchannel.Unit,
                                         inputchannel.MinValue,
                                         inputchannel.MaxValue,
                                         inputchannel.Gain,
                                         default(TrignoTriggerType),
                                         PhysicalChannelArray[s].ChannelType,
                                         sourceTrigger != null ? sourceTrigger.SourceChannelIndex : -1));
                            mDataLineIndexDictionary.Add(id, 0);
                            mDataDropIndexDictionary.Add(id, 0);
                            count++;
                        }
                        #endregion

                        #region Extral Trigger Transform

                        // Extra trigger outputs follow the physical ones for the same sensor, in
                        // the order the trigger list yields them.
                        if (_TriggerInfoList.Any(x => x.TriggerSensorID.Equals(mSensorItem.SensorID)))
                        {
                            var currentSensorTrigger = _TriggerInfoList.Where(x => x.TriggerSensorID.Equals(mSensorItem.SensorID));
                            foreach (var triggerItem in currentSensorTrigger)
                            {
                                if (triggerItem.TriggerType == TrignoTriggerType.OverThreshold)
                                {
                                    // The first two arguments match the one input and one output
                                    // wired below. The threshold and minimum window come from the
                                    // trigger definition.
                                    TransformOverThreshold mTriggerTransform = new TransformOverThreshold(1, 1, triggerItem.Threshold, triggerItem.MinWindowInSec);
                                    mPipeline.TransformManager.AddTransform(mTriggerTransform);
                                    // The input is the physical channel whose type equals the
                                    // trigger's channel type. Its ChannelIndex picks the matching
                                    // Bluetooth channel, and if no physical channel has that type,
                                    // selchannels is null and the index access throws.
                                    var selchannels = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == triggerItem.TriggerChannelType);
                                    var tempChannel = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels.ChannelIndex];
                                    var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel.FrameInterval
                                       , tempChannel.SamplesPerFrame, tempChannel.Unit);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel);
                                    Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);

                                    mOuputChannelDict.Add(id, new TrignoChannel(
                                        id,
                                        "OverthresholdTrigger",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel.SampleRate,
                                        tempChannel.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        tempChannel.Unit,
                                        tempChannel.MinValue,
                                        tempChannel.MaxValue,
                                        tempChannel.Gain,
                                        triggerItem.TriggerType,
                                        selchannels.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id, 0);
                                    mDataDropIndexDictionary.Add(id, 0);
                                    count++;
                                }
                                else if (triggerItem.TriggerType == TrignoTriggerType.ImpactOverThreshold)
                                {
                                    // Same wiring as the over-threshold trigger: one input and one
                                    // output, with the trigger's threshold passed last.
                                    TransformImpactOverThreshold mTriggerTransform = new TransformImpactOverThreshold(1, 1, 5, 10, triggerItem.Threshold);
                                    mPipeline.TransformManager.AddTransform(mTriggerTransform);
                                    var selchannels = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == triggerItem.TriggerChannelType);
                                    var tempChannel = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels.ChannelIndex];
                                    var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel.FrameInterval
                                       , tempChannel.SamplesPerFrame, tempChannel.Unit);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel);
                                    Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);

                                    mOuputChannelDict.Add(id, new TrignoChannel(
                                        id,
                                        "ImpactTriggerOverthreshold",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel.SampleRate,
                                        tempChannel.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        tempChannel.Unit,
                                        tempChannel.MinValue,
                                        tempChannel.MaxValue,
                                        tempChannel.Gain,
                                        triggerItem.TriggerType,
                                        selchannels.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id, 0);
                                    mDataDropIndexDictionary.Add(id, 0);
                                    count++;
                                }
                                else if (triggerItem.TriggerType == TrignoTriggerType.ImpactFilter)
                                {
                                    // One-in, one-out impact filter. The trigger's threshold is
                                    // not passed to it.
                                    TransformImpactFilter mTriggerTransform = new TransformImpactFilter(1, 1, 5, 10);
                                    mPipeline.TransformManager.AddTransform(mTriggerTransform);
                                    var selchannels = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == triggerItem.TriggerChannelType);
                                    var tempChannel = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels.ChannelIndex];
                                    var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel.FrameInterval
                                       , tempChannel.SamplesPerFrame, tempChannel.Unit);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel);
                                    Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);

                                    mOuputChannelDict.Add(id, new TrignoChannel(
                                        id,
                                        "ImpactTrigger",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel.SampleRate,
                                        tempChannel.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        tempChannel.Unit,
                                        tempChannel.MinValue,
                                        tempChannel.MaxValue,
                                        tempChannel.Gain,
                                        triggerItem.TriggerType,
                                        selchannels.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id, 0);
                                    mDataDropIndexDictionary.Add(id, 0);
                                    count++;
                                }
                                else if (triggerItem.TriggerType == TrignoTriggerType.ButterworthFilter)
                                {
                                    // One-in, one-out low-pass filter applied to the selected
                                    // physical channel.
                                    TransformButterworthLowPassFilter mTriggerTransform = new TransformButterworthLowPassFilter(1, 1, 5);
                                    mPipeline.TransformManager.AddTransform(mTriggerTransform);
                                    var selchannels = PhysicalChannelArray.FirstOrDefault(
                                       t => t.ChannelType == triggerItem.TriggerChannelType);
                                    var tempChannel = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels.ChannelIndex];
                                    var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel.FrameInterval
                                       , tempChannel.SamplesPerFrame, tempChannel.Unit);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel);
                                    Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);

                                    mOuputChannelDict.Add(id, new TrignoChannel(
                                        id,
                                        "ButterworthTrigger",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel.SampleRate,
                                        tempChannel.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        tempChannel.Unit,
                                        tempChannel.MinValue,
                                        tempChannel.MaxValue,
                                        tempChannel.Gain,
                                        triggerItem.TriggerType,
                                        selchannels.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id, 0);
                                    mDataDropIndexDictionary.Add(id, 0);
                                    count++;
                                }
                                else if (triggerItem.TriggerType == TrignoTriggerType.Inclination)
                                {
                                    // Inclination always uses the sensor's original accelerometer
                                    // X, Y and Z channels as its three inputs. The trigger only
                                    // has to name some accelerometer channel type, not a
                                    // particular axis.
                                    TransformInclination mTriggerTransform = new TransformInclination(3, 3, 5);
                                    mPipeline.TransformManager.AddTransform(mTriggerTransform);
                                    // A trigger channel type without the accelerometer attribute
                                    // is rejected.
                                    if (!StringUtils.IsEnumContainAttribute<AccAttribute>(triggerItem.TriggerChannelType))
                                    {
                                        throw new Exception("Not Supported Trigger");
                                    }
                                    var selchannels = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == TransformChannelTypes.OriginalAccX);
                                    var tempChannel = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels.ChannelIndex];
                                    // The outputs use percentage units. The stored TrignoChannel
                                    // takes that unit from the output channel, while rate, range
                                    // and gain are copied from the accelerometer input.
                                    var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel.FrameInterval
                                       , tempChannel.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel);
                                    Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);

                                    mOuputChannelDict.Add(id, new TrignoChannel(
                                        id,
                                        "InclinationTriggerX",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel.SampleRate,
                                        tempChannel.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        outputchannel.Unit,
                                        tempChannel.MinValue,
                                        tempChannel.MaxValue,
                                        tempChannel.Gain,
                                        triggerItem.TriggerType,
                                        selchannels.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id, 0);
                                    mDataDropIndexDictionary.Add(id, 0);
                                    // Each of the three axis outputs takes its own consecutive
                                    // index. All three share the trigger's TriggerIndex, which
                                    // ties them back to the same trigger.
                                    count++;

                                    var selchannels2 = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == TransformChannelTypes.OriginalAccY);
                                    var tempChannel2 = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels2.ChannelIndex];
                                    var outputchannel2 = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel2.FrameInterval
                                       , tempChannel2.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel2);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel2);
                                    Guid id2 = mOutputConfig.MapOutputChannel(count, outputchannel2);

                                    mOuputChannelDict.Add(id2, new TrignoChannel(
                                        id2,
                                        "InclinationTriggerY",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel2.SampleRate,
                                        tempChannel2.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        outputchannel2.Unit,
                                        tempChannel2.MinValue,
                                        tempChannel2.MaxValue,
                                        tempChannel2.Gain,
                                        triggerItem.TriggerType,
                                        selchannels2.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id2, 0);
                                    mDataDropIndexDictionary.Add(id2, 0);
                                    count++;

                                    var selchannels3 = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == TransformChannelTypes.OriginalAccZ);
                                    var tempChannel3 = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels3.ChannelIndex];
                                    var outputchannel3 = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel3.FrameInterval
                                       , tempChannel3.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel3);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel3);
                                    Guid id3 = mOutputConfig.MapOutputChannel(count, outputchannel3);

                                    mOuputChannelDict.Add(id3, new TrignoChannel(
                                        id3,
                                        "InclinationTriggerZ",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel3.SampleRate,
                                        tempChannel3.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        outputchannel3.Unit,
                                        tempChannel3.MinValue,
                                        tempChannel3.MaxValue,
                                        tempChannel3.Gain,
                                        triggerItem.TriggerType,
                                        selchannels3.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id3, 0);
                                    mDataDropIndexDictionary.Add(id3, 0);
                                    count++;
                                }
                                else if (triggerItem.TriggerType == TrignoTriggerType.InclinationOverTheShold)
                                {
                                    // Three inputs and three outputs, like inclination, with the
                                    // trigger's threshold added as the last argument.
                                    TransformInclinationOverThreshold mTriggerTransform = new TransformInclinationOverThreshold(3, 3, 5, triggerItem.Threshold);
                                    mPipeline.TransformManager.AddTransform(mTriggerTransform);
                                    if (!StringUtils.IsEnumContainAttribute<AccAttribute>(triggerItem.TriggerChannelType))
                                    {
                                        throw new Exception("Not Supported Trigger");
                                    }
                                    var selchannels = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == TransformChannelTypes.OriginalAccX);
                                    var tempChannel = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels.ChannelIndex];
                                    var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel.FrameInterval
                                       , tempChannel.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel);
                                    Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);

                                    mOuputChannelDict.Add(id, new TrignoChannel(
                                        id,
                                        "InclinationOverthresholdTriggerX",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel.SampleRate,
                                        tempChannel.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        outputchannel.Unit,
                                        tempChannel.MinValue,
                                        tempChannel.MaxValue,
                                        tempChannel.Gain,
                                        triggerItem.TriggerType,
                                        selchannels.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id, 0);
                                    mDataDropIndexDictionary.Add(id, 0);
                                    count++;

                                    var selchannels2 = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == TransformChannelTypes.OriginalAccY);
                                    var tempChannel2 = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels2.ChannelIndex];
                                    var outputchannel2 = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel2.FrameInterval
                                       , tempChannel2.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel2);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel2);
                                    Guid id2 = mOutputConfig.MapOutputChannel(count, outputchannel2);

                                    mOuputChannelDict.Add(id2, new TrignoChannel(
                                        id2,
                                        "InclinationOverthresholdTriggerY",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel2.SampleRate,
                                        tempChannel2.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        outputchannel2.Unit,
                                        tempChannel2.MinValue,
                                        tempChannel2.MaxValue,
                                        tempChannel2.Gain,
                                        triggerItem.TriggerType,
                                        selchannels2.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id2, 0);
                                    mDataDropIndexDictionary.Add(id2, 0);
                                    count++;

                                    var selchannels3 = PhysicalChannelArray.FirstOrDefault(
                                        t => t.ChannelType == TransformChannelTypes.OriginalAccZ);
                                    var tempChannel3 = mPipeline.TrignoBtManager.Components[i].BtChannels[selchannels3.ChannelIndex];
                                    var outputchannel3 = new DelsysAPI.Channels.Transform.ChannelTransform(tempChannel3.FrameInterval
                                       , tempChannel3.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);

                                    mPipeline.TransformManager.AddInputChannel(mTriggerTransform, tempChannel3);
                                    mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, outputchannel3);
                                    Guid id3 = mOutputConfig.MapOutputChannel(count, outputchannel3);

                                    mOuputChannelDict.Add(id3, new TrignoChannel(
                                        id3,
                                        "InclinationOverthresholdTriggerZ",
                                        mSensorItem.SensorID,
                                        sensorAlias,
                                        count,
                                        tempChannel3.SampleRate,
                                        tempChannel3.SamplesPerFrame,
                                        TrignoChannelTypes.Trigger,
                                        outputchannel3.Unit,
                                        tempChannel3.MinValue,
                                        tempChannel3.MaxValue,
                                        tempChannel3.Gain,
                                        triggerItem.TriggerType,
                                        selchannels3.ChannelType,
                                        triggerItem.TriggerIndex));
                                    mDataLineIndexDictionary.Add(id3, 0);
                                    mDataDropIndexDictionary.Add(id3, 0);
                                    count++;
                                }
                                else
                                {
                                    // Any other trigger type stops the rebuild with an exception.
                                    throw new Exception("Not Supported Transform");
                                }
                            }

                        }
                        #endregion
                    }
                }
            }

            return mOutputConfig;
        }
        /// <summary>
        /// For every selected, available sensor, it passes channels through unchanged. When
        /// orientation is on and pitch/roll/yaw display is enabled, the last five orientation
        /// channels are replaced by three pitch, roll and yaw outputs.
        /// </summary>
        private DelsysAPI.Configurations.OutputConfig GenerateEMGTransforms()
        {
            int numOutputChannels = 0;
            int orientationChannels = 0;
            for (int h = 0; h < mPipeline.TrignoBtManager.Components.Count; h++)
            {
                if (mPipeline.TrignoBtManager.Components[h].State == DelsysAPI.Utils.SelectionState.Selected)
                {
                    var component = mPipeline.TrignoBtManager.Components[h];

                    DelsysAPI.Configurations.Component.BTCompConfig someconfig = component.SensorConfiguration;
                    if (someconfig.IsComponentAvailable())
                    {
                        numOutputChannels += mPipeline.TrignoBtManager.Components[h].BtChannels.Count;
                        // An oriented sensor loses its five quaternion slots and gains three angle
                        // slots. For example, a 9-channel sensor contributes 9 - 5 + 3 = 7 output
                        // channels.
                        if (someconfig.IsOrientationEnabled && Singleton.Instance.AppSetting.IsPitchRollYawDisplay)
                        {
                            numOutputChannels -= 5;
                            orientationChannels += 3;
                        }
                    }
                }
            }
            DelsysAPI.Configurations.OutputConfig mOutputConfig = new DelsysAPI.Configurations.OutputConfig();
            mOutputConfig.NumChannels = numOutputChannels + orientationChannels;

            int count = 0;
            for (int i = 0; i < mPipeline.TrignoBtManager.Components.Count; i++)
            {
                if (mPipeline.TrignoBtManager.Components[i].State == DelsysAPI.Utils.SelectionState.Selected)
                {
                    var mSensorItem = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(mPipeline.TrignoBtManager.Components[i].Id));
                    string sensorAlias = string.IsNullOrEmpty(mSensorItem.AliasName) ? mSensorItem.SensorName : mSensorItem.AliasName;

                    DelsysAPI.Configurations.Component.BTCompConfig someconfig = mPipeline.TrignoBtManager.Components[i].SensorConfiguration;
                    if (someconfig.IsComponentAvailable())
                    {
                        var channelCount = mPipeline.TrignoBtManager.Components[i].BtChannels.Count;
                        // Titles are built in channel order. Under orientation, only the first
                        // channelCount - 5 titles are used.
                        string[] ChannelNameArray = GetChannelName(someconfig, mPipeline.TrignoBtManager.Components[i].Name, mSensorItem.SensorIndex, channelCount);

                        if (someconfig.IsOrientationEnabled && Singleton.Instance.AppSetting.IsPitchRollYawDisplay)
                        {
                            // Orientation needs at least the five quaternion channels at the end
                            // of the list. Fewer than five means the sensor configuration does not
                            // match the display setting.
                            if (channelCount < 5)
                            {
                                throw new Exception("Invalid Orientation setting");
                            }
                            // The channels before the quaternion block keep a raw pass-through. A
                            // sensor with exactly five channels skips this transform entirely.
                            int rawChannelCount = channelCount - 5;
                            if (rawChannelCount > 0)
                            {
                                TransformRawData mRawTransform = new TransformRawData(rawChannelCount, rawChannelCount);
                                mPipeline.TransformManager.AddTransform(mRawTransform);
                                for (int s = 0; s < rawChannelCount; s++)
                                {
                                    var inputchannel = mPipeline.TrignoBtManager.Components[i].BtChannels[s];
                                    var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(inputchannel.FrameInterval
                                       , inputchannel.SamplesPerFrame, mPipeline.TrignoBtManager.Components[i].BtChannels[s].Unit);

                                    mPipeline.TransformManager.AddInputChannel(mRawTransform, inputchannel);
                                    mPipeline.TransformManager.AddOutputChannel(mRawTransform, outputchannel);

                                    Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);
                                    mOuputChannelDict.Add(id, new TrignoChannel(
                                                 id,
                                                 ChannelNameArray[s],
                                                 mSensorItem.SensorID,
                                                 sensorAlias,
                                                 count,
                                                 inputchannel.SampleRate,
                                                 inputchannel.SamplesPerFrame,
                                                 (TrignoChannelTypes)inputchannel.Type,
                                                 inputchannel.Unit,
                                                 inputchannel.MinValue,
                                                 inputchannel.MaxValue,
                                                 inputchannel.Gain));
                                    mDataLineIndexDictionary.Add(id, 0);
                                    mDataDropIndexDictionary.Add(id, 0);
                                    count++;
                                }
                            }

                            // Four quaternion inputs become three angle outputs. The fifth
                            // orientation channel, at channelCount - 1, is not wired into any
                            // transform.
                            TransformOrientationData mOrientationTransform = new TransformOrientationData(4, 3);
                            mPipeline.TransformManager.AddTransform(mOrientationTransform);
                            // The quaternion channels sit at offsets -5 to -2 from the end. For
                            // example, with 9 channels they are indices 4, 5, 6 and 7.
                            var quatW = mPipeline.TrignoBtManager.Components[i].BtChannels[channelCount - 5];
                            var quatX = mPipeline.TrignoBtManager.Components[i].BtChannels[channelCount - 4];
                            var quatY = mPipeline.TrignoBtManager.Components[i].BtChannels[channelCount - 3];
                            var quatZ = mPipeline.TrignoBtManager.Components[i].BtChannels[channelCount - 2];
                            var pitchChannel = new DelsysAPI.Channels.Transform.ChannelTransform(quatW.FrameInterval, quatW.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);
                            var rollChannel = new DelsysAPI.Channels.Transform.ChannelTransform(quatX.FrameInterval, quatX.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);
                            var yawChannel = new DelsysAPI.Channels.Transform.ChannelTransform(quatY.FrameInterval, quatY.SamplesPerFrame, DelsysAPI.Utils.Units.Percentage);

                            mPipeline.TransformManager.AddInputChannel(mOrientationTransform, quatW);
                            mPipeline.TransformManager.AddInputChannel(mOrientationTransform, quatX);
                            mPipeline.TransformManager.AddInputChannel(mOrientationTransform, quatY);
                            mPipeline.TransformManager.AddInputChannel(mOrientationTransform, quatZ);
                            mPipeline.TransformManager.AddOutputChannel(mOrientationTransform, pitchChannel);
                            mPipeline.TransformManager.AddOutputChannel(mOrientationTransform, rollChannel);
                            mPipeline.TransformManager.AddOutputChannel(mOrientationTransform, yawChannel);

                            // Pitch, roll and yaw are stored with a -180 to 180 range and gain 1,
                            // using the W channel's sample rate and samples per frame.
                            Guid pitchId = mOutputConfig.MapOutputChannel(count, pitchChannel);
                            mOuputChannelDict.Add(pitchId, new TrignoChannel(
                                pitchId,
                                "Pitch " + mSensorItem.SensorIndex,
                                mSensorItem.SensorID,
                                sensorAlias,
                                count,
                                quatW.SampleRate,
                                quatW.SamplesPerFrame,
                                TrignoChannelTypes.PitchRollYaw,
                                DelsysAPI.Utils.Units.Percentage,
                                -180,
                                180,
                                1));
                            mDataLineIndexDictionary.Add(pitchId, 0);
                            mDataDropIndexDictionary.Add(pitchId, 0);
                            count++;

                            Guid rollId = mOutputConfig.MapOutputChannel(count, rollChannel);
                            mOuputChannelDict.Add(rollId, new TrignoChannel(
                                rollId,
                                "Roll " + mSensorItem.SensorIndex,
                                mSensorItem.SensorID,
                                sensorAlias,
                                count,
                                quatW.SampleRate,
                                quatW.SamplesPerFrame,
                                TrignoChannelTypes.PitchRollYaw,
                                DelsysAPI.Utils.Units.Percentage,
                                -180,
                                180,
                                1));
                            mDataLineIndexDictionary.Add(rollId, 0);
                            mDataDropIndexDictionary.Add(rollId, 0);
                            count++;

                            Guid yawId = mOutputConfig.MapOutputChannel(count, yawChannel);
                            mOuputChannelDict.Add(yawId, new TrignoChannel(
                                yawId,
                                "Yaw " + mSensorItem.SensorIndex,
                                mSensorItem.SensorID,
                                sensorAlias,
                                count,
                                quatW.SampleRate,
                                quatW.SamplesPerFrame,
                                TrignoChannelTypes.PitchRollYaw,
                                DelsysAPI.Utils.Units.Percentage,
                                -180,
                                180,
                                1));
                            mDataLineIndexDictionary.Add(yawId, 0);
                            mDataDropIndexDictionary.Add(yawId, 0);
                            count++;
                        }
                        else
                        {
                            // Without orientation display, every channel of the sensor passes
                            // through unchanged.
                            TransformRawData mTransform = new TransformRawData(channelCount, channelCount);
                            mPipeline.TransformManager.AddTransform(mTransform);
                            for (int s = 0; s < channelCount; s++)
                            {
                                var inputchannel = mPipeline.TrignoBtManager.Components[i].BtChannels[s];
                                var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(inputchannel.FrameInterval
                                   , inputchannel.SamplesPerFrame, mPipeline.TrignoBtManager.Components[i].BtChannels[s].Unit);

                                mPipeline.TransformManager.AddInputChannel(mTransform, inputchannel);
                                mPipeline.TransformManager.AddOutputChannel(mTransform, outputchannel);

                                Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);
                                // Every pass-through channel in this branch is tagged with the
                                // OriginalEMG transform type and trigger source index 0.
                                mOuputChannelDict.Add(id, new TrignoChannel(
                                             id,
                                             ChannelNameArray[s],
                                             mSensorItem.SensorID,
                                             sensorAlias,
                                             count,
                                             inputchannel.SampleRate,
                                             inputchannel.SamplesPerFrame,
                                             (TrignoChannelTypes)inputchannel.Type,
                                             inputchannel.Unit,
                                             inputchannel.MinValue,
                                             inputchannel.MaxValue,
                                             inputchannel.Gain,
                                             default(TrignoTriggerType),
                                             TransformChannelTypes.OriginalEMG,
                                             0));
                                mDataLineIndexDictionary.Add(id, 0);
                                mDataDropIndexDictionary.Add(id, 0);
                                count++;
                            }
                        }
                    }
                }
            }
            return mOutputConfig;
        }
        /// <summary>
        /// Pairs each physical channel with an over-threshold trigger that reads the same input, so
        /// each raw channel is immediately followed by its own trigger output.
        /// </summary>
        private DelsysAPI.Configurations.OutputConfig GenerateCyclicTransform()
        {
            int numOutputChannels = 0;
            for (int h = 0; h < mPipeline.TrignoBtManager.Components.Count; h++)
            {
                if (mPipeline.TrignoBtManager.Components[h].State == DelsysAPI.Utils.SelectionState.Selected)
                {
                    var component = mPipeline.TrignoBtManager.Components[h];

                    DelsysAPI.Configurations.Component.BTCompConfig someconfig = component.SensorConfiguration;
                    if (someconfig.IsComponentAvailable())
                    {
                        numOutputChannels += mPipeline.TrignoBtManager.Components[h].BtChannels.Count;
                    }
                }
            }
            DelsysAPI.Configurations.OutputConfig mOutputConfig = new DelsysAPI.Configurations.OutputConfig();
            // Each channel produces two outputs, the raw copy and its trigger. For example, two
            // sensors with 4 channels each need 16 slots.
            mOutputConfig.NumChannels = numOutputChannels * 2;

            int count = 0;
            for (int i = 0; i < mPipeline.TrignoBtManager.Components.Count; i++)
            {
                if (mPipeline.TrignoBtManager.Components[i].State == DelsysAPI.Utils.SelectionState.Selected)
                {
                    var mSensorItem = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(mPipeline.TrignoBtManager.Components[i].Id));
                    string sensorAlias = string.IsNullOrEmpty(mSensorItem.AliasName) ? mSensorItem.SensorName : mSensorItem.AliasName;

                    DelsysAPI.Configurations.Component.BTCompConfig someconfig = mPipeline.TrignoBtManager.Components[i].SensorConfiguration;
                    if (someconfig.IsComponentAvailable())
                    {
                        var channelCount = mPipeline.TrignoBtManager.Components[i].BtChannels.Count;
                        string[] ChannelNameArray = GetChannelName(someconfig, mPipeline.TrignoBtManager.Components[i].Name, mSensorItem.SensorIndex, channelCount);
                        TransformRawData mTransform = new TransformRawData(channelCount, channelCount);
                        mPipeline.TransformManager.AddTransform(mTransform);
                        for (int s = 0; s < channelCount; s++)
                        {
                            var inputchannel = mPipeline.TrignoBtManager.Components[i].BtChannels[s];
                            var outputchannel = new DelsysAPI.Channels.Transform.ChannelTransform(inputchannel.FrameInterval
                               , inputchannel.SamplesPerFrame, mPipeline.TrignoBtManager.Components[i].BtChannels[s].Unit);

                            mPipeline.TransformManager.AddInputChannel(mTransform, inputchannel);
                            mPipeline.TransformManager.AddOutputChannel(mTransform, outputchannel);

                            Guid id = mOutputConfig.MapOutputChannel(count, outputchannel);
                            mOuputChannelDict.Add(id, new TrignoChannel(
                                         id,
                                         ChannelNameArray[s],
                                         mSensorItem.SensorID,
                                         sensorAlias,
                                         count,
                                         inputchannel.SampleRate,
                                         inputchannel.SamplesPerFrame,
                                         (TrignoChannelTypes)inputchannel.Type,
                                         inputchannel.Unit,
                                         inputchannel.MinValue,
                                         inputchannel.MaxValue,
                                         inputchannel.Gain));
                            mDataLineIndexDictionary.Add(id, 0);
                            mDataDropIndexDictionary.Add(id, 0);
                            count++;

                            // A separate one-in, one-out trigger is created per channel, using the
                            // cyclic RMS threshold from the app settings and a fixed 2-second
                            // window argument.
                            TransformOverThreshold mTriggerTransform = new TransformOverThreshold(1, 1, Singleton.Instance.AppSetting.CyclicThresholdRMS, 2f);
                            mPipeline.TransformManager.AddTransform(mTriggerTransform);
                            var triggerInput = mPipeline.TrignoBtManager.Components[i].BtChannels[s];
                            var triggerOutput = new DelsysAPI.Channels.Transform.ChannelTransform(triggerInput.FrameInterval
                               , triggerInput.SamplesPerFrame, triggerInput.Unit);

                            mPipeline.TransformManager.AddInputChannel(mTriggerTransform, triggerInput);
                            mPipeline.TransformManager.AddOutputChannel(mTriggerTransform, triggerOutput);

                            Guid triggerId = mOutputConfig.MapOutputChannel(count, triggerOutput);
                            mOuputChannelDict.Add(triggerId, new TrignoChannel(
                                         triggerId,
                                         "Trigger",
                                         mSensorItem.SensorID,
                                         sensorAlias,
                                         count,
                                         triggerInput.SampleRate,
                                         triggerInput.SamplesPerFrame,
                                         TrignoChannelTypes.Trigger,
                                         triggerInput.Unit,
                                         triggerInput.MinValue,
                                         triggerInput.MaxValue,
                                         triggerInput.Gain));
                            mDataLineIndexDictionary.Add(triggerId, 0);
                            mDataDropIndexDictionary.Add(triggerId, 0);
                            count++;
                        }
                    }
                }
            }
            return mOutputConfig;
        }
        /// <summary>
        /// Returns the first cached transform description whose class name appears anywhere in the
        /// given name, or null if none matches. Because Contains matches substrings, the iteration
        /// order of the dictionary values decides between overlapping names.
        /// </summary>
        private VelleRel.TrignoTransform.TransformInfo TransformFromName(string name)
        {
            foreach (var mtrans in Singleton.Instance.TransformInfoDict.Values)
            {
                if (name.Contains(mtrans.ClassName))
                {
                    return mtrans;
                }
            }
            return null;
        }
        /// <summary>
        /// Called by the pipeline for every data packet. It marks lost samples, optionally writes
        /// frames to the open file, then posts the packet to the UI thread for plotting.
        /// </summary>
        private void MPipelineController_CollectionDataReady(object sender, DelsysAPI.Events.ComponentDataReadyEventArgs e)
        {
            for (int i = 0; i < e.Data.Length; i++)
            {
                bool IsLostFrame = false;
                for (int j = 0; j < e.Data[i].Data.Count; j++)
                {
                    // Lost samples are overwritten with 0 in place, so both the file and the plot
                    // see zeros instead of stale values.
                    e.Data[i].Data[j] = e.Data[i].IsLostData[j] ? 0 : e.Data[i].Data[j];
                    IsLostFrame = e.Data[i].IsLostData[j] ? true : false;
                }
                if (IsLostFrame)
                {
                    // The drop counter is keyed by the packet's channel Guid, which must have been
                    // registered by the transform generator for this run.
                    mDataDropIndexDictionary[e.Data[i].Id]++;
                }
            }
            if (IsRecordRunning)
            {
                int framecount = 2;
                // StopRecord takes the same lock before closing the file, so a frame is never
                // half-written when the stream closes.
                lock (DataTransmitLock)
                {
                    // Each packet is written as two frames. The loop re-checks IsRecordRunning, so
                    // a stop that lands between frames writes nothing more.
                    for (int t = 0; t < framecount && IsRecordRunning; t++)
                    {
                        //write t-th frame
                        List<float> WriteList = new List<float>();
                        int max = e.Data.Max(a => a.Data.Count);
                        var samplelist = e.Data.Where(a => a.Data.Count == max).ToList();
                        for (int i = 0; i < e.Data.Length; i++)
                        {
                            var templist = e.Data[i].Data;
                            // Frame t takes ChannelWidth samples from each channel starting at t *
                            // ChannelWidth. For example, with a width of 26, frame 0 takes samples
                            // 0 to 25 and frame 1 takes 26 to 51. The channel order must match
                            // mShpfChannelList.
                            WriteList.AddRange(templist.GetRange(t * mShpfChannelList[i].ChannelWidth, mShpfChannelList[i].ChannelWidth).Select(x => (float)x));
                        }
                        // One data frame holds every channel's slice, concatenated in channel
                        // order.
                        mShpfFile.WriteDataFrame(WriteList.ToArray());

                    }
                }
            }

            // The packet is wrapped so it can ride on an Android Message. mHandler then delivers
            // it to handleMessage on the UI thread.
            Message msg = Message.Obtain();
            msg.Obj = new JavaObjectWrapper<TransformData[]>(e.Data);
            mHandler.SendMessage(msg);
        }
        private void MPipelineController_CollectionStarted(object sender, DelsysAPI.Events.CollectionStartedEvent e)
        {
            Console.WriteLine("Collection Data Start");
            // The running flag is set before listeners are notified, so handleMessage starts
            // forwarding data to the major fragment.
            IsTaskRunning = true;
            OnTaskStart(new TaskStartEventArgs());
        }
        private void MPipelineController_CollectionComplete(object sender, DelsysAPI.Events.CollectionCompleteEvent e)
        {
            Console.WriteLine("Collection Data Complete");
            IsTaskRunning = false;
            // The pipeline is disarmed as soon as collection ends, so it has to be armed again
            // before the next start.
            mPipeline.DisarmPipeline();
            // A run that ends while recording closes the file through StopRecord, so the file is
            // finished even if the user never pressed stop.
            if (IsRecordRunning)
            {
                StopRecord();
                IsRecordRunning = false;
            }
            OnTaskComplete(new TaskCompleteEventArgs());
        }
        /// <summary>
        /// Offers to rename a finished recording or to discard it. On rename, it writes the trigger
        /// config for non-RMS screens and, if enabled, opens the matching summary screen.
        /// </summary>
        public void RenameDialog(Android.Content.Context context, string src)
        {
            var renameDialog = new Android.App.AlertDialog.Builder(context);
            EditText userInput = new EditText(context);
            // Strips the folder and the last five characters, which is the length of ".shpf". For
            // example, ".../Run3.shpf" becomes "Run3" as the suggested name.
            var selectedInput = src.Substring(src.LastIndexOf("/") + 1);
            selectedInput = selectedInput.Substring(0, selectedInput.Length - 5);
            userInput.Text = selectedInput;
            userInput.Focusable = true;
            userInput.FocusableInTouchMode = true;
            renameDialog.SetView(userInput);
            renameDialog.SetTitle(Resources.GetString(Resource.String.saveas));
            renameDialog.SetPositiveButton((Resource.String.rename), (sederalert, args) =>
            {
                var tempfilename = userInput.Text;
                // Leaving the field empty keeps the suggested name, and the extension is appended
                // when missing. For example, "walk" becomes "walk.shpf".
                if (string.IsNullOrEmpty(userInput.Text))
                {
                    tempfilename = selectedInput;
                }
                if (!tempfilename.EndsWith(".shpf"))
                {
                    tempfilename += ".shpf";
                }
                // The renamed file's full path is returned here. It is used both for the config
                // file name and for the summary intent.
                var result = FileUtils.RenameFileName(src, tempfilename);
                Android.Widget.Toast.MakeText(Android.App.Application.Context, this.Resources.GetString(Resource.String.renamedto) + " " +tempfilename, ToastLength.Long).Show();
                renameDialog.Dispose();

                // The config file sits beside the data file, with everything after the last dot
                // replaced by ".config".
                var configPath = result.Substring(0, result.LastIndexOf('.')) + ".config";
                // RMS recordings get no config file, because they are built without the customised
                // trigger definitions.
                if (!mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.RmsRealTimeTag))
                {
                    WriteConfigFile(configPath);
                }

                // The summary activity is chosen by the current major screen's tag. Cyclic and
                // customised-trigger recordings also receive the config path.
                if (Singleton.Instance.AppSetting.IsShowSummary)
                {
                    if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.RmsRealTimeTag))
                    {
                        Android.Content.Intent intent = new Android.Content.Intent(this, typeof(SummaryActivitys.EMGSummaryActivity));
                        intent.PutExtra("datafile", result);
                        StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                    }
                    else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.CyclicRealTimeTag))
                    {
                        Android.Content.Intent intent = new Android.Content.Intent(this, typeof(SummaryActivitys.CustomizedCyclicSummaryActivity));
                        intent.PutExtra("datafile", result);
                        intent.PutExtra("triggerfile", configPath);
                        StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                    }
                    else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.CustomizedTriggerRealTimeTag))
                    {
                        Android.Content.Intent intent = new Android.Content.Intent(this, typeof(SummaryActivitys.CustomizedCyclicSummaryActivity));
                        intent.PutExtra("datafile", result);
                        intent.PutExtra("triggerfile", configPath);
                        StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                    }

                }

            });

            // Discard deletes the recorded file and gives its run number back. For example, after
            // Run3 is discarded the next recording is named Run3 again.
            renameDialog.SetNegativeButton((Resource.String.Discard), (sederalert, args) =>
            {
                Java.IO.File file = new Java.IO.File(src);
                file.Delete();
                // The record is keyed by the folder chosen in CreateNewShpfFile, so that method
                // must have run for this recording.
                Singleton.Instance.AppSetting._FileRecordDictionary[_CurrentFolder].RunIndex--;
                Android.Widget.Toast.MakeText(Android.App.Application.Context, "Discard", ToastLength.Long).Show();
                renameDialog.Dispose();
            });
            renameDialog.Show();
            return;
        }

        /// <summary>
        /// Folder of the current recording, set by CreateNewShpfFile. Discard uses it to find the
        /// run counter.
        /// </summary>
        private string _CurrentFolder;
        /// <summary>
        /// Full path of the recording being written. StopRecord and RenameDialog both derive the
        /// config path from it.
        /// </summary>
        public string _CurrentFilePath;
        private readonly int SEND_REQUEST_CODE = 1;
        /// <summary>
        /// Request codes that OnActivityResult uses to tell the launched screens apart.
        /// </summary>
        private readonly int SUMMARY_ACTIVITY_CODE = 2;
        private readonly int FILEBROWSER_ACTIVITY_CODE = 3;
        private readonly int APPSETTING_ACTIVITY_CODE = 4;
        private readonly int IMPORT_REQUEST_CODE = 6;
        /// <summary>
        /// Guards the .shpf file between the pipeline's data callback and StopRecord.
        /// </summary>
        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// UI-thread handler created in OnCreate. The data-ready callback posts each packet to it.
        /// </summary>
        public Handler mHandler;
        /// <summary>
        /// Reads the key, which is the first line of one embedded resource, and the license, which
        /// is the whole text of another. It then creates the device source and registers its
        /// pipeline through LoadDataSource.
        /// </summary>
        public void InitTrignoBT()
        {
            System.Reflection.Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string key;
            using (Stream stream = _assembly.GetManifestResourceStream("TrignoAvantiAndroid.gtxkey.lic"))
            {
                StreamReader reader = new StreamReader(stream);
                key = reader.ReadLine();
            }
            // The list of resource names is read but not used to choose the streams, which are
            // opened by fixed names.
            string[] resources = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames();
            string license;
            using (Stream stream = _assembly.GetManifestResourceStream("TrignoAvantiAndroid.gtxlicense.lic"))
            {
                StreamReader reader = new StreamReader(stream);
                license = reader.ReadToEnd();
            }

            DelsysAPI.Android.DeviceSourcePortable myDevice = new DelsysAPI.Android.DeviceSourcePortable(key, license);

            // Device debug messages are routed through TraceWriteline, which sends them to both
            // the trace listeners and the console.
            myDevice.SetDebugOutputStream(TraceWriteline);
            // A trace file is only opened when external storage access is already granted. Either
            // permission is enough to pass this check.
            if (PackageManager.CheckPermission(Android.Manifest.Permission.ReadExternalStorage, PackageName) == Android.Content.PM.Permission.Granted
                || PackageManager.CheckPermission(Android.Manifest.Permission.WriteExternalStorage, PackageName) == Android.Content.PM.Permission.Granted)
            {
                InitTrace();
            }
            // Requests the Trigno data source from the device object and hands it to
            // LoadDataSource, which registers its pipeline and attaches the collection event
            // handlers.
            DelsysAPI.DelsysDevices.IDelsysDevice mTrignoBTDevice = myDevice.GetDataSource(DelsysAPI.DelsysDevices.SourceType.Trigno);
            LoadDataSource(mTrignoBTDevice);

        }

        /// <summary>
        /// Only raises OnStartScanning. Despite the Task return type, it completes without awaiting
        /// anything.
        /// </summary>
        public async Task InitScanAndSelectSensor()
        {
            OnStartScanning(new EventArgs());
        }
        /// <summary>
        /// Adds the device's pipeline to the global controller and takes the pipeline at index 0.
        /// This assumes it is the first pipeline registered.
        /// </summary>
        public void LoadDataSource(DelsysAPI.DelsysDevices.IDelsysDevice ds)
        {
            DelsysAPI.Pipelines.PipelineController.Instance.AddPipeline(ds);
            mPipeline = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0];
            mComponentManager = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager;
            mTransformManager = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TransformManager;

            // These three handlers drive the run lifecycle: start sets the running flag, data
            // ready records and plots, and complete disarms the pipeline and finishes any
            // recording.
            mPipeline.CollectionComplete += MPipelineController_CollectionComplete;
            mPipeline.CollectionStarted += MPipelineController_CollectionStarted;
            mPipeline.CollectionDataReady += MPipelineController_CollectionDataReady;
        }
        /// <summary>
        /// Replaces every trace listener with one that writes to summarylogfile.txt in the public
        /// Downloads folder. FileMode.Create empties the previous log on every launch.
        /// </summary>
        public void InitTrace()
        {
            System.Diagnostics.Trace.Listeners.Clear();

            string displaypath;
            Java.IO.File sdcard = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
            displaypath = sdcard.AbsolutePath;

            string filename = "summarylogfile.txt";
            string combinedpath = System.IO.Path.Combine(displaypath, filename);
            FileStream fs = new FileStream(combinedpath, FileMode.Create, FileAccess.ReadWrite);
            TextWriterTraceListener writerTraceListenertestlog = new TextWriterTraceListener(fs);
            writerTraceListenertestlog.Name = "TextLogger";
            writerTraceListenertestlog.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.ThreadId;
            System.Diagnostics.Trace.Listeners.Add(writerTraceListenertestlog);
            // Auto-flush writes each trace line to the file immediately, so the log survives a
            // crash.
            System.Diagnostics.Trace.AutoFlush = true;
        }
        /// <summary>
        /// Formats with the invariant culture for the trace file. The console copy is formatted by
        /// Console.WriteLine itself.
        /// </summary>
        public void TraceWriteline(string s, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, s, args));
            Console.WriteLine(s, args);
        }
        /// <summary>
        /// Passes a file handle to the pipeline for its own log file.
        /// </summary>
        public void GetLogHandle(DelsysAPI.DelsysDevices.IFileThing fileHandle)
        {
            mPipeline.InitLogFile(fileHandle);
        }
        /// <summary>
        /// Picks the folder from the current major screen, creates it if needed, and opens a new
        /// numbered .shpf file there. Screens other than RMS, cyclic or customised trigger throw.
        /// </summary>
        public void CreateNewShpfFile()
        {
            string filefolder = null;
            if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.RmsRealTimeTag))
            {
                filefolder = Singleton.Instance.AppSetting._DefaultEMGRMSLocation;
            }
            else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.CyclicRealTimeTag))
            {
                filefolder = Singleton.Instance.AppSetting._DefaultCyclicLocation;
            }
            else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.CustomizedTriggerRealTimeTag))
            {
                filefolder = Singleton.Instance.AppSetting._DefaultCustomziedLocation;
            }
            else
            {
                throw new Exception("Not supported!");
            }
            _CurrentFolder = filefolder;
            Java.IO.File file = new Java.IO.File(filefolder);
            if (!file.Exists())
            {
                file.Mkdirs();
            }
            // Refreshes the run counter record for this folder before it is read.
            FileUtils.UpdateFileRecordTable(filefolder);

            // The file name uses the folder's current run index, and the index is then
            // incremented. For example, index 3 gives Run3.shpf and leaves 4 for the next
            // recording.
            _CurrentFilePath = Path.Combine(filefolder, string.Format("Run{0}.shpf", Singleton.Instance.AppSetting._FileRecordDictionary[filefolder].RunIndex));
            Singleton.Instance.AppSetting._FileRecordDictionary[filefolder].RunIndex++;

            // FileMode.Create overwrites a file that already has this run number.
            mFileStream = new FileStream(_CurrentFilePath, FileMode.Create, FileAccess.ReadWrite);
            mShpfFile = new ShpfFile(mFileStream);

        }
        /// <summary>
        /// Called when the sensor list closes. If a major screen exists, it re-checks itself
        /// against the new sensor selection.
        /// </summary>
        private void MFragment1_mOnListViewHidden(object sender, OnListViewCloseEventArgs e)
        {
            string helpstr = "Selected Sensor:\r\n";
            foreach (var item in Singleton.Instance.SensorList)
            {
                if (item.IsSelected)
                {
                    helpstr += "index" + item.ButtonText + "\r\n";
                }
            }
            int number = mPipeline.TrignoBtManager.Components.Count;
            if (mCurrentMajorFragment != null)
            {
                mCurrentMajorFragment.SelfCheck();
            }
        }
        private void SettingDialog_mOnSaveSetting(object sender, OnSettingSaveEventArgs e)
        {
            Console.WriteLine("save setting handler in main Activity");
        }
        /// <summary>
        /// Forwards every raw touch on the plotting area to the gesture detector.
        /// </summary>
        private void MPlottingLayout_Touch(object sender, View.TouchEventArgs e)
        {
            Console.WriteLine("******Plotting Touch Event***********");
            mGestureDetector.OnTouchEvent(e.Event);
        }

        /// <summary>
        /// Handles the toolbar: Home toggles the drawer, and the other items open sensor
        /// configuration, the file browser or the settings when IsGoHomePageAllowed permits. The
        /// handled items return true.
        /// </summary>
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    {
                        // If the second-layer panel is visible, Home hides it first. ShowFragment
                        // toggles visibility when given the current fragment.
                        if (mCurrentDrawableFragment != null)
                        {
                            if (!mCurrentDrawableFragment.IsHidden)
                            {
                                ShowFragment(mCurrentDrawableFragment);
                            }
                        }
                        mDrawerToggle.OnOptionsItemSelected(item);
                        return true;
                    }
                case Resource.Id.action_sensorconfig:
                    {
                        if (IsGoHomePageAllowed)
                        {
                            // With no scanned components, sensor configuration is refused and a
                            // toast is shown.
                            if (mPipeline.TrignoBtManager.Components.ToList().Count == 0)
                            {
                                Toast.MakeText(Android.App.Application.Context, Resource.String.Invalidscanlist, ToastLength.Long).Show();
                                return true;
                            }
                            else
                            {
                                // An armed or collecting pipeline is disarmed before the
                                // configuration dialog opens, so sensors are not reconfigured
                                // during a run.
                                if (mPipeline.CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.Collecting
                                    || mPipeline.CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.Armed)
                                {
                                    mPipeline.DisarmPipeline();
                                }
                            }
                            // The configuration dialog uses the framework fragment manager, not
                            // the support one, and cannot be cancelled by tapping outside it.
                            Android.App.FragmentManager fm1 = FragmentManager;
                            Android.App.FragmentTransaction ft1 = fm1.BeginTransaction();
                            var mvclistdlg = new TrignoLayout.TrignoMVCListDialog(this, null);
                            mvclistdlg.Cancelable = false;
                            mvclistdlg.Show(ft1, "mvclist");
                        }
                        return true;
                    }
                case Resource.Id.action_filebrowser:
                    {
                        if (IsGoHomePageAllowed)
                        {
                            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(FileBrowserActivity));
                            intent.PutExtra("datafile", "hello");
                            StartActivityForResult(intent, FILEBROWSER_ACTIVITY_CODE);
                        }
                        return true;
                    }
                case Resource.Id.action_setting:
                    {
                        if (IsGoHomePageAllowed)
                        {
                            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(AppsettingActivity));
                            intent.PutExtra("datafile", "hello");
                            StartActivityForResult(intent, APPSETTING_ACTIVITY_CODE);
                        }
                        return true;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Toggles the second-layer drawer panel. The same fragment flips between shown and hidden,
        /// a first fragment is simply shown, and a different fragment replaces the current one on
        /// the back stack.
        /// </summary>
        private void ShowFragment(Android.Support.V4.App.Fragment fragment)
        {

            if (mCurrentDrawableFragment == fragment)
            {
                if (mCurrentDrawableFragment.IsHidden)
                {
                    Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.left_in, Resource.Animation.top_out, Resource.Animation.top_in, Resource.Animation.left_out);
                    transaction.Show(mCurrentDrawableFragment);
                    transaction.Commit();
                    KidDrawerIsOpen = true;
                }
                else
                {
                    Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.left_in, Resource.Animation.top_out, Resource.Animation.top_in, Resource.Animation.left_out);
                    transaction.Hide(mCurrentDrawableFragment);
                    transaction.Commit();
                    KidDrawerIsOpen = false;
                }
            }
            else
            {
                if (mCurrentDrawableFragment == null)
                {
                    Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.left_in, Resource.Animation.top_out, Resource.Animation.top_in, Resource.Animation.left_out);
                    transaction.Show(fragment);
                    transaction.Commit();
                    mCurrentDrawableFragment = fragment;
                    KidDrawerIsOpen = true;
                }
                else
                {
                    Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.left_in, Resource.Animation.top_out, Resource.Animation.top_in, Resource.Animation.left_out);

                    // When one panel replaces another, the old one is hidden and pushed onto
                    // mStackFragment. Adding the transaction to the back stack lets Back reverse
                    // the change.
                    transaction.Hide(mCurrentDrawableFragment);
                    transaction.Show(fragment);
                    transaction.AddToBackStack(null);
                    transaction.Commit();
                    mStackFragment.Push(mCurrentDrawableFragment);
                    mCurrentDrawableFragment = fragment;
                    KidDrawerIsOpen = true;
                }
            }
        }


        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.action_bar, menu);
            mOptionMenu = menu;

            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Saves whether the left drawer is open. OnCreate reads the value back to choose the
        /// toolbar title.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            if (mDrawerLayout.IsDrawerOpen((int)GravityFlags.Left))
            {
                outState.PutString("DrawerState", "Opened");
            }
            else
            {
                outState.PutString("DrawerState", "Closed");
            }

            base.OnSaveInstanceState(outState);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Sync the toggle state after onRestoreInstanceState has occurred.
            mDrawerToggle.SyncState();
        }
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Pass any configuration change to the drawer toggls
            mDrawerToggle.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Loads the user settings from the given file name in the app's private files directory,
        /// or starts with defaults when the file does not exist. Only a loaded file sets lang.
        /// </summary>
        public void ReadSetting(string path)
        {
            string basedir = ApplicationContext.FilesDir.AbsolutePath;
            string combinedpath = Path.Combine(basedir, path);

            if (File.Exists(combinedpath))
            {
                var mAppSettingReader = new AppSettingReader(combinedpath);
                UserSettings reading = mAppSettingReader.ReadSetting();
                var show = reading.LastUpdateTime.ToString();
                Singleton.Instance.AppSetting = mAppSettingReader.ReadSetting();
                lang = Singleton.Instance.AppSetting.language;
            }
            else
            {
                // Defaults leave lang unchanged. On first install it stays null, so SetLanguage
                // keeps the system locale.
                Singleton.Instance.AppSetting = new UserSettings();
            }
        }

        /// <summary>
        /// A single tap on the gesture area closes one layer at a time: the open second-layer panel
        /// first, otherwise the drawer itself.
        /// </summary>
        void ITouchListener.OnSingleTap(MotionEvent e)
        {
            if (mKidDrawerIsOpen == true)
            {
                ShowFragment(mCurrentDrawableFragment);
                Android.Util.Log.Info(tag, "close   2nd   layer");

            }

            else
            {
                mDrawerLayout.CloseDrawer(mFragmentContainer);
                Android.Util.Log.Info(tag, "close  1st   Menu");
            }
        }

        public override void StartTask()
        {
            // Starts collection on the pipeline. The transforms from GenerateTransforms must
            // already be set up, because the data handler looks up channels by their Guids.
            mPipeline.Start();
        }

        /// <summary>
        /// The running flag is cleared before awaiting the stop, so handleMessage stops forwarding
        /// data right away.
        /// </summary>
        public override async Task StopTask()
        {
            IsTaskRunning = false;
            var result = await mPipeline.Stop();
        }

        /// <summary>
        /// Order matters: the file is created, then its header is written, and only then is
        /// recording flagged. This prevents the data handler from writing frames before the header.
        /// </summary>
        public override void StartRecord()
        {
            CreateNewShpfFile();
            InitShpfFile();
            IsRecordRunning = true;

            base.OnRecordDataStart(new RecordStartEventArgs());
        }

        /// <summary>
        /// Closes the file under the data lock, then either offers rename/discard or saves
        /// directly, writing the config for non-RMS screens and optionally opening a summary.
        /// </summary>
        public override void StopRecord()
        {
            lock (DataTransmitLock)
            {
                // Clearing the flag inside the lock stops the data handler's frame loop before the
                // file is finished and closed.
                IsRecordRunning = false;

                mShpfFile.FinishWrite();

                mFileStream.Close();
            }

            if (Singleton.Instance.AppSetting.IsRenameEnable)
            {
                RenameDialog(this, _CurrentFilePath);
            }
            else
            {
                // Keeps only the file name after the last slash for the toast. For example,
                // ".../Run4.shpf" is shown as "Run4.shpf".
                var finalfilepath = _CurrentFilePath.Substring(_CurrentFilePath.LastIndexOf("/") + 1);
                if (!mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.RmsRealTimeTag))
                {
                    // The config file path replaces the extension of the data file. For example,
                    // Run4.shpf is paired with Run4.config.
                    WriteConfigFile(_CurrentFilePath.Substring(0, _CurrentFilePath.LastIndexOf('.')) + ".config");
                }
                Android.Widget.Toast.MakeText(Android.App.Application.Context, "Save as: " + finalfilepath, ToastLength.Long).Show();
                if (Singleton.Instance.AppSetting.IsShowSummary)
                {
                    if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.RmsRealTimeTag))
                    {
                        Android.Content.Intent intent = new Android.Content.Intent(this, typeof(SummaryActivitys.EMGSummaryActivity));
                        intent.PutExtra("datafile", _CurrentFilePath);
                        StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                    }
                    else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.CyclicRealTimeTag))
                    {
                        Android.Content.Intent intent = new Android.Content.Intent(this, typeof(SummaryActivitys.CyclicSummaryActivity));
                        intent.PutExtra("datafile", _CurrentFilePath);
                        StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                    }
                    else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.PlotTag.CustomizedTriggerRealTimeTag))
                    {
                        Android.Content.Intent intent = new Android.Content.Intent(this, typeof(SummaryActivitys.CustomizedCyclicSummaryActivity));
                        intent.PutExtra("datafile", _CurrentFilePath);
                        intent.PutExtra("triggerfile",
                            _CurrentFilePath.Substring(0, _CurrentFilePath.LastIndexOf('.')) + ".config");
                        StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                    }

                }

            }
            // Listeners are told that recording stopped even while the rename dialog is still
            // open.
            base.OnRecordDataStop(new RecordStopEventArgs());
        }

        protected override void OnTaskStart(TaskStartEventArgs e)
        {
            base.OnTaskStart(e);
            Console.WriteLine("task start in mainactivity");
        }
        protected override void OnTaskComplete(TaskCompleteEventArgs e)
        {
            base.OnTaskComplete(e);
            Console.WriteLine("task complete in mainactivity");
        }
        protected override void OnSensorScanComplete(OnSensorScanCompleteEventArgs e)
        {
            base.OnSensorScanComplete(e);
            Console.WriteLine("SensorScan complete in mainactivity");
        }
        protected override void OnDrawerClose(OnDrawerCloseEventArgs e)
        {
            base.OnDrawerClose(e);
            Console.WriteLine("Drawer Close in mainactivity");
        }
        /// <summary>
        /// A sensor list update is reported to listeners as a drawer close.
        /// </summary>
        public override void UpdateSensorList()
        {
            OnDrawerClose(new OnDrawerCloseEventArgs());
        }
        /// <summary>
        /// Writes the placeholder value "ss" under four keys in a private preferences file.
        /// </summary>
        private void SavePreferences()
        {

            var prefs = GetSharedPreferences("RunningAssistant.preferences", Android.Content.FileCreationMode.Private);
            var prefEditor = prefs.Edit();
            prefEditor.PutString("Distance", "ss");
            prefEditor.PutString("Hours", "ss");
            prefEditor.PutString("Minutes", "ss");
            prefEditor.PutString("Seconds", "ss");
            prefEditor.Commit();

        }

        /// <summary>
        /// Results from the launched screens are only logged. No result changes the state of this
        /// activity.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == SEND_REQUEST_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    Console.WriteLine("cancelled,  no folder selected");
                }
                else if (resultCode == Result.Ok)
                {
                    Console.WriteLine("folder selected");
                }
            }
            else if (requestCode == SUMMARY_ACTIVITY_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    Console.WriteLine("Summary Activity Cancel");
                }
                else if (resultCode == Result.Ok)
                {
                    Console.WriteLine("Summary Activity OK");
                    var showtext = data.GetStringExtra("sss");
                }
            }
            else if (requestCode == IMPORT_REQUEST_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    Console.WriteLine("Import config file cancelled");
                }
                else if (resultCode == Result.Ok)
                {
                    var filename = data.Data.Path;
                    Console.WriteLine(filename);
                }
            }
        }
        /// <summary>
        /// Deselects the sensor's component on the pipeline. The result is true when the component
        /// manager reports success.
        /// </summary>
        public async Task<bool> DeselectComponent(SensorItem si)
        {
            return await mComponentManager.DeselectComponentAsync(si.Sensor);
        }
        public async Task<bool> SelectComponent(SensorItem si)
        {

            return await mComponentManager.SelectComponentAsync(si.Sensor);
        }
        /// <summary>
        /// Selects only the sensor with the given id and deselects all others, first recording each
        /// sensor's previous selection so that RelinkSensor can restore it. A failed select or
        /// deselect throws partway through the list.
        /// </summary>
        public override async Task DelectOtherComponents(Guid id)
        {
            for (int i = 0; i < Singleton.Instance.SensorList.Count; i++)
            {
                if (Singleton.Instance.SensorList[i].SensorID == id)
                {
                    // The previous state is captured before any change, so RelinkSensor restores
                    // what the user had, not the temporary single selection.
                    Singleton.Instance.SensorList[i].IsPreviousSelected = Singleton.Instance.SensorList[i].IsSelected;
                    if (!Singleton.Instance.SensorList[i].IsSelected)
                    {
                        var result = await SelectComponent(Singleton.Instance.SensorList[i]);
                        // IsSelected follows the pipeline's answer. For a deselect it is set to
                        // the negation, so a successful deselect leaves it false.
                        Singleton.Instance.SensorList[i].IsSelected = result;
                        if (!result)
                        {
                            throw new Exception("crazy exception");
                        }
                    }
                }
                else
                {
                    Singleton.Instance.SensorList[i].IsPreviousSelected = Singleton.Instance.SensorList[i].IsSelected;
                    if (Singleton.Instance.SensorList[i].IsSelected)
                    {
                        var result = await DeselectComponent(Singleton.Instance.SensorList[i]);
                        Singleton.Instance.SensorList[i].IsSelected = !result;
                        if (!result)
                        {
                            throw new Exception("crazy exception");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Restores each sensor's selection from IsPreviousSelected, as recorded by
        /// DelectOtherComponents. It selects sensors that were selected before and deselects the
        /// rest.
        /// </summary>
        public override async void RelinkSensor()
        {

            var state = mPipeline.CurrentState;
            var tempsensorlist = Singleton.Instance.SensorList;
            foreach (var item in Singleton.Instance.SensorList)
            {
                if (item.IsPreviousSelected == true)
                {
                    if (item.IsSelected == false)
                    {
                        var result = await mPipeline.TrignoBtManager.SelectComponentAsync(item.Sensor);
                        // A failed select or deselect leaves that sensor's flag unchanged and
                        // moves on to the next sensor instead of throwing.
                        if (!result)
                        {
                            continue;
                        }
                        item.IsSelected = result;
                    }
                }
                else
                {
                    if (item.IsSelected == true)
                    {
                        var result = await mPipeline.TrignoBtManager.DeselectComponentAsync(item.Sensor);
                        if (!result)
                        {
                            continue;
                        }
                        item.IsSelected = !result;
                    }
                }
            }
        }

    }
}
