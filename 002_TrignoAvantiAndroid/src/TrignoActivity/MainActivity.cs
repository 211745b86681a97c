/*
 * Main activity of the app, linking the Delsys Bluetooth pipeline to the user interface. OnCreate
 * loads the saved settings and language and registers the Bluetooth device as pipeline 0. It also
 * builds the toolbar, a two-layer navigation drawer and seven major fragments that share one
 * container and are only hidden or shown, and the first OnResume runs a sensor scan behind a busy
 * dialog. Before streaming, GenerateTransforms maps each selected sensor's channels to output
 * channels keyed by Guid; the data callback counts lost packets, writes two frames per batch to
 * the open .shpf file while recording, and posts each batch through mHandler to the UI thread,
 * where the visible fragment receives it. Recording needs CreateNewShpfFile and InitShpfFile to
 * run before the record flag is set, and DataTransmitLock keeps frame writes and StopRecord from
 * overlapping. Settings are written back to Setting.json on every stop, and the menu, back button
 * and help tooltips all follow the current major fragment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Bluetooth;

using Com.Syncfusion.Sfbusyindicator;
using Com.Syncfusion.Sfbusyindicator.Enums;

using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoFragment;
using TrignoAvantiAndroid.TrignoControl;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoGlobal;

using DelsysAPI;
using DelsysAPI.Channels;
using DelsysAPI.Channels.BT;
using DelsysAPI.Configurations;
using DelsysAPI.Events;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using DelsysAPI.Channels.Transform;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Components;
using static TrignoAvantiAndroid.TrignoSensor.SensorSetting;
using Android.Support.Design.Widget;

using Com.Tooltip;
using TrignoAvantiAndroid.TrignoEvent;
using Com.Tomergoldst.Tooltips;

using Path = System.IO.Path;
using Trace = System.Diagnostics.Trace;
using Log = Android.Util.Log;

namespace TrignoAvantiAndroid.TrignoActivity
{
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class MainActivity : TopActivity, ITouchListener
    {
        // region private fields
        
        private List<TableItem> mItems;
        int mCurrentMenuIndex = -1;

        /// <summary>
        /// Drop percentage per output channel Guid, replaced by a new dictionary from
        /// CalculateDropFrames on every data callback rather than updated in place.
        /// </summary>
        public Dictionary<Guid, float> mDataDropRates = new Dictionary<Guid, float>();

        /// <summary>
        /// Log tag used by the single-tap handler when it writes to the Android log.
        /// </summary>
        const string tag = "tag1";

        private Android.Support.V7.Widget.Toolbar mToolbar;
        private MyActionBarDrawerToggle mDrawerToggle;
        private CustomDrawerLayout mDrawerLayout;
        private ArrayAdapter mLeftAdapter;
        private List<string> mLeftDataSet;

        /// <summary>
        /// Fragment currently owned by the second drawer layer; null until ShowFragment first shows
        /// one, and compared by reference there to decide whether to toggle it or swap another in.
        /// </summary>
        private Android.Support.V4.App.Fragment mCurrentDrawableFragment;
        /// <summary>
        /// Sensor list fragment placed in mFragmentContainer during OnCreate; its ListViewHidden
        /// and ScanComplete events feed the sensor selection flow back into this activity.
        /// </summary>
        private SensorListFragment mFragment1;

        private CustomPlottingLayout mPlottingLayout;
        private FrameLayout mFragmentContainer;
        /// <summary>
        /// Drawer-layer fragments pushed here when ShowFragment swaps one second-layer fragment for
        /// another.
        /// </summary>
        private Stack<Android.Support.V4.App.Fragment> mStackFragment;
        /// <summary>
        /// Backing value for KidDrawerIsOpen; change it through the property so the drawer lock
        /// mode and container clickability stay in step.
        /// </summary>
        private bool mKidDrawerIsOpen;
        
        private FrameLayout mMajorFragmentContainer;

        #region major fragment
        /// <summary>
        /// Each major fragment is created once in OnCreate and added to the same container, then
        /// only hidden or shown, so every one keeps its state while another is on screen.
        /// </summary>
        private HomepageFragment mHomepageFragment;
        private LinePlotFragment mLineplotFragment;
        private BarPlotFragment mBarplotFragment;
        private BodyMapFragment mBodymapFragment;
        private KineticsFragment mKineticsFragment;
        private FileBrowserFragment mFileBrowserFragment;
        private AppSettingFragment mAppSettingFragment;
        #endregion


        /// <summary>
        /// Set in OnCreate and cleared by the first OnResume, so the sensor scan with its busy
        /// dialog is attempted once per activity instance.
        /// </summary>
        private bool mIsAppFirstLaunch = false;
        /// <summary>
        /// Major fragment on screen; its tag decides menu visibility, which tooltips are dismissed
        /// and which fragment receives live data. OnCreate sets it to the homepage, and the many
        /// reads of its tag assume it is non-null after that.
        /// </summary>
        private IMajorFragment mCurrentMajorFragment = null;
        private ImageView mHomeImageView;
        private FrameLayout mDetailView;
        /// <summary>
        /// Receives the touch events of the plotting layout from MPlottingLayout_Touch.
        /// </summary>
        public GestureDetector mGestureDetector;

        /// <summary>
        /// Per output channel Guid, the number of data packets received since GenerateTransforms
        /// reset it to zero; the denominator of each drop rate.
        /// </summary>
        public Dictionary<Guid, int> mDataLineIndexDictionary;
        /// <summary>
        /// Per output channel Guid, the packets counted as lost; it has the same key set as
        /// mDataLineIndexDictionary because GenerateTransforms fills both together.
        /// </summary>
        public Dictionary<Guid, int> mDataDropIndexDictionary;
 
        /// <summary>
        /// Opened by CreateNewShpfFile for each recording and closed by StopRecord inside
        /// DataTransmitLock.
        /// </summary>
        private FileStream mFileStream = null; //To write in the file stream. 
        public float mDataIndex;
        private int baseFrameInterval;

        private int mDataReadyCount;
        /// <summary>
        /// Created on the UI thread in OnCreate, so messages posted from the pipeline's data
        /// callback are handled by handleMessage on that thread.
        /// </summary>
        public Android.OS.Handler mHandler;

        /// <summary>
        /// Guards the recording file: the data callback writes its frames under this lock and
        /// StopRecord finishes and closes the file under it, so a frame is never written into a
        /// closed stream.
        /// </summary>
        private readonly object DataTransmitLock = new object();

        private int TotalNoOfPackets = 0;
        /// <summary>
        /// Running total, over all channels and callbacks, of channel packets counted as lost in
        /// the data callback.
        /// </summary>
        private int TotalNoOfDropPackets = 0;
  
        /// <summary>
        /// Full path of the current or most recent recording; set in CreateNewShpfFile and used
        /// afterwards by the rename dialog or the save toast.
        /// </summary>
        public String _CurrentFilePath;

        /// <summary>
        /// Manages the ToolTip.Builder help tooltips; they are later removed with FindAndDismiss by
        /// their anchor view.
        /// </summary>
        private ToolTipsManager _toolTipsManager;

        /// <summary>
        /// Busy indicator shown during the first sensor scan; it becomes the content of the dialog
        /// created in OnResume.
        /// </summary>
        private SfBusyIndicator mProgressDialog;
        /// <summary>
        /// Non-cancelable dialog hosting the busy indicator; dismissed by whichever comes first,
        /// the scan-complete event or the 10 second timer.
        /// </summary>
        private Android.App.Dialog dialog;
        /// <summary>
        /// Request codes that OnActivityResult compares against to tell its two kinds of result
        /// apart.
        /// </summary>
        private readonly int SEND_REQUEST_CODE = 1;
        private readonly int SUMMARY_ACTIVITY_CODE = 2;

        /// <summary>
        /// Request code sent with the permission request and checked in OnRequestPermissionsResult.
        /// </summary>
        private const int PermissionsId = 2;
        /// <summary>
        /// All four are requested together at startup; results come back in the same order and are
        /// matched by index to grantResults.
        /// </summary>
        private readonly string[] Permissions = {
            Android.Manifest.Permission.AccessFineLocation,
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage,
     };
        //sharepreference
        private String lang;

        private List<string> channel_names;
        /// <summary>
        /// Help snackbar created by ShowSnackbar; it stays null until help is first shown, so
        /// DismissToolTips can fail on it and relies on its catch.
        /// </summary>
        private Snackbar snackbar;
        /// <summary>
        /// Source buttons of the line plot, kept as tooltip anchors; set only when line plot help
        /// is shown.
        /// </summary>
        private List<RelativeLayout> anchor;
        /// <summary>
        /// Sensor info views of the line plot, kept as tooltip anchors; set only when line plot
        /// help is shown.
        /// </summary>
        private List<DelsysPlot.AndroidPlot.PlotView.SensorInfoView> info_anchor;

        /// <summary>
        /// Tracks whether the second drawer layer is open. While it is open the main drawer is
        /// locked closed and the fragment container is clickable, so it consumes taps; closing
        /// unlocks the drawer again.
        /// </summary>
        public bool KidDrawerIsOpen
        {
            get { return mKidDrawerIsOpen; }
            set
            {
                // Acts only on a change, so assigning the current value leaves the lock mode and
                // clickability untouched.
                if (mKidDrawerIsOpen != value)
                {
                    mKidDrawerIsOpen = value;
                    if (mKidDrawerIsOpen)
                    {
                        mDrawerLayout.SetDrawerLockMode(Android.Support.V4.Widget.DrawerLayout.LockModeLockedClosed);
                        mFragmentContainer.Clickable = true;
                    }
                    else
                    {
                        mDrawerLayout.SetDrawerLockMode(Android.Support.V4.Widget.DrawerLayout.LockModeUnlocked);
                        mFragmentContainer.Clickable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Settings may be changed only while the homepage is the current major fragment; with no
        /// current fragment the answer is false.
        /// </summary>
        public override bool IsChangeSettingAllowed
        {
            get
            {
                if (mCurrentMajorFragment == null) return false;

                if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.HomepageTag))
                {
                    return true;
                }

                else
                {
                    return false;
                }
            }
        }

       
        /// <summary>
        /// Divides a pixel length by the screen density and truncates toward zero, e.g. 300 px at
        /// density 2.0 gives 150 dp and 301 px also gives 150.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            var dp = (int)((pixelValue) / Resources.DisplayMetrics.Density);
            return dp;
        }

        // endregion fields
        // functions
        //******************************************* Creation**************************

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The Syncfusion license is registered before any Syncfusion control, such as the busy
            // indicator below, is created.
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            // The permission answer arrives later in OnRequestPermissionsResult; OnCreate goes on
            // without waiting for it.
            CheckPermissions();

            // Loads Setting.json from the app files folder into the singleton and picks up the
            // saved language; it must run before SetLanguage, which reads lang.
            ReadSetting("Setting.json");

            // Changing the locale before SetContentView and the GetString calls below makes
            // inflated layouts and looked-up strings use the chosen language.
            SetLanguage();

            // Routes unhandled and unobserved task exceptions to the exception log file through
            // the two static handlers.
            System.AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            //initializing tooltip manager
            _toolTipsManager = new ToolTipsManager();

            // Styled once here; OnResume later puts it inside a dialog while the first scan runs.
            mProgressDialog = new SfBusyIndicator(this);
            mProgressDialog.AnimationType = AnimationTypes.Ballspinfadeloader;
            mProgressDialog.TextColor = Color.ParseColor("#00af2b");
            mProgressDialog.Duration = 800;
            mProgressDialog.Title = GetString(Resource.String.STR_SenserAdd);
            mProgressDialog.FontFace = Typeface.Create("Arial", TypefaceStyle.Bold);
            mProgressDialog.TextSize = 25;
            mProgressDialog.ViewBoxHeight = 80;
            mProgressDialog.ViewBoxWidth = 100;
            // The DelsysAPI version is read from this assembly's reference list and the app
            // version name from the package manager.
            var thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            var assemblyName = thisAssembly.GetReferencedAssemblies().SingleOrDefault(t => t.Name == "DelsysAPI");
            String delsysAPIVersionNumber = assemblyName.Version.ToString(); //native sdk version
            Android.Content.PM.PackageManager manager = Android.App.Application.Context.ApplicationContext.PackageManager;
            var info = manager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0);
            String appName = info.VersionName;  //app name
            String appVersionNumber = info.VersionCode.ToString(); //app number

            // Both version strings are kept in the singleton; the app version slot receives the
            // version name, not the version code.
            Singleton.Instance.DelsysAPIVersion = delsysAPIVersionNumber;
            Singleton.Instance.AvantiAppVersion = appName;

            // Creates the Bluetooth device pipeline and hooks its collection events; every later
            // use of PipelineIds[0] depends on this having run.
            InitTrignoBT();

            //file delete folder
            FileUtils.UpdateFileRecordTable(null);
           
            // Marks the first launch so the next OnResume starts the sensor scan.
            this.mIsAppFirstLaunch = true;
            this.SetContentView(Resource.Layout.activity_main);
            
            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.mToolbar);
            mDrawerLayout = FindViewById<CustomDrawerLayout>(Resource.Id.mDrawerLayout);
            mGestureDetector = new GestureDetector(this, new TrignoAvantiAndroid.TrignoListener.MyGestureListener(this));
            mPlottingLayout = FindViewById<CustomPlottingLayout>(Resource.Id.mPlottingLayout);
            // Touches on the plotting layout feed the gesture detector and dismiss any help
            // tooltips.
            mPlottingLayout.Touch += MPlottingLayout_Touch;
            mPlottingLayout.Clickable = false;

            //init file Fragment
            mFragmentContainer = FindViewById<FrameLayout>(Resource.Id.mFragmentContainer);
            mFragment1 = new SensorListFragment();
            // Hiding the sensor list makes the current major fragment re-check itself; a finished
            // scan closes the busy dialog.
            mFragment1.ListViewHidden += MFragment1_mOnListViewHidden;
            mFragment1.ScanComplete += MFragment1_ScanComplete;
            mStackFragment = new Stack<Android.Support.V4.App.Fragment>();

            //init toolbar
            SetSupportActionBar(mToolbar);

            //add fragment to container
            var transaction = this.SupportFragmentManager.BeginTransaction();
            // The sensor list fragment is added under tag Fragment1 into the container used by the
            // second drawer layer.
            transaction.Add(Resource.Id.mFragmentContainer, mFragment1, "Fragment1");
            transaction.Commit();

            mMajorFragmentContainer = FindViewById<FrameLayout>(Resource.Id.mMajorFragmentContainer);

            #region init major fragments
            // All seven major fragments exist for the lifetime of the activity.
            mHomepageFragment = new HomepageFragment();
            mLineplotFragment = new LinePlotFragment();
            mBarplotFragment = new BarPlotFragment();
            mBodymapFragment = new BodyMapFragment();
            mKineticsFragment = new KineticsFragment();
            mFileBrowserFragment = new FileBrowserFragment();
            mAppSettingFragment = new AppSettingFragment();


            // Every major fragment reports navigation through the same two handlers:
            // SwitchFragment swaps fragments by tag, while ShowFragment only records the new
            // current fragment and updates the menu.
            mHomepageFragment.SwitchFragment += OnSwitchFragment;
            mLineplotFragment.SwitchFragment += OnSwitchFragment;
            mBarplotFragment.SwitchFragment += OnSwitchFragment;
            mBodymapFragment.SwitchFragment += OnSwitchFragment;
            mKineticsFragment.SwitchFragment += OnSwitchFragment;
            mFileBrowserFragment.SwitchFragment += OnSwitchFragment;
            mAppSettingFragment.SwitchFragment += OnSwitchFragment;

            mHomepageFragment.ShowFragment += OnShowFragment;
            mLineplotFragment.ShowFragment += OnShowFragment;
            mBarplotFragment.ShowFragment += OnShowFragment;
            mBodymapFragment.ShowFragment += OnShowFragment;
            mKineticsFragment.ShowFragment += OnShowFragment;
            mFileBrowserFragment.ShowFragment += OnShowFragment;
            mAppSettingFragment.ShowFragment += OnShowFragment;

            //add fragment to major container
            var majorTransaction = this.SupportFragmentManager.BeginTransaction();
            // All seven go into one container under their tags; the same transaction then hides
            // six and shows the homepage, so later switching only toggles visibility and
            // FindFragmentByTag can reach each one.
            majorTransaction.Add(Resource.Id.mMajorFragmentContainer, mHomepageFragment, FragmentTag.HomepageTag);
            majorTransaction.Add(Resource.Id.mMajorFragmentContainer, mLineplotFragment, FragmentTag.LineplotTag);
            majorTransaction.Add(Resource.Id.mMajorFragmentContainer, mBarplotFragment, FragmentTag.BarplotTag);
            majorTransaction.Add(Resource.Id.mMajorFragmentContainer, mBodymapFragment, FragmentTag.BodymapTag);
            majorTransaction.Add(Resource.Id.mMajorFragmentContainer, mFileBrowserFragment, FragmentTag.FileBrowserTag);
            majorTransaction.Add(Resource.Id.mMajorFragmentContainer, mAppSettingFragment, FragmentTag.AppSettingTag);
            majorTransaction.Add(Resource.Id.mMajorFragmentContainer, mKineticsFragment, FragmentTag.KineticsTag);

            majorTransaction.Hide(mLineplotFragment);
            majorTransaction.Hide(mBarplotFragment);
            majorTransaction.Hide(mBodymapFragment);
            majorTransaction.Hide(mKineticsFragment);
            majorTransaction.Hide(mFileBrowserFragment);
            majorTransaction.Hide(mAppSettingFragment);
            majorTransaction.Show(mHomepageFragment);
            majorTransaction.Commit();

            // The homepage is current from the start, matching the fragment left visible above.
            mCurrentMajorFragment = mHomepageFragment;
            // No drawer-layer fragment is current yet; ShowFragment's null branch handles the
            // first one.
            mCurrentDrawableFragment = null;
            #endregion


            // Drawer entries; positions 0 to 3 match the cases in MLeftDrawer_ItemClick. Icons are
            // looked up by drawable name in this package.
            mItems = new List<TableItem>();
            mItems.Add(new TableItem() { Heading = "Sensor", SubHeading = "", ImageResourceId = Resources.GetIdentifier("sensor_icon".ToLower(), "drawable", PackageName) });
            mItems.Add(new TableItem() { Heading = "Setting", SubHeading = "", ImageResourceId = Resources.GetIdentifier("setting".ToLower(), "drawable", PackageName) });
            mItems.Add(new TableItem() { Heading = "Tool", SubHeading = "", ImageResourceId = Resources.GetIdentifier("tool".ToLower(), "drawable", PackageName) });
            mItems.Add(new TableItem() { Heading = "Help", SubHeading = "", ImageResourceId = Resources.GetIdentifier("help".ToLower(), "drawable", PackageName) });

            //ActionBarDrawerToggle
            mDrawerToggle = new MyActionBarDrawerToggle(this, mDrawerLayout, Resource.String.drawer_opened, Resource.String.drawer_closed);
            // The toggle ties the drawer to the toolbar home button; SyncState here and again in
            // OnPostCreate keeps its icon in step with the drawer's state.
            mDrawerLayout.SetDrawerListener(mDrawerToggle);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(true);
            mDrawerToggle.SyncState();

            // Restores the toolbar title from the DrawerState string stored by
            // OnSaveInstanceState(Bundle); a fresh start shows the closed title.
            if (bundle != null)
            {
                if (bundle.GetString("DrawerState") == "Opened")
                {
                    SupportActionBar.SetTitle(Resource.String.drawer_opened);
                }
                else
                {
                    SupportActionBar.SetTitle(Resource.String.drawer_closed);
                }
            }
            else
            {
                SupportActionBar.SetTitle(Resource.String.drawer_closed);
            }

            // Built on the UI thread, so handleMessage runs there for every batch posted by the
            // data callback.
            mHandler = new Handler(handleMessage);
            // A status bar color takes effect only when the window draws the system bar
            // backgrounds, so the flag is added first.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.SetStatusBarColor(Resources.GetColor(Resource.Color.titleColor));
        }

        /// <summary>
        /// Maps the saved language name to a Java locale and applies it to the base context's
        /// resources. A null lang, as when no settings file exists, keeps the system locale, and
        /// any unrecognized name falls to English. Example: German gives locale de, Dutch gives nl.
        /// </summary>
        private void SetLanguage()
        {
            if (lang != null)
            {
                if (lang.Equals("German"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale("de");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Dutch"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale("nl");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("French"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale("fr");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Spanish"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale("es");
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Japanese"))
                {
                    // Japanese and Chinese build the locale from the language tag of Java's
                    // predefined locales instead of a literal code.
                    Java.Util.Locale locale = new Java.Util.Locale(Java.Util.Locale.Japanese.ToLanguageTag());
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
                }
                else if (lang.Equals("Chinese"))
                {
                    Java.Util.Locale locale = new Java.Util.Locale(Java.Util.Locale.Chinese.ToLanguageTag());
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
                }
                else
                {
                    Java.Util.Locale locale = new Java.Util.Locale(Java.Util.Locale.English.ToLanguageTag());
                    Android.Content.Res.Configuration config = new Android.Content.Res.Configuration();
                    config.Locale = locale;
                    BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
                }
            }
        }

        /// <summary>
        /// Handles exceptions which occur in the application outside the scope of where they can be trapped and handled normally
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="unobservedTaskExceptionEventArgs"></param>
        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            //prepend text to aid in identification
            ExceptionFileWriter.ToLogUnhandledException(new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception));
        }

        /// <summary>
        /// Handles exceptions which occur in the application outside the scope of where they can be trapped and handled normally
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="unhandledExceptionEventArgs"></param>
        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            //prepend text to aid in identification
            ExceptionFileWriter.ToLogUnhandledException(new Exception("CurrentDomainOnUnhandledException", unhandledExceptionEventArgs.ExceptionObject as Exception));
        }

      

        //******************************************* Start**************************

         protected override void OnStart()
        {
            base.OnStart();
            Console.WriteLine("OnStart*************************");
        }

        //******************************************* Resume************************** 
        
        protected override void OnResume()
        {
            // The scan below happens only on the first resume after OnCreate; later resumes only
            // log.
            base.OnResume();
            Console.WriteLine("OnResume*************************");

            //add sensors once when first launch up
            if (mIsAppFirstLaunch)
            {
                //if bluetooth is not turned on
                BluetoothAdapter btAdapter = BluetoothAdapter.DefaultAdapter;
                // Without an adapter, or with Bluetooth off, only a toast is shown and no scan
                // starts; the flag is still cleared below, so the scan is not retried on a later
                // resume.
                if (btAdapter == null)
                {
                    Toast.MakeText(this, GetString(Resource.String.Text_NotSupport), ToastLength.Long).Show();
                }
                else if (!btAdapter.IsEnabled)
                {
                    Toast.MakeText(this, GetString(Resource.String.Text_NotOpen), ToastLength.Long).Show();
                }
                else
                {
                    //show dialog box

                    dialog = new Android.App.Dialog(this);
                    dialog.RequestWindowFeature(-1);
                    dialog.SetContentView(mProgressDialog);
                    // Fixed pixel size for the dialog window that holds the busy indicator.
                    dialog.Window.SetLayout(600, 500);
                    mProgressDialog.IsBusy = true;
                    // Not cancelable, so back cannot close it while the scan runs; it closes on
                    // scan completion or when the timer ends.
                    dialog.SetCancelable(false);
                    dialog.Show();
                    //init add scan event
                    try
                    {
                        // The returned task is not awaited, so OnResume continues at once and
                        // starts the timer; scan failures are handled inside
                        // InitScanAndSelectSensor.
                        InitScanAndSelectSensor();
                    }
                    catch
                    {
                        Toast.MakeText(this, "Sensor could not be added", ToastLength.Short).Show();
                    }

                    //dialog shows for 10 seconds
                    TimerDelayRemoveDialog(10000);
                }

                // Cleared in every branch, so a device without Bluetooth or with it off also never
                // scans again in this activity instance.
                this.mIsAppFirstLaunch = false;
            }
        }

        /// <summary>
        /// Writes the current settings to Setting.json in the app files folder. Every sensor in
        /// SensorList gets a fresh SensorSetting under its SensorID, replacing an entry or adding
        /// one, so sensors no longer in the list keep their old entries. Throws when AppSetting was
        /// never loaded; called from OnStop.
        /// </summary>
        public void SaveSetting()
        {
            AppSettingWritter aw = new AppSettingWritter(System.IO.Path.Combine(this.ApplicationContext.FilesDir.AbsolutePath, "Setting.json"));
            if(Singleton.Instance.AppSetting == null)
            {
                throw new Exception("Invalid app setting");
            }

            foreach(SensorItem si in Singleton.Instance.SensorList)
            {
                if (Singleton.Instance.AppSetting._SensorItemDictionary.ContainsKey(si.SensorID))
                {
                    Singleton.Instance.AppSetting._SensorItemDictionary[si.SensorID] = new SensorSetting(si);
                }
                else
                {
                    Singleton.Instance.AppSetting._SensorItemDictionary.Add(si.SensorID, new SensorSetting(si));
                }
            }

            // Stamps the save time before the writer serializes the settings.
            Singleton.Instance.AppSetting.LastUpdateTime = DateTime.Now;
            aw.SaveSetting(Singleton.Instance.AppSetting);
            aw.Close();
        }

        /// <summary>
        /// The worker thread only posts the lambda to the UI thread; the await there yields, so the
        /// UI keeps running during the delay, and then the busy indicator stops and the dialog
        /// closes on the UI thread. Example: 10000 waits 10 seconds.
        /// </summary>
        private void TimerDelayRemoveDialog(int time)
        {
            new Thread(delegate ()
            {
                RunOnUiThread(async () =>
                {
                    await Task.Delay(time);
                    mProgressDialog.IsBusy = false;
                    dialog.Dismiss();
                });
            }
            ).Start();
        }

        //******************************************* Pause**************************
        
        // This is when the user leaves the app
        protected override void OnPause()
        {
            base.OnPause();
            Console.WriteLine("OnPause*************************");
        }

        //******************************************* Stop**************************

        protected override void OnStop()
        {
            base.OnStop();
            Console.WriteLine("OnStop*************************");
            // Saving on every stop keeps sensor settings when the user leaves the app.
            SaveSetting();
        }

        /// <summary>
        /// Asks once for every permission in Permissions under request code PermissionsId.
        /// </summary>
        private void CheckPermissions()
        {

            //Request Permissions From The User
            ActivityCompat.RequestPermissions(this, Permissions, PermissionsId);
        }
        /// <summary>
        /// Handles only the request sent with PermissionsId. It shows one indefinite snackbar for
        /// the first permission that was denied and for which Android still allows a rationale; its
        /// OK action asks again for all permissions of that request. Denials without a rationale
        /// show nothing, and any exception is swallowed.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                if (requestCode == PermissionsId)
                {
                    for (int i = 0; i < grantResults.Length; i++)
                    {
                        if (grantResults[i] != Android.Content.PM.Permission.Granted && ShouldShowRequestPermissionRationale(permissions[i]))
                        {
                            //Show An Informational Snackbar To Let The User Know Why Permissions Are Needed
                            Snackbar.Make(mMajorFragmentContainer, "Certain permissions are required for the app to work properly!", Snackbar.LengthIndefinite).SetAction("OK", (v) =>
                            {
                                //Request The Permissions Again
                                ActivityCompat.RequestPermissions(this, permissions, PermissionsId);
                            }).Show();

                            // One snackbar is enough, so the loop stops at the first qualifying
                            // denial.
                            break;
                        }
                    }
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// Only logs; the drawer state is saved by the Bundle-only overload further down.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState, PersistableBundle outPersistentState)
        {
            base.OnSaveInstanceState(outState, outPersistentState);
            Console.WriteLine("OnSaveInstance*************************");
        }

        //main MainActivity receives event from Sensor list Fragment

        private void MFragment1_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            // Closes the busy dialog as soon as the scan finishes, ahead of the 10 second timer,
            // then raises the activity's own scan-complete event with fresh arguments.
            mProgressDialog.IsBusy = false;
            dialog.Dismiss();
            OnSensorScanComplete(new OnSensorScanCompleteEventArgs());
        }

        private void OnShowFragment(object sender, OnShowFragmentEventArgs e)
        {
            // Tooltips belong to the outgoing fragment, so they are dismissed using its tag before
            // the current fragment changes.
            DismissToolTips(mCurrentMajorFragment.MajorFragmentTag);
            mCurrentMajorFragment = e.ShowMajorFragment;
            Console.WriteLine("current major fragment: {0}", mCurrentMajorFragment.MajorFragmentTag);

            // Menu items per fragment: homepage shows file browser, settings and help; line, bar
            // and body map plots show the MVC item and help; kinetics shows none of them; app
            // settings and file browser show file browser and settings. The mvcButton item is
            // hidden in every case. mOptionMenu must already exist.
            if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.HomepageTag))
            {
                mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.moptionMVC).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.filebrowser).SetVisible(true);
                mOptionMenu.FindItem(Resource.Id.Settings).SetVisible(true);
                mOptionMenu.FindItem(Resource.Id.moptionHelp).SetVisible(true);
            }
            else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.LineplotTag) ||
                     mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.BarplotTag) ||
                     mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.BodymapTag))
            {
                mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.moptionMVC).SetVisible(true);
                mOptionMenu.FindItem(Resource.Id.filebrowser).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.Settings).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.moptionHelp).SetVisible(true);
            }
            else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.KineticsTag))
            {
                mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.moptionMVC).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.filebrowser).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.Settings).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.moptionHelp).SetVisible(false);

            }
            else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.AppSettingTag))
            {
                mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.moptionMVC).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.filebrowser).SetVisible(true);
                mOptionMenu.FindItem(Resource.Id.Settings).SetVisible(true);
                mOptionMenu.FindItem(Resource.Id.moptionHelp).SetVisible(false);
            }
            else if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.FileBrowserTag))
            {
                mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.moptionMVC).SetVisible(false);
                mOptionMenu.FindItem(Resource.Id.filebrowser).SetVisible(true);
                mOptionMenu.FindItem(Resource.Id.Settings).SetVisible(true);
                mOptionMenu.FindItem(Resource.Id.moptionHelp).SetVisible(false);
            }
        }

        /// <summary>
        /// Swaps visible major fragments by tag. The back stack entry is named with the destination
        /// tag, which is how OnBackPressed later tells which fragment is on top.
        /// </summary>
        private void OnSwitchFragment(object sender, OnSwitchFragmentEventArgs e)
        {
            DismissToolTips(mCurrentMajorFragment.MajorFragmentTag);
            Console.WriteLine("From {0} to {1}", e.SourceFragmentTag, e.DestinationFragmentTag);
            var transaction = this.SupportFragmentManager.BeginTransaction();
            var sourceFragment = SupportFragmentManager.FindFragmentByTag(e.SourceFragmentTag);
            var destinationFragment = SupportFragmentManager.FindFragmentByTag(e.DestinationFragmentTag);
            // The current fragment changes before the commit has run, so code reading it right
            // away already sees the destination.
            mCurrentMajorFragment = (IMajorFragment)destinationFragment;
            transaction.Hide(sourceFragment);
            transaction.Show(destinationFragment);
            transaction.AddToBackStack(destinationFragment.Tag);
            transaction.Commit();
        }

        /// <summary>
        /// Same swap as OnSwitchFragment, but the source is the current major fragment; the menu
        /// uses it to reach the file browser and settings.
        /// </summary>
        private void GotoFragment(string tag)
        {
            var transaction = this.SupportFragmentManager.BeginTransaction();
            var sourceFragment = SupportFragmentManager.FindFragmentByTag(mCurrentMajorFragment.MajorFragmentTag);
            var destinationFragment = SupportFragmentManager.FindFragmentByTag(tag);
            mCurrentMajorFragment = (IMajorFragment)destinationFragment;
            transaction.Hide(sourceFragment);
            transaction.Show(destinationFragment);
            transaction.AddToBackStack(destinationFragment.Tag);
            transaction.Commit();
        }

        //this is a handler. the event is from BLE which got the new pointe
        public void handleMessage(Message msg)
        {
            // The data callback wraps TransformData[] in a JavaObjectWrapper because Message.Obj
            // holds a Java object.
            JavaObjectWrapper<TransformData[]> wrapper_e = (JavaObjectWrapper<TransformData[]>)(msg.Obj);
            TransformData[] ee = wrapper_e.Value;
            Console.WriteLine("message received in looper");
            // Batches arriving while no task runs are dropped. An open dialog fragment takes
            // precedence over the major fragment, and only one of the two receives the data.
            if (IsTaskRunning)
            {
                if (mCurrentDialogFrag != null)
                {
                    mCurrentDialogFrag.InvalidateFragment(ee);
                }
                else if (mCurrentMajorFragment != null)
                {
                    mCurrentMajorFragment.InvalidateFragment(ee);
                }
            }
        }
        
        /// <summary>
        /// Snapshot of the global plot time-line values taken when the activity is constructed;
        /// ResetPlotXaxis copies them again after they change.
        /// </summary>
        public float X_Min = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Min;
        public float X_Max = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Max;
        public float X_Range = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Range;
        public float X_Current = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Current;
        
        public void ResetPlotXaxis()
        {
            X_Min = (float)DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = (float)DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = (float)DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = (float)DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }

        /// <summary>
        /// Writes the .shpf header and one parameter block per output channel from
        /// mOuputChannelDict, so GenerateTransforms must have run and CreateNewShpfFile must have
        /// opened mShpfFile. Parameters are written in ChannelIndex order 0 to N-1, and the data
        /// callback indexes mShpfChannelList by each channel's position in the incoming data.
        /// </summary>
        public void InitShpfFile()
        {
            //shpf data headers
            int totalSampleCountOfAllChannels = 0;

            // Initialize list of all sensors' header info
            List<Shpf.ShpfChannelParameter> shpfChannelList = new List<Shpf.ShpfChannelParameter>();

            // Highest sample rate over all output channels; each channel's skip value is its own
            // rate divided by it, e.g. a 1000 Hz channel with a 2000 Hz maximum gets 0.5. Max
            // throws if there are no channels.
            double maxSampleRate = mOuputChannelDict.Values.Max(y => y.Frequency);

            for (int channelNum = 0; channelNum < mOuputChannelDict.Count; channelNum++)
            {
                // ChannelIndex was set from the consecutive pipelineOutputIndex in
                // GenerateTransforms, so each number from 0 to Count-1 matches exactly one
                // channel.
                TrignoChannel trignoChannel = mOuputChannelDict.Values.Where(x => x.ChannelIndex == channelNum).FirstOrDefault();
                //load data in the whole list of channel
                Shpf.ShpfChannelParameter shpfChannel = new Shpf.ShpfChannelParameter(
                     channelNum,                                   //channel index 0-(N-1)
                     trignoChannel.Gain,                           //This should be the Gain that came out of the sensor
                     0,                                            //center voltage counts
                     1,                                            //lsb as voltage
                     0,                                            //voltage offset
                     1000,                                         //active client port
                     channelNum,                                   //reference channel 0-(N-1)
                     trignoChannel.MinValue,                       //min value
                     trignoChannel.MaxValue,                       //max value
                     trignoChannel.Frequency,                      //sample rate
                     maxSampleRate,                                //max sample rate
                     trignoChannel.Frequency / maxSampleRate,      //channel skip: Rate/Capture Rate
                     channelNum,                                   //averaging window width 0-(N-1)
                     channelNum,                                   //first continuous average sample set 0-(N-1)
                     true,                                         //armed: ALWAYS TRUE
                     true,                                         //imported: ALWAYS TRUE
                     -1,                                           //lve parent
                     0,                                            //frequency
                     trignoChannel.SamplesPerFrame,                //channel width
                     trignoChannel.ParentName + ": " + trignoChannel.ChannelName,   //name
                     trignoChannel.Unit,                           //unit of measure
                     "Trigno BT",                                  //capture hardware
                     Shpf.Global.HpfChannelType.Analog,            //channel type
                     Shpf.Global.ChannelDataType.Float,            //data type
                     "Start Trigger",
                     "Stop Trigger",
                     DateTime.Now.ToString());
                
                // SamplesPerFrame is summed into the header's total column count, e.g. two
                // channels with 13 and 2 samples per frame give 15.
                shpfChannelList.Add(shpfChannel);
                totalSampleCountOfAllChannels = totalSampleCountOfAllChannels + trignoChannel.SamplesPerFrame;
            }

            // Kept for the data callback, which reads each channel's ChannelWidth to slice frames.
            this.mShpfChannelList = shpfChannelList;

            //Create File Header
            //Const total cols, Capture rate must match sample rate
            mShpfHeader = new Shpf.ShpfHeader(Shpf.Global.ShpfProcessorType.Trigno_IM_WIFI, Shpf.Global.ShpfDataSource.CaptureBinary, shpfChannelList.Count, totalSampleCountOfAllChannels);

            // The file must exist before the header goes in; StartRecord calls CreateNewShpfFile
            // first.
            if (mShpfFile == null)
            {
                throw new NullReferenceException("Shpf File is Null");
            }
            //create header and channel param in the shpf file and hpf file
            mShpfFile.WriteHeader(mShpfHeader);

            //Add Sensors in the shpsf fie and hpf file
            mShpfFile.WriteParameterList(mShpfChannelList);
        }

        //Function to return channel information from each sensors.
        public string[] GetChannelName(BTCompConfig someconfig, string name, int sensorIndex, int count)
        {
            // Letter suffix for multiplexed channels; it is not reset per channel, so two channels
            // with two sub-channels each get A, B, C and D.
            char character = 'A';
            String[] output = new String[count];
            int channelIndexStart = 0;
            // Returns null when the component is unavailable; GenerateTransforms calls it only for
            // available components.
            if (someconfig.IsComponentAvailable())
            {
                for (int i = 0; i < someconfig.NumChannels; i++)
                {
                    if (someconfig.IsChannelAvailable(i))
                    {
                        // Operation types 0 to 3 map to named categories; any other value is
                        // labeled RAW.
                        int componentChanCategory = someconfig.GetChanOperationType(i);
                        string category = "";
                        switch (componentChanCategory)
                        {
                            case 0: category = "EMG"; break;
                            case 1: category = "ArithmeticMean"; break;
                            case 2: category = "EMG RMS"; break;
                            case 3: category = "FFT"; break;
                            default: category = "RAW"; break;
                        }

                        // The sensor name picks the naming style, checked in this order: a name
                        // containing 16 or 17 gives every multiplexed sub-channel a letter, such
                        // as EMG 3.A; one containing 14 or 18 repeats a plain name, such as EMG 3.
                        // Any other name adds no entries for these channels, which the count check
                        // below then reports.
                        if (name.IndexOf("16", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("17", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            var totalChannelInR = someconfig.GetChanMultiplex(i);
                            for (int j = 0; j < totalChannelInR; j++)
                            {
                                output[channelIndexStart] = category + " " + sensorIndex + "." + character;
                                channelIndexStart++;
                                character++;
                            }
                        }
                        else if (name.IndexOf("14", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("18", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            var totalChannelInR = someconfig.GetChanMultiplex(i);
                            for (int j = 0; j < totalChannelInR; j++)
                            {
                                output[channelIndexStart] = category + " " + sensorIndex;
                                channelIndexStart++;
                            }
                        }
                    }
                }

                // Motion channels follow in a fixed order: three accelerometer axes, three gyro
                // axes, three magnetometer axes, then five quaternion values.
                if (someconfig.IsAccEnabled)
                {
                    output[channelIndexStart] = "Acc " + sensorIndex + ".X";
                    channelIndexStart++;
                    output[channelIndexStart] = "Acc " + sensorIndex + ".Y";
                    channelIndexStart++;
                    output[channelIndexStart] = "Acc " + sensorIndex + ".Z";
                    channelIndexStart++;
                }

                if (someconfig.IsGyroEnabled)
                {
                    output[channelIndexStart] = "Gyro " + sensorIndex + ".X";
                    channelIndexStart++;
                    output[channelIndexStart] = "Gyro " + sensorIndex + ".Y";
                    channelIndexStart++;
                    output[channelIndexStart] = "Gyro " + sensorIndex + ".Z";
                    channelIndexStart++;
                }

                if (someconfig.IsMagEnabled)
                {
                    output[channelIndexStart] = "Mag " + sensorIndex + ".X";
                    channelIndexStart++;
                    output[channelIndexStart] = "Mag " + sensorIndex + ".Y";
                    channelIndexStart++;
                    output[channelIndexStart] = "Mag " + sensorIndex + ".Z";
                    channelIndexStart++;
                }

                // These five quaternion entries, W, X, Y, Z and Accuracy, are the last five
                // channels that GenerateTransforms treats as orientation.
                if (someconfig.IsOrientationEnabled)
                {
                    output[channelIndexStart] = "Quat " + sensorIndex + ".W";
                    channelIndexStart++;
                    output[channelIndexStart] = "Quat " + sensorIndex + ".X";
                    channelIndexStart++;
                    output[channelIndexStart] = "Quat " + sensorIndex + ".Y";
                    channelIndexStart++;
                    output[channelIndexStart] = "Quat " + sensorIndex + ".Z";
                    channelIndexStart++;
                    output[channelIndexStart] = "Quat " + sensorIndex + ".Accuracy";
                    channelIndexStart++;

                }

                // A total different from count only shows a toast; producing more names than count
                // throws at the array write before reaching here. Example: sensor index 3, a
                // 16-type name, one EMG channel multiplexed once and the accelerometer on gives
                // EMG 3.A, Acc 3.X, Acc 3.Y, Acc 3.Z for a count of 4.
                if (channelIndexStart != count)
                {
                    Toast.MakeText(this, "Error: Channel mismatch", ToastLength.Short).Show();
                }

                return output;
            }
            return null;
        }


        /// <summary>
        /// Rebuilds pipeline 0's transforms and the output configuration from the selected
        /// components. It resets the three per-channel dictionaries and clears existing transforms
        /// so repeated calls do not stack them, counts output channels in a first pass, then adds a
        /// transform per component in a second pass. Each output channel is mapped to a Guid that
        /// keys mOuputChannelDict and both drop counters, and output indices run consecutively in
        /// component order.
        /// </summary>
        public override OutputConfig GenerateTransforms()
        {
            mDataLineIndexDictionary = new Dictionary<Guid, int>();
            mDataDropIndexDictionary = new Dictionary<Guid, int>();
            mOuputChannelDict = new Dictionary<Guid, TrignoChannel>();

            //init the whole list by clear the list in transform manager
            if (PipelineController.Instance.PipelineIds[0].TransformManager.TransformList.Count > 0)
            {
                PipelineController.Instance.PipelineIds[0].TransformManager.TransformList.Clear();
            }

            //check the total channel counts for output configuration
            int totalInputChannelCount = 0;
            int additionalChannelCounts = 0;
            for (int i = 0; i < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; i++)
            {
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].State == SelectionState.Selected)
                {
                    BTCompConfig config = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].Configuration;
                    if (config.IsComponentAvailable())
                    {
                        totalInputChannelCount += PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].BtChannels.Count;
                        // With orientation shown as pitch, roll and yaw, the five orientation
                        // channels are replaced by three outputs. Example: 9 Bluetooth channels
                        // give 4 data plus 3 angle outputs, 7 in all.
                        if (config.IsOrientationEnabled && Singleton.Instance.AppSetting.IsPitchRollYawDisplay)
                        {
                            totalInputChannelCount -= 5;
                            additionalChannelCounts += 3;
                        }
                    }
                }
            }
   

            //Create the outputconfig for pipeline creation
            OutputConfig outputConfig = new OutputConfig();
            outputConfig.NumChannels = totalInputChannelCount + additionalChannelCounts;
            // Output index shared by all components; it becomes each TrignoChannel's ChannelIndex,
            // which InitShpfFile relies on.
            int pipelineOutputIndex = 0;

            //load the dictonary for channels
            for (int comIndex = 0; comIndex < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; comIndex++)
            {
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].State == SelectionState.Selected)
                {
                    // The selected component must have a SensorItem with the same ID in
                    // SensorList; First throws otherwise.
                    SensorItem sensorItem = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].Id));
                    // An empty alias falls back to the sensor name.
                    string aliasName = string.IsNullOrEmpty(sensorItem.AliasName) ? sensorItem.SensorName : sensorItem.AliasName;

                    BTCompConfig config = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].Configuration;
                    if (config.IsComponentAvailable())
                    {
                        int channelCount = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels.Count;
                        var channelNames = GetChannelName(config, sensorItem.Sensor.Name, sensorItem.SensorIndex, channelCount);
                       

                        // Same condition as the counting pass, so the mapped channels add up to
                        // outputConfig.NumChannels.
                        if (config.IsOrientationEnabled & Singleton.Instance.AppSetting.IsPitchRollYawDisplay)
                        {
                            // At least the five orientation channels must be present for this
                            // layout; with fewer, the setup is aborted with an exception.
                            if (channelCount < 5)
                            {
                                throw new Exception("Invalid Orientation setting");
                            }

                            // Channels before the last five are ordinary data and pass through a
                            // raw transform one to one.
                            int totalDataChannelCount = channelCount - 5;
                            // Normal comps
                            if (totalDataChannelCount > 0)
                            {
                                // Raw transform with as many inputs as outputs; each output copies
                                // its input's frame interval, samples per frame and unit.
                                TransformRawData tempTransformRawData = new TransformRawData(totalDataChannelCount, totalDataChannelCount);
                                PipelineController.Instance.PipelineIds[0].TransformManager.AddTransform(tempTransformRawData);

                                for (int i = 0; i < totalDataChannelCount; i++)
                                {
                                    ChannelBt tempChanBt = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[i];
                                    ChannelTransform tempChanT = new ChannelTransform(tempChanBt.FrameInterval,
                                                                                    tempChanBt.SamplesPerFrame,
                                                                                    PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[i].Unit);
                                    PipelineController.Instance.PipelineIds[0].TransformManager.AddInputChannel(tempTransformRawData, tempChanBt);
                                    PipelineController.Instance.PipelineIds[0].TransformManager.AddOutputChannel(tempTransformRawData, tempChanT);
                                    Guid guid_i = outputConfig.MapOutputChannel(pipelineOutputIndex, tempChanT);
                                    // The TrignoChannel keeps the Guid, display name, owning
                                    // sensor, alias, output index, rate, frame size, type, unit,
                                    // range and gain; InitShpfFile reads these when it writes the
                                    // file header.
                                    mOuputChannelDict.Add(guid_i, new TrignoChannel(guid_i, channelNames[i], sensorItem.SensorID, aliasName, pipelineOutputIndex, tempChanBt.SampleRate, tempChanBt.SamplesPerFrame, (TrignoChannelTypes)tempChanBt.Type, tempChanBt.Unit, tempChanBt.MinValue, tempChanBt.MaxValue, tempChanBt.Gain));
                                    // Both counters start at zero for every channel, so
                                    // CalculateDropFrames and the data callback find matching
                                    // keys.
                                    mDataLineIndexDictionary.Add(guid_i, 0);
                                    mDataDropIndexDictionary.Add(guid_i, 0);
                                    pipelineOutputIndex++;
                                }
                            }


                            // Orientation
                            TransformOrientationData tempTransformOrientationData = new TransformOrientationData(4, 3);
                            // The orientation transform takes four inputs and produces three
                            // outputs.
                            PipelineController.Instance.PipelineIds[0].TransformManager.AddTransform(tempTransformOrientationData);

                            // Inputs are the channels at count-5 to count-2, the W, X, Y and Z
                            // quaternion values in GetChannelName's order; the Accuracy channel at
                            // count-1 is not fed in.
                            ChannelBt tempChanBtW = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[channelCount - 5];
                            ChannelBt tempChanBtX = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[channelCount - 4];
                            ChannelBt tempChanBtY = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[channelCount - 3];
                            ChannelBt tempChanBtZ = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[channelCount - 2];

                            // The three outputs reuse the frame timing of W, X and Y with unit
                            // Steps.
                            ChannelTransform tempChanTW = new ChannelTransform(tempChanBtW.FrameInterval, tempChanBtW.SamplesPerFrame, Units.Steps);
                            ChannelTransform tempChanTX = new ChannelTransform(tempChanBtX.FrameInterval, tempChanBtX.SamplesPerFrame, Units.Steps);
                            ChannelTransform tempChanTY = new ChannelTransform(tempChanBtY.FrameInterval, tempChanBtY.SamplesPerFrame, Units.Steps);

                            PipelineController.Instance.PipelineIds[0].TransformManager.AddInputChannel(tempTransformOrientationData, tempChanBtW);
                            PipelineController.Instance.PipelineIds[0].TransformManager.AddInputChannel(tempTransformOrientationData, tempChanBtX);
                            PipelineController.Instance.PipelineIds[0].TransformManager.AddInputChannel(tempTransformOrientationData, tempChanBtY);
                            PipelineController.Instance.PipelineIds[0].TransformManager.AddInputChannel(tempTransformOrientationData, tempChanBtZ);

                            PipelineController.Instance.PipelineIds[0].TransformManager.AddOutputChannel(tempTransformOrientationData, tempChanTW);
                            PipelineController.Instance.PipelineIds[0].TransformManager.AddOutputChannel(tempTransformOrientationData, tempChanTX);
                            PipelineController.Instance.PipelineIds[0].TransformManager.AddOutputChannel(tempTransformOrientationData, tempChanTY);


                            // Outputs are named Pitch, Roll and Yaw with the sensor index, in that
                            // order, each with a fixed range of -180 to 180 and gain 1.
                            Guid guid_i1 = outputConfig.MapOutputChannel(pipelineOutputIndex, tempChanTW);
                            mOuputChannelDict.Add(guid_i1, new TrignoChannel(guid_i1, ("Pitch " + sensorItem.SensorIndex), sensorItem.SensorID, aliasName, pipelineOutputIndex, tempChanBtW.SampleRate, tempChanBtW.SamplesPerFrame, TrignoChannelTypes.PitchRollYaw, Units.Steps, -180, 180, 1));
                            mDataLineIndexDictionary.Add(guid_i1, 0);
                            mDataDropIndexDictionary.Add(guid_i1, 0);
                            pipelineOutputIndex++;

                            Guid guid_i2 = outputConfig.MapOutputChannel(pipelineOutputIndex, tempChanTX);
                            mOuputChannelDict.Add(guid_i2, new TrignoChannel(guid_i2, ("Roll " + sensorItem.SensorIndex), sensorItem.SensorID, aliasName, pipelineOutputIndex, tempChanBtX.SampleRate, tempChanBtX.SamplesPerFrame, TrignoChannelTypes.PitchRollYaw, Units.Steps, -180, 180, 1));
                            mDataLineIndexDictionary.Add(guid_i2, 0);
                            mDataDropIndexDictionary.Add(guid_i2, 0);
                            pipelineOutputIndex++;

                            Guid guid_i3 = outputConfig.MapOutputChannel(pipelineOutputIndex, tempChanTY);
                            mOuputChannelDict.Add(guid_i3, new TrignoChannel(guid_i3, ("Yaw " + sensorItem.SensorIndex), sensorItem.SensorID, aliasName, pipelineOutputIndex, tempChanBtY.SampleRate, tempChanBtY.SamplesPerFrame, TrignoChannelTypes.PitchRollYaw, Units.Steps, -180, 180, 1));
                            mDataLineIndexDictionary.Add(guid_i3, 0);
                            mDataDropIndexDictionary.Add(guid_i3, 0);
                            pipelineOutputIndex++;
                        }
                        else
                        {
                            // Without the pitch, roll and yaw display, every channel, orientation
                            // included, passes through one raw transform.
                            TransformRawData tempTransformRawData = new TransformRawData(channelCount, channelCount);
                            PipelineController.Instance.PipelineIds[0].TransformManager.AddTransform(tempTransformRawData);

                            //Read out counts, frame interval, samples per frame for each channel
                            for (int i = 0; i < channelCount; i++)
                            {
                                ChannelBt tempChanBt = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[i];
                                ChannelTransform tempChanT = new ChannelTransform(tempChanBt.FrameInterval,
                                                                                tempChanBt.SamplesPerFrame,
                                                                                PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[comIndex].BtChannels[i].Unit);
                                PipelineController.Instance.PipelineIds[0].TransformManager.AddInputChannel(tempTransformRawData, tempChanBt);
                                PipelineController.Instance.PipelineIds[0].TransformManager.AddOutputChannel(tempTransformRawData, tempChanT);
                                Guid guid_i = outputConfig.MapOutputChannel(pipelineOutputIndex, tempChanT);
                                mOuputChannelDict.Add(guid_i, new TrignoChannel(guid_i, channelNames[i], sensorItem.SensorID, aliasName, pipelineOutputIndex, tempChanBt.SampleRate, tempChanBt.SamplesPerFrame, (TrignoChannelTypes)tempChanBt.Type, tempChanBt.Unit, tempChanBt.MinValue, tempChanBt.MaxValue, tempChanBt.Gain));
                                mDataLineIndexDictionary.Add(guid_i, 0);
                                mDataDropIndexDictionary.Add(guid_i, 0);
                                pipelineOutputIndex++;
                            }
                        }
                    }
                }
            }

            return outputConfig;
        }

        /// <summary>
        /// Runs for each batch from the pipeline. It cleans and counts the batch, refreshes the
        /// drop rates, writes frames while recording, and posts the batch to the UI thread.
        /// </summary>
        private void MPipelineController_CollectionDataReady(object sender, ComponentDataReadyEventArgs e)
        {
            Console.WriteLine("received data channel:{0}", e.Data.Length);

            // Within each channel, lost samples become zero; the channel counts once as received
            // and once as dropped when lostFrame is still true after the loop, that is when its
            // last sample is flagged.
            for (int i = 0; i < e.Data.Length; i++)
            {
                bool lostFrame = false;
                for (int j = 0; j < e.Data[i].Data.Count; j++)
                {
                    //temporary solution for missing data: set the value to 0
                    e.Data[i].Data[j] = e.Data[i].IsLostData[j] ? 0 : e.Data[i].Data[j];
                    lostFrame = e.Data[i].IsLostData[j];
                }

                if (lostFrame)
                {
                    TotalNoOfDropPackets++;
                    // Channels are keyed by the Guids from GenerateTransforms; an Id not mapped
                    // there would throw on these indexers.
                    mDataDropIndexDictionary[e.Data[i].Id] += 1;
                }
                mDataLineIndexDictionary[e.Data[i].Id] += 1;

            }

            //calculate drop frame rates
            mDataDropRates = CalculateDropFrames();


            //write the data into the hpfFile
            if (IsRecordRunning)
            {
                // Each batch is written as two frames; frame j takes ChannelWidth samples from
                // each channel starting at j times ChannelWidth. Example: width 13 takes samples 0
                // to 12 for the first frame and 13 to 25 for the second.
                int numOfAssignedLoop = 2;
                lock (DataTransmitLock)
                {
                    Console.WriteLine("Collection Data Ready");

                    // The flag is checked again under the lock, so once StopRecord has finished
                    // the file no further frames are written.
                    for (int j = 0; IsRecordRunning && j < numOfAssignedLoop; j++)
                    {
                        List<float> data = new List<float>();

                        int max = e.Data.Select(a => a.Data.Count).Max();
                        var maxList = e.Data.Where(a => a.Data.Count == max).ToList();
                        for (int i = 0; i < e.Data.Length; i++)
                        {
                            List<double> oneSensorRawData = e.Data[i].Data;

                            //sample one channel in a input sample
                            data.AddRange(oneSensorRawData.GetRange(j * mShpfChannelList[i].ChannelWidth, mShpfChannelList[i].ChannelWidth).Select(x => (float)x));
                        }
                        // One frame holds every channel's slice in e.Data order, which has to
                        // match the parameter order written by InitShpfFile.
                        mShpfFile.WriteDataFrame(data.ToArray());
                    }
                }
            }
            //output the data into the list used for display
            Message msg = Message.Obtain();
            // The batch goes to the UI thread through mHandler, and handleMessage passes it to the
            // visible fragment.
            msg.Obj = new JavaObjectWrapper<TransformData[]>(e.Data);
            mHandler.SendMessage(msg);
        }

        private void MPipelineController_CollectionStarted(object sender, CollectionStartedEvent e)
        {
            Console.WriteLine("Collection Data Start");
            // Setting the flag lets handleMessage forward data to fragments.
            IsTaskRunning = true;
            OnTaskStart(new TaskStartEventArgs());
        }

        private void MPipelineController_CollectionComplete(object sender, CollectionCompleteEvent e)
        {
            Console.WriteLine("Collection Data Complete");
            IsTaskRunning = false;

            //clear the transformlist as we have to regenerate outputconfig
            PipelineController.Instance.PipelineIds[0].DisarmPipeline();

            //stop write file when the sensor is stopped
            if (IsRecordRunning)
            {
                // An active recording is closed here too, so a stream that ends while recording
                // still gets its file finished and the save or rename step.
                StopRecord();
                IsRecordRunning = false;
            }

            OnTaskComplete(new TaskCompleteEventArgs());
        }

        /// <summary>
        /// Drop rate per channel as a percentage rounded to two decimals: drops divided by received
        /// packets, times 100. Example: 3 dropped of 400 received gives 0.75. The result is a new
        /// dictionary keyed like mDataLineIndexDictionary.
        /// </summary>
        private Dictionary<Guid, float> CalculateDropFrames()
        {
            Dictionary<Guid, float> rt = new Dictionary<Guid, float>();
            foreach (var entry in mDataLineIndexDictionary)
            {
                Guid gid = entry.Key;
                double sum = entry.Value;
                try
                {
                    // Dropped and received counts come from the two dictionaries that
                    // GenerateTransforms fills with the same keys.
                    rt.Add(gid, (float)Math.Round((mDataDropIndexDictionary[gid] / sum) * 100, 2));
                }
                catch
                {
                    rt[gid] = (float)Math.Round((mDataDropIndexDictionary[gid] / sum) * 100, 2);
                }
            }

            return rt;
        }

        /// <summary>
        /// Asks for a new name for the finished recording at src. Save renames the file, keeps the
        /// old name for empty input, ensures a .shpf ending and may open the summary dialog on the
        /// new path; Discard deletes the file and gives its run number back.
        /// </summary>
        public void RenameDialog(Android.Content.Context context, string src)
        {
            var renameDialog = new Android.App.AlertDialog.Builder(context);
            var userInput = new EditText(context);
            // Takes the part after the last slash and drops its last five characters, the .shpf
            // extension. Example: a path ending in Run3.shpf gives Run3.
            string selectedInput = src.Substring(src.LastIndexOf("/") + 1);
            selectedInput = selectedInput.Substring(0,selectedInput.Length-5);
            userInput.Text = selectedInput;
            userInput.Focusable = true;
            userInput.FocusableInTouchMode = true;
            renameDialog.SetView(userInput);

            renameDialog.SetTitle(GetString(Resource.String.Text_RenameFile));
            renameDialog.SetPositiveButton(GetString(Resource.String.Text_Save), (sederalert, args) =>
            {
                string saveAs = userInput.Text;
                if(string.IsNullOrEmpty(userInput.Text))
                {
                    saveAs = selectedInput;
                }
                // Names typed without the extension get it appended, e.g. Trial becomes
                // Trial.shpf.
                if (!saveAs.EndsWith(".shpf"))
                {
                    saveAs = saveAs + ".shpf";
                }
                // RenameFileName returns the new path, which the summary dialog opens.
                String renameSrc = FileUtils.RenameFileName(src, saveAs);
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.Text_FileSave) + saveAs, ToastLength.Long).Show();
                renameDialog.Dispose();

                // The summary dialog appears only when enabled in settings and cannot be cancelled
                // by tapping outside.
                if (Singleton.Instance.AppSetting.IsShowSummary)
                {
                    var ft = FragmentManager.BeginTransaction();
                    RangeViewerDialog2 df = new RangeViewerDialog2(this, renameSrc.ToString())
                    {
                        Cancelable = false
                    };
                    df.Show(ft, "range viewer dialog");
                } 
            });

            renameDialog.SetNegativeButton(GetString(Resource.String.Text_Discard), (sederalert, args) =>
            {
                Java.IO.File fileDelete = new Java.IO.File(src);
                fileDelete.Delete();
                String path = Singleton.Instance.AppSetting._FavouriteDataLocation;
                // CreateNewShpfFile raised RunIndex after naming this file, so lowering it lets
                // the next recording reuse the discarded number. Example: recording Run3 left
                // RunIndex at 4; discarding sets it back to 3.
                Singleton.Instance.AppSetting._FileRecordDictionary[path].RunIndex--;

                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.Text_FileDeleted), ToastLength.Long).Show();
                renameDialog.Dispose();
            });
            renameDialog.Show();
        }

        /// <summary>
        /// Reads the first line of one embedded license resource and the whole of another, builds
        /// the Delsys device source from them, takes its Bluetooth data source and registers it as
        /// a pipeline.
        /// </summary>
        public void InitTrignoBT()
        {
            var asm = System.Reflection.Assembly.GetExecutingAssembly();

            string key;
            // The resource stream is disposed at the end of the using block, after the line has
            // been read.
            using (Stream key_stream = asm.GetManifestResourceStream("TrignoAvantiAndroid.gtxkey.lic"))
            {
                key = new StreamReader(key_stream).ReadLine();
            }

            var names = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames();

            string dlcl;
            using (Stream dlcl_stream = asm.GetManifestResourceStream("TrignoAvantiAndroid.gtxlicense.lic"))
            {
                dlcl = new StreamReader(dlcl_stream).ReadToEnd();
            }

            //  DeviceSource defines a "hardware source of data"
            DelsysAPI.DelsysDevices.DeviceSource ds = new DelsysAPI.Android.DeviceSourcePortable(key, dlcl);
            // Pull a datasource pipeline for Bluetooth - NOTE: Pipelines are defined hardware-collection-software data streams.
            DelsysAPI.DelsysDevices.IDelsysDevice objDevice = ds.GetDataSource(DelsysAPI.DelsysDevices.SourceType.BluetoothVersion2);

            // Adds the device as pipeline 0 and subscribes this activity to its collection events.
            LoadDataSource(objDevice);
        }

        /// <summary>
        /// Scans with pipeline 0; a false result shows a toast and any exception is only logged, so
        /// callers never see a failure.
        /// </summary>
        public async Task InitScanAndSelectSensor()
        {
            try
            {
                var result = await PipelineController.Instance.PipelineIds[0].Scan();
                if (result != true)
                {
                    Toast.MakeText(Android.App.Application.Context, "wrong", ToastLength.Long).Show();
                }
            }
            catch (System.Exception)
            {
                Console.WriteLine("scan exception");
            }
        }

        // Load data from data source to device pipeline
        public void LoadDataSource(DelsysAPI.DelsysDevices.IDelsysDevice ds)
        {
            // The pipeline added here is the one every other member reaches as PipelineIds[0].
            PipelineController.Instance.AddPipeline(ds);

            mPipeline = PipelineController.Instance.PipelineIds[0];

            mComponentManager = PipelineController.Instance.PipelineIds[0].TrignoBtManager;
            mTransformManager = PipelineController.Instance.PipelineIds[0].TransformManager;

            //activate delegates for phone to begin capturing data
            mPipeline.CollectionComplete += MPipelineController_CollectionComplete;
            // These three handlers drive the task and recording flow: started sets IsTaskRunning;
            // data ready counts, records and forwards; complete disarms the pipeline and closes
            // any recording.
            mPipeline.CollectionStarted += MPipelineController_CollectionStarted;
            mPipeline.CollectionDataReady += MPipelineController_CollectionDataReady;
        }

        /// <summary>
        /// Replaces all trace listeners with one that writes logfile.txt in the public Downloads
        /// folder; FileMode.Create empties an existing log.
        /// </summary>
        public void InitTrace()
        {
            Trace.Listeners.Clear();

            string pathLogfile = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            string fnLogfile = "logfile.txt";
            // add text tracelistener to write to text file
            TextWriterTraceListener TextLogger = new TextWriterTraceListener(new FileStream(Path.Combine(pathLogfile, fnLogfile), FileMode.Create, FileAccess.ReadWrite));
            TextLogger.Name = "TextLogger";
            TextLogger.TraceOutputOptions = TraceOptions.DateTime
                                           | TraceOptions.ThreadId;

            Trace.Listeners.Add(TextLogger);
            // AutoFlush writes every trace line to the file at once.
            Trace.AutoFlush = true;
        }

        /// <summary>
        /// Formats with the invariant culture for the trace log; the console copy formats with the
        /// current culture.
        /// </summary>
        public void TraceWriteline(string s, params object[] args)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, s, args));
            System.Console.WriteLine(s, args);
        }
        /// <summary>
        /// Hands a log file handle to pipeline 0.
        /// </summary>
        public void GetLogHandle(DelsysAPI.DelsysDevices.IFileThing fileHandle)
        {
            PipelineController.Instance.PipelineIds[0].InitLogFile(fileHandle);
        }

        /// <summary>
        /// Resets the current file record's run index to 0 and makes sure the favourite data folder
        /// exists, then returns that folder's path.
        /// </summary>
        public string InitDataHandle()
        {
            Singleton.Instance.AppSetting.CurrentFileRecord.RunIndex = 0;//reset the runindex to 0

            string defaultPath = Singleton.Instance.AppSetting._FavouriteDataLocation;

            //create folder is that folder didn't exit
            Java.IO.File defaultFile = new Java.IO.File(defaultPath);
            if (!defaultFile.Exists())
            {
                defaultFile.Mkdirs();
            }
            return defaultPath;
        }



        //method to create a new shpf to save the data wrote into hpf file
        public void CreateNewShpfFile()
        {
            //use the specified method for defaull data location
            string defaultPath = Singleton.Instance.AppSetting._FavouriteDataLocation;

            //create folder is that folder didn't exit
            Java.IO.File defaultFile = new Java.IO.File(defaultPath);
            // Mkdirs also creates missing parent folders of the favourite location.
            if (!defaultFile.Exists())
            {
                defaultFile.Mkdirs();
            }

            //get path of current file
            _CurrentFilePath = Path.Combine(defaultPath, String.Format("Run{0}.shpf", Singleton.Instance.AppSetting._FileRecordDictionary[defaultPath].RunIndex));
            // The file is named with RunIndex before it is raised, so a folder's runs are named
            // Run0.shpf, Run1.shpf and so on; the folder must already have an entry in
            // _FileRecordDictionary.
            Singleton.Instance.AppSetting._FileRecordDictionary[defaultPath].RunIndex++;

            // FileMode.Create overwrites a file of the same name.
            mFileStream = new FileStream(_CurrentFilePath, FileMode.Create, FileAccess.ReadWrite);
            mShpfFile = new Shpf.ShpfFile(mFileStream);
        }

        //main activity receives event from Sensor list Fragment

        private void MFragment1_mOnListViewHidden(object sender, OnListViewCloseEventArgs e)
        {
            Console.WriteLine(" fragment close/hiddedn is handled by main activity");
            Console.WriteLine("data is  updated");
            String info = "Selected Sensor:" + "\r\n";
            foreach (SensorItem item in Singleton.Instance.SensorList)
            {
                if (item.IsSelected)
                {
                    info += "index" + item.ButtonText + "\r\n";
                }
            }
            int slectedCounts = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;

            // Once the sensor list closes, the current major fragment re-checks itself against the
            // new selection.
            if (mCurrentMajorFragment != null)
            {
                mCurrentMajorFragment.SelfCheck();
            }
        }

        /// <summary>
        /// Touches on the plotting layout go to the gesture detector; then the file browser and
        /// settings items lose any action view and the current fragment's help tooltips are
        /// dismissed.
        /// </summary>
        private void MPlottingLayout_Touch(object sender, View.TouchEventArgs e)
        {
            Console.WriteLine("******Plotting Touch Event***********");
            mGestureDetector.OnTouchEvent(e.Event);

            filebrowser.SetActionView(null);
            settings.SetActionView(null);
            DismissToolTips(mCurrentMajorFragment.MajorFragmentTag);
        }

        /// <summary>
        /// Positions 0 and 1 and any unlisted position open the sensor list layer; Tool and Help do
        /// nothing.
        /// </summary>
        private void MLeftDrawer_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = mItems[e.Position];
            Console.WriteLine("******************************");
            switch (e.Position)
            {
                //sensor
                case 0:
                    ShowFragment(mFragment1);
                    break;
                case 1:
                    ShowFragment(mFragment1);
                    break;
                case 2:
                    break;
                //help
                case 3:
                    break;
                default:
                    ShowFragment(mFragment1);
                    break;
            }
        }

        /// <summary>
        /// Every menu selection first dismisses the current fragment's help tooltips; handled items
        /// return true, others go to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            DismissToolTips(mCurrentMajorFragment.MajorFragmentTag);

            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // When a drawer-layer fragment is visible, ShowFragment with that same
                    // fragment hides it before the toggle handles the drawer.
                    if (mCurrentDrawableFragment != null && !mCurrentDrawableFragment.IsHidden)
                    {
                        ShowFragment(mCurrentDrawableFragment);
                    }
                    mDrawerToggle.OnOptionsItemSelected(item);
                    return true;
                //MVC
                case Resource.Id.moptionMVC:
                    if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.LineplotTag) ||
                        mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.BarplotTag) ||
                        mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.BodymapTag))
                    {
                        ((BasePlotFragment)mCurrentMajorFragment).PopMVCSettingDialog();
                    }
                    break;

                //filebrowser
                case Resource.Id.filebrowser:
                    // The file browser is reached only from homepage or app settings, and settings
                    // only from homepage or file browser, the same fragments for which
                    // OnShowFragment makes these items visible.
                    if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.HomepageTag) ||
                        mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.AppSettingTag))
                    {
                        GotoFragment(FragmentTag.FileBrowserTag);
                    }
                    break;
                //Setting
                case Resource.Id.Settings:
                    if (mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.HomepageTag) ||
                        mCurrentMajorFragment.MajorFragmentTag.Equals(FragmentTag.FileBrowserTag))
                    {
                        GotoFragment(FragmentTag.AppSettingTag);
                    }
                    break;
                //help
                case Resource.Id.moptionHelp:
                    ShowToolTip_asHelp(mCurrentMajorFragment.MajorFragmentTag);
                    Toast.MakeText(this, GetString(Resource.String.Message_Tooltip), ToastLength.Long).Show();
                    break;
                default:
                    return base.OnOptionsItemSelected(item);

            }
            return true;
        }

        /// <summary>
        /// Finds the toolbar's navigation button among its direct children: the type must be
        /// exactly ImageButton and the drawable the same object as the navigation icon. Returns
        /// null when none matches.
        /// </summary>
        private ImageButton getToolbarNavigationButton()
        {
            int childCount = mToolbar.ChildCount;
            for (int i = 0; i < childCount; i++)
            {
                View child = mToolbar.GetChildAt(i);

                // An exact type comparison, so subclasses of ImageButton are not matched.
                if (child.GetType() == typeof(ImageButton))
                {
                    ImageButton btn = (ImageButton)child;
                    if (btn.Drawable == mToolbar.NavigationIcon)
                    {
                        return btn;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Shows help tooltips for the given fragment under the indefinite help snackbar.
        /// ToolTip.Builder tooltips go through _toolTipsManager and are later dismissed by anchor;
        /// Tooltip.Builder ones are collected in tooltip_list. Homepage, line plot, bar plot and
        /// body map have their own sets; any other tag gets a toast.
        /// </summary>
        private void ShowToolTip_asHelp(string fragment_tag)
        {
            ShowSnackbar();
            if (fragment_tag.Equals(FragmentTag.HomepageTag))
            {
                
                var rect1 = new Android.Graphics.Rect();
                var rect2 = new Android.Graphics.Rect();
                var rect3 = new Android.Graphics.Rect();
                var rect4 = new Android.Graphics.Rect();

                // The hidden mvcButton item is made visible so it can anchor the MVC help tooltip;
                // DismissToolTips hides it again.
                mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(true);

                // Homepage tooltips anchor on the four homepage buttons inside mPlottingLayout;
                // DismissToolTips removes them by the same four anchors.
                ToolTip.Builder builder = new ToolTip.Builder(this, mHomepageFragment.mPlotButton, mPlottingLayout, GetString(Resource.String.Help_Homepage_Plot), ToolTip.PositionAbove);
                mHomepageFragment.mPlotButton.GetGlobalVisibleRect(rect1);
                builder.SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"));
                builder.SetTextColor(Android.Graphics.Color.DodgerBlue);
                builder.SetAlign(ToolTip.AlignRight);
                builder.SetTextSize(20);

                _toolTipsManager.Show(builder.Build());


                ToolTip.Builder builder1 = new ToolTip.Builder(this, mHomepageFragment.mMapButton, mPlottingLayout, GetString(Resource.String.Help_Homepage_Map), ToolTip.PositionAbove);
                builder1.SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"));
                builder1.SetTextColor(Android.Graphics.Color.DodgerBlue);
                mHomepageFragment.mMapButton.GetGlobalVisibleRect(rect2);
                builder1.SetAlign(ToolTip.AlignLeft);
                builder1.SetTextSize(20);

                _toolTipsManager.Show(builder1.Build());

                ToolTip.Builder builder2 = new ToolTip.Builder(this, mHomepageFragment.mKineticsButton, mPlottingLayout, GetString(Resource.String.Help_Homepage_Kinetics), ToolTip.PositionBelow);
                builder2.SetAlign(ToolTip.AlignLeft);
                mHomepageFragment.mKineticsButton.GetGlobalVisibleRect(rect4);
                builder2.SetTextSize(20);
                builder2.SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"));
                builder2.SetTextColor(Android.Graphics.Color.DodgerBlue);

                _toolTipsManager.Show(builder2.Build());

                ToolTip.Builder builder3 = new ToolTip.Builder(this, mHomepageFragment.mCompareButton, mPlottingLayout, GetString(Resource.String.Help_Homepage_Compare), ToolTip.PositionBelow);
                builder3.SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"));
                builder3.SetTextColor(Android.Graphics.Color.DodgerBlue);
                builder3.SetAlign(ToolTip.AlignRight);
                mHomepageFragment.mCompareButton.GetGlobalVisibleRect(rect3);
                builder3.SetTextSize(20);

                _toolTipsManager.Show(builder3.Build());

              
                // The item with id mvcButton, held in dummy, gets a TooltipActionView so the
                // tooltip has a view to attach to.
                dummy.SetActionView(new TooltipActionView(this));
                Tooltip.Builder mvcbuilder = new Tooltip.Builder(dummy)
                       .SetCancelable(true)
                       .SetDismissOnClick(true)
                       .SetCornerRadius(20)
                       .SetGravity((int)GravityFlags.Bottom)
                       .SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4")).
                        SetTextColor(Android.Graphics.Color.DodgerBlue).
                       SetTextSize(20)
                       .SetText(GetString(Resource.String.Help_Mvc));

                mvcbuilder.Show();
                tooltip_list.Add(mvcbuilder);

                // Any exception while building or showing the hamburger tooltip is ignored, so the
                // rest of the help stays on screen.
                hamburger = getToolbarNavigationButton();
                try
                {
                    Tooltip.Builder builder9 = new Tooltip.Builder(hamburger)
                               .SetCancelable(true)
                           .SetDismissOnClick(true)
                           .SetCornerRadius(20)
                           .SetGravity((int)GravityFlags.Bottom)
                           .SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"))
                           .SetTextColor(Android.Graphics.Color.DodgerBlue)
                           .SetTextSize(20)
                           .SetText(GetString(Resource.String.Help_Hamburger));

                    builder9.Show();
                    tooltip_list.Add(builder9);
                }
                catch
                {

                }

            }
            else if (fragment_tag.Equals(FragmentTag.LineplotTag))
            {

                //lplot container
                info_anchor = mLineplotFragment.mPlotViewWrapperContainer.SensorInfoViewList;

                // Line plot help anchors on the first sensor info view and the first source
                // button; both lists are kept in info_anchor and anchor so DismissToolTips can
                // find them again, and each needs at least one element.
                ToolTip.Builder builder2 = new ToolTip.Builder(this, info_anchor[0], mPlottingLayout, GetString(Resource.String.Help_LinePlot_Meter), ToolTip.PositionRightTo);
                builder2.SetTextSize(20);
                builder2.SetAlign(ToolTip.AlignCenter);
                builder2.SetBackgroundColor(Android.Graphics.Color.ParseColor("#bab8b8"));
                builder2.SetTextColor(Android.Graphics.Color.DodgerBlue);

                _toolTipsManager.Show(builder2.Build());

                anchor = mLineplotFragment.mPlotViewWrapperContainer.SourceButtonList;

                Tooltip.Builder sensorTooptip = new Tooltip.Builder(anchor[0])
                    .SetCancelable(true)
                    .SetDismissOnClick(true)
                    .SetCornerRadius(20)
                    .SetTextSize(20)
                    .SetGravity((int)GravityFlags.Top)
                    .SetBackgroundColor(Android.Graphics.Color.ParseColor("#bab8b8"))
                    .SetTextColor(Android.Graphics.Color.DodgerBlue)
                    .SetText(GetString(Resource.String.Help_LinePlot_Source));

                sensorTooptip.Show();
                tooltip_list.Add(sensorTooptip);

                // mvcButton holds the item with id moptionMVC; it gets an action view to anchor
                // the MVC tooltip.
                mvcButton.SetActionView(new TooltipActionView(this));

                Tooltip.Builder mvcbuilder = new Tooltip.Builder(mvcButton)
                            .SetCancelable(true)
                            .SetDismissOnClick(true)
                            .SetCornerRadius(20)
                            .SetGravity((int)GravityFlags.Bottom)
                            .SetBackgroundColor(Android.Graphics.Color.ParseColor("#bab8b8"))
                            .SetTextColor(Android.Graphics.Color.DodgerBlue)
                            .SetTextSize(20)
                            .SetText(GetString(Resource.String.Help_Generic_MVC));
                // The dismiss listener receives the fragment tag, manager, anchor, snackbar and
                // menu item to clean up when the MVC tooltip closes.
                mvcbuilder.SetOnDismissListener(new TooltipsDismissedListner(mCurrentMajorFragment.MajorFragmentTag,_toolTipsManager, info_anchor[0], snackbar, mvcButton));
                mvcbuilder.Show();
                tooltip_list.Add(mvcbuilder);
            }
            else if (fragment_tag.Equals(FragmentTag.BarplotTag))
            {
                mvcButton.SetActionView(new TooltipActionView(this));

                Tooltip.Builder mvcbuilder = new Tooltip.Builder(mvcButton)
                                .SetCancelable(true)
                                .SetDismissOnClick(true)
                                .SetCornerRadius(20)
                                .SetGravity((int)GravityFlags.Bottom)
                                .SetBackgroundColor(Android.Graphics.Color.ParseColor("#bab8b8"))
                                .SetTextColor(Android.Graphics.Color.DodgerBlue)
                                .SetTextSize(20)
                                .SetText(GetString(Resource.String.Help_Generic_MVC));
                mvcbuilder.SetOnDismissListener(new TooltipsDismissedListner(mCurrentMajorFragment.MajorFragmentTag, null, null, snackbar, mvcButton));

                mvcbuilder.Show();
                tooltip_list.Add(mvcbuilder);

                // Bar plot help also anchors on the lower layout of the plot view wrapper's
                // temporary wrapper.
                Tooltip.Builder builder21 = new Tooltip.Builder(mBarplotFragment.mPlotViewWrapperContainer.tempPlotViewWrapper.mDownLinearLayout)
                    .SetCancelable(true)
                    .SetDismissOnClick(true)
                    .SetCornerRadius(20)
                    .SetGravity((int)GravityFlags.Top)
                    .SetBackgroundColor(Android.Graphics.Color.ParseColor("#bab8b8"))
                    .SetTextColor(Android.Graphics.Color.DodgerBlue)
                    .SetTextSize(20)
                    .SetText(GetString(Resource.String.Help_Physical_Plot));

                builder21.Show();
                tooltip_list.Add(builder21);
            }
            else if (fragment_tag.Equals(FragmentTag.BodymapTag))
            {
                mvcButton.SetActionView(new TooltipActionView(this));
                Tooltip.Builder mvcbuilder = new Tooltip.Builder(mvcButton)
                            .SetCancelable(true)
                            .SetDismissOnClick(true)
                            .SetCornerRadius(20)
                            .SetGravity((int)GravityFlags.Top)
                            .SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"))
                            .SetTextColor(Android.Graphics.Color.DodgerBlue)
                            .SetTextSize(20)
                            .SetText(GetString(Resource.String.Help_Generic_MVC));
                mvcbuilder.SetOnDismissListener(new TooltipsDismissedListner(mCurrentMajorFragment.MajorFragmentTag, null, null, snackbar, mvcButton));

                mvcbuilder.Show();
                tooltip_list.Add(mvcbuilder);

                // Body map help anchors on the flip button and the scroll view of the body map
                // container.
                Tooltip.Builder builder2 = new Tooltip.Builder(mBodymapFragment.mBodymapContainer.mFlipButton)
                    .SetCancelable(true)
                    .SetDismissOnClick(true)
                    .SetCornerRadius(20)
                    .SetGravity((int)GravityFlags.Bottom)
                    .SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"))
                    .SetTextColor(Android.Graphics.Color.DodgerBlue)
                    .SetTextSize(20)
                    .SetText(GetString(Resource.String.Help_Body_Flip));

                builder2.Show();
                tooltip_list.Add(builder2);

                Tooltip.Builder builder21 = new Tooltip.Builder(mBodymapFragment.mBodymapContainer.mScrollView)
                .SetCancelable(true)
                .SetDismissOnClick(true)
                .SetCornerRadius(20)
                .SetGravity((int)GravityFlags.Top)
                .SetBackgroundColor(Android.Graphics.Color.ParseColor("#f4f4f4"))
                .SetTextColor(Android.Graphics.Color.DodgerBlue)
                .SetTextSize(20)
                .SetText(GetString(Resource.String.Help_Body_Level));

                builder21.Show();
                tooltip_list.Add(builder21);
            } 
            else
            {
                // Tags without a help set get only a short toast.
                Toast.MakeText(this, GetString(Resource.String.Help_Default), ToastLength.Short).Show();
            }
        }

        private void MPlotViewWrapperContainerLayout_Touch(object sender, View.TouchEventArgs e)
        {
            DismissToolTips(mCurrentMajorFragment.MajorFragmentTag);
        }

        /// <summary>
        /// Creates the indefinite help snackbar on mPlottingLayout and keeps it in snackbar for
        /// DismissToolTips; its button uses SnackbarOnClickListner.
        /// </summary>
        private void ShowSnackbar()
        {
            snackbar = Snackbar.Make(mPlottingLayout, Resource.String.Help_Tooltip, Snackbar.LengthIndefinite);
            snackbar.SetAction(GetString(Resource.String.Btn_Hide), new SnackbarOnClickListner());
            snackbar.Show();
        }

        /// <summary>
        /// Closes help for the given fragment tag: line plot also hides the mvcButton item and
        /// removes its two managed tooltips; homepage removes its four anchored tooltips and hides
        /// mvcButton; every tag dismisses the snackbar. Before help has been shown, snackbar or the
        /// line plot anchors are null; the exception then skips the remaining steps and is only
        /// logged.
        /// </summary>
        public void DismissToolTips(string fragment_tag)
        {
            try
            {
                if (fragment_tag.Equals(FragmentTag.LineplotTag))
                {
                    mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
                    snackbar.Dismiss();

                    _toolTipsManager.FindAndDismiss(info_anchor[0]);
                    _toolTipsManager.FindAndDismiss(anchor[0]);
                }
                else if (fragment_tag.Equals(FragmentTag.HomepageTag))
                {
                    _toolTipsManager.FindAndDismiss(mHomepageFragment.mPlotButton);
                    _toolTipsManager.FindAndDismiss(mHomepageFragment.mCompareButton);
                    _toolTipsManager.FindAndDismiss(mHomepageFragment.mKineticsButton);
                    _toolTipsManager.FindAndDismiss(mHomepageFragment.mMapButton);

                    mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
                    snackbar.Dismiss();
                }
                else if (fragment_tag.Equals(FragmentTag.BarplotTag))
                {
                    snackbar.Dismiss();
                }
                else
                {
                    snackbar.Dismiss();
                }
                // Removes the TooltipActionView from the moptionMVC item and forgets the collected
                // tooltips.
                mvcButton.SetActionView(null);
                tooltip_list.Clear();
            }
            catch (Exception e)
            {
                Console.WriteLine("MyError:{0}" ,e.Message);
            }
        }

        /// <summary>
        /// Toggles or swaps the fragment in the second drawer layer, using the same slide
        /// animations in every case and keeping KidDrawerIsOpen in step with what is visible.
        /// </summary>
        private void ShowFragment(Android.Support.V4.App.Fragment fragment)
        {
            // The same fragment again toggles it: hidden becomes shown and opens the layer, shown
            // becomes hidden and closes it.
            if (mCurrentDrawableFragment == fragment)
            {
                if (mCurrentDrawableFragment.IsHidden)
                {
                    var transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                    transaction.Show(mCurrentDrawableFragment);
                    transaction.Commit();
                    KidDrawerIsOpen = true;
                }
                else
                {
                    var transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                    transaction.Hide(mCurrentDrawableFragment);
                    transaction.Commit();
                    KidDrawerIsOpen = false;
                }
            }
            else
            {
                // With no current layer fragment, the new one is simply shown and becomes current.
                if (mCurrentDrawableFragment == null)
                {
                    var transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                    transaction.Show(fragment);
                    transaction.Commit();
                    mCurrentDrawableFragment = fragment;
                    KidDrawerIsOpen = true;
                }
                else
                {
                    // Otherwise the current fragment is hidden, the new one shown and the swap put
                    // on the back stack without a name, so back pops it through OnBackPressed's
                    // general branch.
                    var transaction = this.SupportFragmentManager.BeginTransaction();
                    transaction.SetCustomAnimations(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                    transaction.Hide(mCurrentDrawableFragment);
                    transaction.Show(fragment);
                    transaction.AddToBackStack(null);
                    transaction.Commit();
                    // The replaced fragment is kept on mStackFragment before the new one becomes
                    // current.
                    mStackFragment.Push(mCurrentDrawableFragment);
                    mCurrentDrawableFragment = fragment;
                    KidDrawerIsOpen = true;
                }
            }
        }

        /// <summary>
        /// Back first dismisses tooltips, then works through the fragment back stack, and only with
        /// an empty stack handles exiting.
        /// </summary>
        public override void OnBackPressed()
        {
            DismissToolTips(mCurrentMajorFragment.MajorFragmentTag);

            // Entry names are major fragment tags from OnSwitchFragment or GotoFragment, or null
            // from ShowFragment.
            if (this.SupportFragmentManager.BackStackEntryCount > 0)
            {
                var lastFragment = this.SupportFragmentManager.GetBackStackEntryAt(this.SupportFragmentManager.BackStackEntryCount - 1);

                // Plot fragments cannot be left while their start flag is set; a toast reports a
                // running task instead.
                if (lastFragment.Name == FragmentTag.LineplotTag ||
                    lastFragment.Name == FragmentTag.KineticsTag ||
                    lastFragment.Name == FragmentTag.BodymapTag ||
                    lastFragment.Name == FragmentTag.BarplotTag)
                {
                    if (((BasePlotFragment)this.SupportFragmentManager.FindFragmentByTag(lastFragment.Name)).mStartFlagBackup == true)
                    {
                        Toast.MakeText(this, GetString(Resource.String.Error_TaskRun), ToastLength.Long).Show();
                    }
                    else
                    {
                        this.SupportFragmentManager.PopBackStack();
                    }
                }
                else if (lastFragment.Name == FragmentTag.FileBrowserTag)
                {
                    FileBrowserFragment frag = (FileBrowserFragment)this.SupportFragmentManager.FindFragmentByTag(lastFragment.Name);
                    // Inside the file browser, back first walks up one folder at a time and leaves
                    // the fragment only from its root.
                    if (frag._CurrentPath.Equals(frag._RootPath))
                    {
                        this.SupportFragmentManager.PopBackStack();
                    }
                    else
                    {
                        String cacheFile = new DirectoryInfo(frag._CurrentPath).Parent.FullName;
                        frag.RefreshFilesList(cacheFile);
                    }

                }
                else
                {
                    this.SupportFragmentManager.PopBackStack();
                }
                
            }
            else
            {
                // With an empty back stack, a first press shows a toast and a second within 2000
                // ms finishes the activity and kills the process. lastPress starts at 0, so the
                // first press always shows the toast. Example: presses at t and t+1500 ms exit; at
                // t and t+2500 ms the second press only shows the toast again.
                long currentTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                if (currentTime - lastPress > 2000)
                {
                    Toast.MakeText(this, GetString(Resource.String.Dialog_Exit), ToastLength.Short).Show();
                    lastPress = currentTime;
                }
                else
                {
                    this.Finish();
                    Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                }
            }
        }

        /// <summary>
        /// Time in milliseconds of the last back press that showed the exit toast.
        /// </summary>
        private long lastPress;
        /// <summary>
        /// Tooltip.Builder help tooltips shown by ShowToolTip_asHelp; emptied by DismissToolTips.
        /// </summary>
        List<Tooltip.Builder> tooltip_list = new List<Tooltip.Builder>();

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.topright_menu, menu);
            // The items kept here are used by OnShowFragment, the touch handler and the tooltip
            // code, all of which need the menu to have been created.
            mOptionMenu = menu;
            filebrowser = menu.FindItem(Resource.Id.filebrowser);
            settings = menu.FindItem(Resource.Id.Settings);

            mOptionMenu.FindItem(Resource.Id.mvcButton).SetVisible(false);
            mOptionMenu.FindItem(Resource.Id.moptionMVC).SetVisible(false);
            // dummy holds the item with id mvcButton and mvcButton holds the item with id
            // moptionMVC; both start hidden.
            dummy = menu.FindItem(Resource.Id.mvcButton);
            mvcButton = menu.FindItem(Resource.Id.moptionMVC);


            return base.OnCreateOptionsMenu(menu);
        }

        private IMenu mOptionMenu;
        private IMenuItem dummy;
        private IMenuItem mvcButton;
        private IMenuItem filebrowser;
        private IMenuItem settings;
        private View hamburger;

        //resize the image of the measurement of channel
        //reduced calculation resource

        #region resource btioamge

        private Bitmap resizeBitmapImageFn(
            Bitmap bmpSource,
            int maxResolution)
        {
            int iWidth = bmpSource.Width;              //Width of original image
            int iHeight = bmpSource.Height;             //Height original image 
            int oWidth = iWidth;                     //Width of output image
            int oHeight = iHeight;                       //Height of output image
            float ratio = 0.0f;                       //Ratio of converting
            // Shrinks the longer side to maxResolution and keeps the aspect ratio; a bitmap
            // already within the limit keeps its size. Example: 2000 by 1000 with limit 500 gives
            // ratio 0.25 and 500 by 250. A square bitmap takes the height branch.
            if (iWidth > iHeight)
            {
                if (maxResolution < iWidth)
                {
                    ratio = (float)maxResolution / iWidth;
                    oHeight = (int)(iHeight * ratio);
                    oWidth = maxResolution;
                }
            }
            else
            {
                if (maxResolution < iHeight)
                {
                    ratio = (float)maxResolution / iHeight;
                    oWidth = (int)(iWidth * ratio);
                    oHeight = maxResolution;
                }
            }
            // The last argument turns on filtering while scaling.
            return Bitmap.CreateScaledBitmap(bmpSource, oWidth, oHeight, true);
        }

        #endregion

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Stores whether the left drawer is open; OnCreate reads the string back to choose the
            // toolbar title.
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
            // Syncs the drawer indicator after the restored state has been applied.
            mDrawerToggle.SyncState();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            mDrawerToggle.OnConfigurationChanged(newConfig);
        }

        public void ReadSetting(string path)
        {
            string preferenceFile = Path.Combine(this.ApplicationContext.FilesDir.AbsolutePath, path);
            // A missing settings file gives default UserSettings and leaves lang null, so
            // SetLanguage keeps the system locale.
            if (File.Exists(preferenceFile))
            {
                AppSettingReader ar = new AppSettingReader(preferenceFile);
                ar.ReadSetting().LastUpdateTime.ToString();
                Singleton.Instance.AppSetting = ar.ReadSetting();
                lang = Singleton.Instance.AppSetting.language;
            }
            else
            {
                Singleton.Instance.AppSetting = new UserSettings();
            }
            // The light theme is switched on after every load, whatever the file holds.
            Singleton.Instance.AppSetting.IsLightTheme = true;
            
        }

        
        /// <summary>
        /// A single tap closes the second drawer layer when it is open, by toggling the current
        /// layer fragment, and otherwise closes the main drawer.
        /// </summary>
        void ITouchListener.OnSingleTap(MotionEvent e)
        {
            if (KidDrawerIsOpen)
            {
                ShowFragment(mCurrentDrawableFragment);
                Log.Info(tag, "close   2nd   layer");
            }
            else
            {
                mDrawerLayout.CloseDrawer(mFragmentContainer);
                Log.Info(tag, "close  1st   Menu");
            }
        }

        //control event from BT sensor algorithm
        public override void StartTask()
        {
            // Starts streaming; the CollectionStarted event then sets IsTaskRunning.
            PipelineController.Instance.PipelineIds[0].Start();
        }

        public override async Task StopTask()
        {
            // The flag is cleared before awaiting Stop, so handleMessage stops forwarding data at
            // once; CollectionComplete clears it again when the pipeline finishes.
            IsTaskRunning = false;
            await PipelineController.Instance.PipelineIds[0].Stop();
        }

        public override void StartRecord()
        {
            // Order matters: the file is opened, the header and channel parameters are written
            // from the current output channels, and only then is IsRecordRunning set, so the data
            // callback never writes a frame before the header.
            CreateNewShpfFile();
            //get data then write data into header file

            InitShpfFile();
            IsRecordRunning = true;

            base.OnRecordDataStart(new RecordStartEventArgs());
        }

        public override void StopRecord()
        {
            // The flag is cleared and the file finished under the same lock that data callbacks
            // hold while writing, and they check the flag again inside it.
            lock (DataTransmitLock)
            {
                IsRecordRunning = false;

                mShpfFile.FinishWrite();
                mFileStream.Close();
            }
            // Once the file is closed, the rename dialog opens or a toast shows the file name,
            // depending on IsRenameEnable.
            if(Singleton.Instance.AppSetting.IsRenameEnable)
                RenameDialog(this, _CurrentFilePath);
            else
            {
                // The file name is the part of the path after the last slash.
                var song = _CurrentFilePath.Substring(_CurrentFilePath.LastIndexOf("/") + 1);
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.Text_FileSave) +":"+ song, ToastLength.Long).Show();
            }
            base.OnRecordDataStop(new RecordStopEventArgs());
        }

        //maintain all the fragments inherited from basefragment..
        protected override void OnTaskStart(TaskStartEventArgs e)
        {
           // Passes the event to the base class before logging it.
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

        public override void UpdateSensorList()
        {
           // Raises the drawer-close event with empty arguments.
           OnDrawerClose(new OnDrawerCloseEventArgs());
        }


        private void SavePreferences()
        {
            // Writes four fixed string entries to a private preferences file; Commit saves them
            // synchronously.
            Android.Content.ISharedPreferencesEditor myEditor = GetSharedPreferences("RunningAssistant.preferences", FileCreationMode.Private).Edit();
            myEditor.PutString("Distance", "ss");
            myEditor.PutString("Hours", "ss");
            myEditor.PutString("Minutes", "ss");
            myEditor.PutString("Seconds", "ss");
            myEditor.Commit();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Both request codes only log the result and return; other request codes are ignored.
            if (requestCode == SEND_REQUEST_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    Console.WriteLine("cancelled,  no folder selected");
                    return;
                }
                else if (resultCode == Result.Ok)
                {
                    Console.WriteLine("folder selected");
                    return;
                }
            }
            else if(requestCode == SUMMARY_ACTIVITY_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    Console.WriteLine("Summary Activity Cancel");
                    return;
                }
                else if (resultCode == Result.Ok)
                {
                    Console.WriteLine("Summary Activity OK");
                    string summaryShpfPath = data.GetStringExtra("sss");
                }
            }
            
        }
 
    // endregion for menu handeling
    }
}
