/*
 * Lists the app's session data folder on disk, lets the user select entries, and acts on them:
 * open, delete, rename, create folder, zip and share, or convert a recording into a spreadsheet.
 * RefreshFilesList is the hub that navigation and most actions end in. It rebuilds the adapter
 * contents, clears the selection held in _Uris, and records _CurrentPath. Selections gathered by
 * long-clicks or the per-row menu are then used by DeleteFile, PackageFile and the share handlers.
 * Zipping and export run on their own threads, started from UI handlers with a
 * CancellationTokenSource and a progress dialog. Task start and complete events from the host
 * activity set mStartFlag, which blocks going back to the homepage while a task runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using System.IO;
using Android.Graphics;
using DelsysAPI.Transforms;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoFileBrowser;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoActivity;
using Android.OS;
using System.Threading;
using TrignoAvantiAndroid.TrignoLayout;
using System.Threading.Tasks;
using Android.Support.V4.Content;
using Shpf;
using Android.Support.V7.App;
using Android.Support.V4.App;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using TrignoAvantiAndroid.TrignoSummary;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoSensor;
using Java.Util.Zip;
using Java.IO;
using Com.Syncfusion.Sfbusyindicator;
using Android.Runtime;
using Syncfusion.SfRadialMenu.Android;
using Com.Syncfusion.Sfbusyindicator.Enums;
using static Android.Widget.AdapterView;
using TextView = Android.Widget.TextView;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;

namespace TrignoAvantiAndroid.TrignoFragment
{
    /// <summary>
    /// Browser screen hosted by TopActivity. It reports navigation through SwitchFragment and
    /// reports its visibility changes through ShowFragment and HideFragment.
    /// </summary>
    public class FileBrowserFragment : Android.Support.V4.App.Fragment, IMajorFragment
    {
        /// <summary>
        /// Set in OnAttach by casting the host activity, so attaching this fragment to any other
        /// activity type throws InvalidCastException.
        /// </summary>
        private TopActivity mActivity;
        /// <summary>
        /// Static, so every instance shares it, and each attach overwrites it with the host's
        /// package name.
        /// </summary>
        private static string PACKAGE_NAME;
        /// <summary>
        /// Worker running PackageFile. A new thread is created for every share request and the
        /// previous reference is dropped.
        /// </summary>
        private Thread _FilePackageThread;
        private Button mHomeButton;
        private ListView _listview;
        private FileListAdapter _adapter;
        private RelativeLayout _RootLayout;
        private Android.App.ProgressDialog _ZipProgressDialog;
        /// <summary>
        /// Full path of the zip written into the public Downloads folder. PackageFile sets it on
        /// the worker thread, and the upload handler later reads it to rename the finished archive.
        /// </summary>
        private string _JointPath;
        /// <summary>
        /// Replaced each time a package or export starts, each with a 100 second timeout after
        /// which the token reports cancellation by itself. The packaging cancel handler calls
        /// Cancel on whichever source is current at that moment.
        /// </summary>
        private CancellationTokenSource _Cts;
        private Thread _FileExportThread;
        /// <summary>
        /// Together with _ProcessedFiles, feeds the "processed/total" progress text. For example,
        /// "2/5" is shown after the second of five files has been zipped.
        /// </summary>
        private int _TotalSelectedFiles;
        private int _ProcessedFiles;
        /// <summary>
        /// Request code attached to the share chooser started from the upload handler.
        /// </summary>
        private readonly int SEND_REQUEST_CODE = 1;
        private readonly int SUMMARY_ACTIVITY_CODE = 2;
        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// Assigned in OnResume from AppGlobal.APP_ROOT_FOLDER. Up-navigation stops here, and
        /// RefreshFilesList uses its last segment to choose the folder label.
        /// </summary>
        public string _RootPath;
        /// <summary>
        /// Changed only by RefreshFilesList after a folder listing succeeds. It stays null until
        /// the first successful refresh, which OnResume relies on to fall back to the root.
        /// </summary>
        public string _CurrentPath;
        /// <summary>
        /// Backing field, loaded from the app settings in OnAttach, so it can be read without going
        /// through the write-back setter.
        /// </summary>
        private string mFavouritePath;
        /// <summary>
        /// Setting this property also stores the value in the app settings, but only when it
        /// differs from what is stored there. Assigning null throws, because value.Equals is called
        /// on the new value.
        /// </summary>
        private string _FavouritePath
        {
            get => mFavouritePath;
            set
            {
                mFavouritePath = value;
                if (!value.Equals(TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation))
                    TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation = value;
            }
        }
        /// <summary>
        /// Current selection, keyed by full path, with the value being a Uri parsed from that path.
        /// The keys keep a path from being added twice. RefreshFilesList replaces the dictionary,
        /// so selections never outlive the listing they were made in.
        /// </summary>
        private Dictionary<string, IParcelable> _Uris;
        /// <summary>
        /// Display density, used to turn dp values into pixels for the list padding.
        /// </summary>
        private float density;
        private PopupMenu menu;
        /// <summary>
        /// Mirror of the global show-PDF flag. It is refreshed when the PDF toggle is clicked and
        /// when the fragment is shown again.
        /// </summary>
        private bool fileBrowserShowPDF;
        /// <summary>
        /// Extension filter chosen in the spinner. While null, RefreshFilesList falls back to the
        /// global CurrentFileFilter.
        /// </summary>
        private string currentFileFilter;
        private Spinner mFileFilterSpinner;
        private ImageButton mFavouriteButton, mShareButton, mUpButton, mDeleteButton, mRootButton, mCreateFolderButton;
        private TextView mCurrentFileName;
        private Button mshowPDFButton;
        /// <summary>
        /// True between the host's TaskStart and TaskComplete events. The home handlers refuse to
        /// leave the screen while it is set.
        /// </summary>
        private bool mStartFlag = false;
        private bool mAvailableFlag;
        private SfRadialMenu radialMenu;
        /// <summary>
        /// Path of the file most recently opened for viewing. RangeviewerDialog_OnSaveRangeViewer
        /// builds its summary from this value, so it must be set before the range viewer dialog
        /// saves.
        /// </summary>
        private string datafile;
        /// <summary>
        /// Export dialog for the current export. ExportFile calls FinishPackage on it from the
        /// worker thread when the conversion completes.
        /// </summary>
        private FileExportingDialog _FileExportingDialog;
        private FilePackagingDialog _FilePackagingDialog;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Takes the host activity and reads per-app state. It subscribes to the task and scan
        /// events here, and OnDetach removes exactly the same handlers, so a detach and re-attach
        /// does not double the subscriptions.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
            mFavouritePath = TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation;
            // These handlers only toggle mStartFlag, which gates leaving the screen.
            mActivity.TaskStart += MActivity_TaskStart;
            mActivity.TaskComplete += MActivity_TaskComplete;
            mActivity.ScanComplete += MActivity_ScanComplete;
            density = Context.Resources.DisplayMetrics.Density;
        }

        /// <summary>
        /// The null check covers a detach that happens without a matching attach having set
        /// mActivity.
        /// </summary>
        public override void OnDetach()
        {
            if (mActivity != null)
            {
                mActivity.TaskStart -= MActivity_TaskStart;
                mActivity.TaskComplete -= MActivity_TaskComplete;
                mActivity.ScanComplete -= MActivity_ScanComplete;
            }
            base.OnDetach();
        }

        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {

        }

        /// <summary>
        /// Clears the running-task flag so the home handlers allow leaving again.
        /// </summary>
        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            System.Console.WriteLine("Task Complete notifiction received in FileBrowser Fragment");
            mStartFlag = false;
        }

        /// <summary>
        /// Marks a task as running, which makes the home handlers show a toast instead of switching
        /// fragments.
        /// </summary>
        private void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            System.Console.WriteLine("Task Start notifiction received in FileBrowser Fragment");
            mStartFlag = true;
        }
        /// <summary>
        /// Raised with this fragment's Tag and the homepage tag. The subscriber performs the actual
        /// fragment switch.
        /// </summary>
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public string MajorFragmentTag => Tag;


        /// <summary>
        /// Inflates the layout and wires the list, filter spinner and create-folder button. It also
        /// starts a fresh selection dictionary. The list starts empty and is filled by the first
        /// RefreshFilesList call, from OnResume or from the spinner.
        /// </summary>
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FileBrowserFragment, container, false);
            _Uris = new Dictionary<string, IParcelable>();
            _RootLayout = view.FindViewById<RelativeLayout>(Resource.Id.fileBrowserLayout);
            mFavouriteButton = view.FindViewById<ImageButton>(Resource.Id.file_browser_favouriteFileButton);
            mCreateFolderButton = view.FindViewById<ImageButton>(Resource.Id.file_browser_createButton);
            mCurrentFileName = view.FindViewById<TextView>(Resource.Id.file_browser_path);
            mFileFilterSpinner = view.FindViewById<Spinner>(Resource.Id.file_browser_fileFilterSpinner);
            // The spinner entries come from Helpers.FileFilters_extension. Their text is later
            // matched by suffix in RefreshFilesList.
            ArrayAdapter fileExtentionsAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, Helpers.FileFilters_extension);
            fileExtentionsAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            mFileFilterSpinner.Adapter = fileExtentionsAdapter;
            // Spinners usually report their initial selection once they are laid out, so this
            // handler can run without any user action.
            mFileFilterSpinner.ItemSelected += MFileFilterSpinner_ItemSelected;
            mFileFilterSpinner.Prompt = currentFileFilter;
            mCreateFolderButton.Click += MCreateFolderButton_Click;

            // An empty array gives the adapter a valid initial state until AddDirectoryContents
            // supplies real entries.
            _adapter = new FileListAdapter(mActivity, new FileSystemInfo[0]);
            _adapter.MoreButtonPressedEventHandler += _adapter_MoreButtonPressedEventHandler;
            _listview = view.FindViewById<ListView>(Resource.Id.file_browser_fileListView);
            _listview.Adapter = _adapter;
            _listview.ItemClick += _listview_ItemClick;
            _listview.ItemLongClick += _listview_ItemLongClick;
            // A transparent 16 px divider turns the separators into plain gaps between rows.
            _listview.DividerHeight = 16;
            _listview.Divider.Alpha = 0;
            _listview.SetBackgroundColor(Color.ParseColor("#e8e8e8"));
            // The padding is given in dp and scaled by density. For example, at density 2.0 the
            // sides get 32 px and the top gets 20 px.
            _listview.SetPadding((int)(16 * density), (int)(10 * density), (int)(16 * density), 0);
            return view;
        }

        /// <summary>
        /// Stores the chosen filter both locally and globally, so OnHiddenChanged can restore it
        /// later. It then relists the current folder so the new filter takes effect at once.
        /// </summary>
        private void MFileFilterSpinner_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            var currentExt = spinner.GetItemAtPosition(e.Position).ToString();
            currentFileFilter = currentExt;
            TrignoGlobal.Singleton.Instance.CurrentFileFilter = currentFileFilter;
            RefreshFilesList(_CurrentPath);
        }

        /// <summary>
        /// Flips the global show-PDF flag, copies it locally, and relists the current folder.
        /// </summary>
        private void MshowPDFButton_Click(object sender, EventArgs e)
        {
            TrignoGlobal.Singleton.Instance.IsShowPDF = !TrignoGlobal.Singleton.Instance.IsShowPDF;
            fileBrowserShowPDF = TrignoGlobal.Singleton.Instance.IsShowPDF;
            RefreshFilesList(_CurrentPath);
        }

        /// <summary>
        /// Builds a draggable radial menu inside container. It has six rim items, each a
        /// FrameLayout stacking a stretched background image under a centred icon, plus a home icon
        /// as the centre button. Rim positions follow the order of the Items.Add calls.
        /// </summary>
        private void CreateFileBrowserMenuButton(Context context, RelativeLayout container)
        {
            radialMenu = new SfRadialMenu(context);
            radialMenu.RimColor = Color.Transparent;
            //go back
            FrameLayout goBackframelayout = new FrameLayout(context);
            // MatchParent lets both stacked images fill the item's 70 by 70 area.
            goBackframelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            
            ImageView goBacktargetImage = new ImageView(context);
            goBacktargetImage.LayoutParameters = goBackframelayout.LayoutParameters;
            goBacktargetImage.SetImageResource(Resource.Drawable.netural);
            goBacktargetImage.SetScaleType(ImageView.ScaleType.FitXy);
            
            ImageView gobackImage = new ImageView(context);
            gobackImage.LayoutParameters = goBackframelayout.LayoutParameters;
            gobackImage.SetImageResource(Resource.Drawable.goBack);
            gobackImage.SetScaleType(ImageView.ScaleType.CenterInside);
          
            goBackframelayout.AddView(goBacktargetImage);
            goBackframelayout.AddView(gobackImage);
           
            // This first item leaves the browser through HomepageMenuItem_ItemTapped. It differs
            // from the later go-back-folder item, which only moves to the parent folder.
            var gobackItem = new SfRadialMenuItem(context) { View = goBackframelayout, ItemWidth = 70, ItemHeight = 70 };
            gobackItem.ItemTapped += HomepageMenuItem_ItemTapped;
            radialMenu.Items.Add(gobackItem);


            //add folder
            FrameLayout addfolderframelayout = new FrameLayout(context);
            addfolderframelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView addfoldertargetImage = new ImageView(context);
            addfoldertargetImage.LayoutParameters = addfolderframelayout.LayoutParameters;
            addfoldertargetImage.SetImageResource(Resource.Drawable.netural);
            addfoldertargetImage.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView addfolderImage = new ImageView(context);
            addfolderImage.LayoutParameters = addfolderframelayout.LayoutParameters;
            addfolderImage.SetImageResource(Resource.Drawable.add_folder);
            addfolderImage.SetScaleType(ImageView.ScaleType.CenterInside);

            addfolderframelayout.AddView(addfoldertargetImage);
            addfolderframelayout.AddView(addfolderImage);

            // Opens the same create-folder prompt as the toolbar button, through
            // AddfolderMenuItem_ItemTapped.
            var addfolderItem = new SfRadialMenuItem(context) { View = addfolderframelayout, ItemWidth = 70, ItemHeight = 70 };
            addfolderItem.ItemTapped += AddfolderMenuItem_ItemTapped;
            radialMenu.Items.Add(addfolderItem);
            //share file
            FrameLayout sharefileframelayout = new FrameLayout(context);
            sharefileframelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView sharefiletargetImage = new ImageView(context);
            sharefiletargetImage.LayoutParameters = sharefileframelayout.LayoutParameters;
            sharefiletargetImage.SetImageResource(Resource.Drawable.netural);
            sharefiletargetImage.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView sharefileImage = new ImageView(context);
            sharefileImage.LayoutParameters = addfolderframelayout.LayoutParameters;
            sharefileImage.SetImageResource(Resource.Drawable.share_file);
            sharefileImage.SetScaleType(ImageView.ScaleType.CenterInside);

            sharefileframelayout.AddView(sharefiletargetImage);
            sharefileframelayout.AddView(sharefileImage);

            var sharefileItem = new SfRadialMenuItem(context) { View = sharefileframelayout, ItemWidth = 70, ItemHeight = 70 };
            sharefileItem.ItemTapped += ShareFileMenuItem_ItemTapped;
            radialMenu.Items.Add(sharefileItem);
            //delete file
            FrameLayout deletefileframelayout = new FrameLayout(context);
            deletefileframelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView deletefiletargetImage = new ImageView(context);
            deletefiletargetImage.LayoutParameters = deletefileframelayout.LayoutParameters;
            deletefiletargetImage.SetImageResource(Resource.Drawable.netural);
            deletefiletargetImage.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView deletefileImage = new ImageView(context);
            deletefileImage.LayoutParameters = addfolderframelayout.LayoutParameters;
            deletefileImage.SetImageResource(Resource.Drawable.delete_file);
            deletefileImage.SetScaleType(ImageView.ScaleType.CenterInside);

            deletefileframelayout.AddView(deletefiletargetImage);
            deletefileframelayout.AddView(deletefileImage);

            var deletefileItem = new SfRadialMenuItem(context) { View = deletefileframelayout, ItemWidth = 70, ItemHeight = 70 };
            deletefileItem.ItemTapped += DeleteFileMenuItem_ItemTapped;
            radialMenu.Items.Add(deletefileItem);
            //favourite folder
            FrameLayout fav_folderframelayout = new FrameLayout(context);
            fav_folderframelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView fav_foldertargetImage = new ImageView(context);
            fav_foldertargetImage.LayoutParameters = fav_folderframelayout.LayoutParameters;
            fav_foldertargetImage.SetImageResource(Resource.Drawable.netural);
            fav_foldertargetImage.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fav_folderImage = new ImageView(context);
            fav_folderImage.LayoutParameters = fav_folderframelayout.LayoutParameters;
            fav_folderImage.SetImageResource(Resource.Drawable.fav_folder);
            fav_folderImage.SetScaleType(ImageView.ScaleType.CenterInside);

            fav_folderframelayout.AddView(fav_foldertargetImage);
            fav_folderframelayout.AddView(fav_folderImage);

            var fav_folderItem = new SfRadialMenuItem(context) { View = fav_folderframelayout, ItemWidth = 70, ItemHeight = 70 };
            fav_folderItem.ItemTapped += FavFolderMenuItem_ItemTapped;
            radialMenu.Items.Add(fav_folderItem);

            //go back folder
            FrameLayout gobackfolderframelayout = new FrameLayout(context);
            gobackfolderframelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView gobackfoldertargetImage = new ImageView(context);
            gobackfoldertargetImage.LayoutParameters = fav_folderframelayout.LayoutParameters;
            gobackfoldertargetImage.SetImageResource(Resource.Drawable.netural);
            gobackfoldertargetImage.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView gobackfolderImage = new ImageView(context);
            gobackfolderImage.LayoutParameters = gobackfolderframelayout.LayoutParameters;
            gobackfolderImage.SetImageResource(Resource.Drawable.go_back_folder);
            gobackfolderImage.SetScaleType(ImageView.ScaleType.CenterInside);

            gobackfolderframelayout.AddView(gobackfoldertargetImage);
            gobackfolderframelayout.AddView(gobackfolderImage);

            // Moves one folder up, but never above _RootPath.
            var gobackfolderItem = new SfRadialMenuItem(context) { View = gobackfolderframelayout, ItemWidth = 70, ItemHeight = 70 };
            gobackfolderItem.ItemTapped += GobackFolderMenuItem_ItemTapped;
            radialMenu.Items.Add(gobackfolderItem);

            //backhomepage
            FrameLayout backhomeframelayout = new FrameLayout(context);
            backhomeframelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView backhometargetImage = new ImageView(context);
            backhometargetImage.LayoutParameters = backhomeframelayout.LayoutParameters;
            backhometargetImage.SetImageResource(Resource.Drawable.home_background);
            backhometargetImage.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView backhomeImage = new ImageView(context);
            backhomeImage.LayoutParameters = backhomeframelayout.LayoutParameters;
            backhomeImage.SetImageResource(Resource.Drawable.home_icon);
            backhomeImage.SetScaleType(ImageView.ScaleType.CenterInside);

            backhomeframelayout.AddView(backhometargetImage);
            backhomeframelayout.AddView(backhomeImage);

            // The centre button gets a view only. No tap handler is attached to it in this method.
            radialMenu.CenterButtonView = backhomeframelayout;


            // Drag and drop
            radialMenu.IsDragEnabled = true;
            radialMenu.OuterRimColor = Color.Transparent;
            radialMenu.CenterButtonRadius = 50;
            radialMenu.RimRadius = 100;
            radialMenu.SelectionColor = Color.Transparent;
            radialMenu.CenterButtonBackground = Color.Transparent;
            var screenheight = context.Resources.DisplayMetrics.HeightPixels;
            var screenwidth = context.Resources.DisplayMetrics.WidthPixels;
            // The menu takes the whole container. The gravity flags anchor it bottom-left before
            // Point positions it.
            FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, Android.Views.GravityFlags.Left | Android.Views.GravityFlags.Bottom);
            container.AddView(radialMenu, layoutParams);
            // Position in dp, from screen pixels divided by density. For example, 1080×1920 px at
            // density 3.0 gives 360/2.2 ≈ 163 and 640/3.5 ≈ 182.
            radialMenu.Point = new Android.Graphics.Point(
                (int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.2),
                (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));
        }

        /// <summary>
        /// Returns to the homepage unless a task is running, in which case it shows a toast and
        /// stays.
        /// </summary>
        private void HomepageMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            System.Console.WriteLine("home Button in LinePlotFragment clicked");
            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.pleaseStopTaskFirstString), ToastLength.Long).Show();
                return;
            }
            // The null-conditional call means nothing happens when no one subscribes.
            SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(Tag, TrignoGlobal.FragmentTag.HomepageTag));
        }

        /// <summary>
        /// Navigates to the parent folder. At _RootPath it does nothing, so the browser cannot
        /// climb above the app root.
        /// </summary>
        private void GobackFolderMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {

            if (_CurrentPath.Equals(_RootPath))
            {

            }
            else
            {
                // DirectoryInfo.Parent gives the containing folder, for example ".../Data/S1"
                // becomes ".../Data".
                var parentPath = new DirectoryInfo(_CurrentPath).Parent.FullName;
                RefreshFilesList(parentPath);

            }
        }

        /// <summary>
        /// Has an empty body, so tapping the favourite item has no effect.
        /// </summary>
        private void FavFolderMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
        }

        // local file delete button function
        private void DeleteFileMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            
            // Asks for confirmation only when at least one entry is selected. Confirming deletes
            // every selected path, including whole folders.
            if (_Uris.Any())
            {

            Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(mActivity);
            alertDialog.SetTitle(GetString(Resource.String.confirmDeleteString));
            alertDialog.SetMessage(GetString(Resource.String.confirmDeleteContentString));
            alertDialog.SetPositiveButton(GetString(Resource.String.delete_String), (senderAlert, args) =>
            {
                // DeleteFile must run before RefreshFilesList, because the refresh replaces _Uris
                // and the selection would be gone.
                DeleteFile();
                RefreshFilesList(_CurrentPath);
                FileUtils.UpdateFileRecordTable(null);

            });

            alertDialog.SetNegativeButton(GetString(Resource.String.cancelString), (senderAlert, args) => {

                return;
            });


            var dialog = alertDialog.Create();
            dialog.Show();
            }
           
        }
        // local file share button function
        private void ShareFileMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // Zips every selected file and then offers to share the archive. Selected folders are
            // expanded recursively.
            if (_Uris.Count != 0)
            {
                // Files are counted recursively. A selection holding only empty folders counts as
                // zero, and the early return then stops before any dialog or thread is created.
                _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
                if (_TotalSelectedFiles == 0)
                {
                    Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.pleaseSelectFilesString), ToastLength.Long).Show();
                    return;
                }
                var inputfilename = "data.zip";

                //Display dialog fragment
                var outerTransaction = mActivity.FragmentManager.BeginTransaction();
                // The dialog cannot be dismissed by the user, so it stays up until packaging
                // finishes or its own cancel button fires OnFilePackaingCancel.
                _FilePackagingDialog = new FilePackagingDialog(mActivity, inputfilename);
                _FilePackagingDialog.Cancelable = false;
                // Removing each handler before adding it keeps exactly one subscription per event
                // on this dialog.
                _FilePackagingDialog.OnFilePackaingCancel -= _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingCancel += _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingUpload -= _FilePackagingDialog_OnFilePackaingUpload;
                _FilePackagingDialog.OnFilePackaingUpload += _FilePackagingDialog_OnFilePackaingUpload;
                _FilePackagingDialog.Show(outerTransaction, "File Packaging");

                // The dialog is shown before the thread starts because PackageFile immediately
                // writes progress into _FilePackagingDialog.
                _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));
                _FilePackageThread = new Thread(() => PackageFile(_Cts.Token, inputfilename));
                _FilePackageThread.Priority = ThreadPriority.Highest;
                _FilePackageThread.Start();


            }
            else
            {

            }

        }
        private void ViewFileMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {


        }
        //create folder function
        private void AddfolderMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // Prompts for a folder name and creates it inside _CurrentPath. An empty name only
            // produces a toast.
            EditText input = new EditText(mActivity);
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mActivity);
            builder.SetTitle(GetString(Resource.String.createFolderDialogString));
            builder.SetView(input);
            builder.SetPositiveButton(GetString(Resource.String.okString), (senderAlert, args) => {
                if (input.Text.ToString().Length == 0)
                {
                    Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.folderNameErrorDialog), ToastLength.Long).Show();
                    return;
                }

                string result = input.Text.ToString();

                CreateFolder(result);
                RefreshFilesList(_CurrentPath);

            });

            builder.SetNegativeButton(GetString(Resource.String.cancelString), (senderAlert, args) => {
                return;
            });


            var dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Makes the current folder the favourite.
        /// </summary>
        private void MFavouriteButton_Click(object sender, EventArgs e)
        {
            CheckFavPath();
        }

        /// <summary>
        /// Both branches store _CurrentPath as the favourite and show the filled icon. The only
        /// difference is whether a favourite existed before.
        /// </summary>
        private void CheckFavPath()
        {
            if (string.IsNullOrEmpty(_FavouritePath))
            {
                _FavouritePath = _CurrentPath;
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.ic_file_fav);
            }

            else
            {
                _FavouritePath = _CurrentPath;

                mFavouriteButton.SetBackgroundResource(Resource.Drawable.ic_file_fav);
            }
        }


        /// <summary>
        /// Makes path the favourite. If it already is the favourite, a toast says so, and the value
        /// is still reassigned, which leaves the stored setting unchanged.
        /// </summary>
        private void CheckFavPath(string path)
        {

            if (path == _FavouritePath)
            {
                Toast.MakeText(mActivity, "Already a favorite path", ToastLength.Short).Show();
            }
            if (string.IsNullOrEmpty(_FavouritePath))
            {
                _FavouritePath = path;
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.ic_file_fav);
            }

            else
            {
                _FavouritePath = path;

                mFavouriteButton.SetBackgroundResource(Resource.Drawable.ic_file_fav);
            }
        }


        /// <summary>
        /// Ensures the default session folder exists and relists. Mkdir creates only the last path
        /// level, so its parent must already exist.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            _RootPath = AppGlobal.APP_ROOT_FOLDER;
            Java.IO.File applocation = new Java.IO.File(AppGlobal.APP_DEFAULT_SESSION);
            if (!applocation.Exists())
            {
                applocation.Mkdir();
            }
            try
            {
                // On the first resume _CurrentPath is null, so directory.Split throws inside
                // RefreshFilesList. The catch then lists the app root instead.
                RefreshFilesList(_CurrentPath);
            }
            catch (Exception)
            {
                RefreshFilesList(AppGlobal.APP_ROOT_FOLDER);
            }
        }

        /// <summary>
        /// Adds the long-pressed entry to the selection and highlights it. A second long-press on
        /// the same entry changes nothing, since removal happens only in the single-click handler.
        /// </summary>
        private void _listview_ItemLongClick(object sender, ItemLongClickEventArgs e)
        {

            FileSystemInfo filesysteminfo = _adapter.GetItem(e.Position);
            var dataArray = new List<string>();
            var uri = Uri.Parse(filesysteminfo.FullName);
            if (!_Uris.ContainsKey(filesysteminfo.FullName))
            {
                _Uris.Add(filesysteminfo.FullName, uri);
                _adapter.SelectItem(e.Position, true);
                _listview.RefreshDrawableState();
            }
            System.Console.WriteLine("file :{0} added", filesysteminfo.FullName);
        }

        /// <summary>
        /// Handles the per-row action menu. The row's path is added to the selection first, so
        /// delete and share act on this row together with anything selected earlier. The action
        /// string is compared case-insensitively with localized resource strings.
        /// </summary>
        private void _adapter_MoreButtonPressedEventHandler(object sender, moreButtonEventArgs e)
        {
            var filesysteminfo = e.Directory;

            // Takes the last '/' segment, so ".../S1/trial.shpf" gives "trial.shpf".
            var split = filesysteminfo.Split('/');
            var filename = split[split.Length - 1];
            var option = e.action;
            var uri = Uri.Parse(filesysteminfo);
            if (!_Uris.ContainsKey(filesysteminfo))
            {
                _Uris.Add(filesysteminfo, uri);
                _listview.RefreshDrawableState();
            }

            // View opens files by suffix and navigates into folders. The suffix tests have no dot,
            // so for example a name ending in "xpdf" counts as a PDF.
            if (string.Equals(option, GetString(Resource.String.view_String), StringComparison.OrdinalIgnoreCase))
            {

                if (e.isFile)
                {
                    datafile = filesysteminfo.ToString();
                    if (datafile.EndsWith("pdf"))
                    {
                        Java.IO.File file = new Java.IO.File(datafile);
                        file.SetReadable(true);

                        // FileProvider turns the local path into a content Uri. The
                        // GrantReadUriPermission flag below lets the external viewer read it.
                        Uri fileURI = FileProvider.GetUriForFile(mActivity, "com.example.trignoavanti.fileprovider", file);
                        Intent viewPdfIntent = new Intent(Intent.ActionView);
                        viewPdfIntent.AddFlags(ActivityFlags.ClearTop);
                        viewPdfIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        viewPdfIntent.SetDataAndType(fileURI, "application/pdf");
                        try
                        {
                            StartActivity(viewPdfIntent);
                        }
                        catch (ActivityNotFoundException e1)
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.unsupportCsvString), ToastLength.Long).Show();
                        }
                    }
                    else if (datafile.EndsWith("csv") || datafile.EndsWith("xlsx") || datafile.EndsWith("xls"))
                    {
                        Java.IO.File file = new Java.IO.File(datafile);
                        file.SetReadable(true);

                        Uri fileURI = FileProvider.GetUriForFile(mActivity, "com.example.trignoavanti.fileprovider", file);
                        Intent viewCsvIntent = new Intent(Intent.ActionView);
                        viewCsvIntent.AddFlags(ActivityFlags.ClearTop);
                        viewCsvIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        // CSV, XLSX and XLS are all offered under the text/csv type.
                        viewCsvIntent.SetDataAndType(fileURI, "text/csv");
                        try
                        {
                            StartActivity(viewCsvIntent);
                        }
                        catch (ActivityNotFoundException e1)
                        {
                            Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.unsupportCsvString), ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        // Any other file is treated as a recording and opened in
                        // RangeViewerDialog2. Its save event leads to
                        // RangeviewerDialog_OnSaveRangeViewer, which reads datafile set above.
                        try
                        {
                            var rangeViewerTransaction = mActivity.FragmentManager.BeginTransaction();
                            var rangeviewerdialog = new RangeViewerDialog2(mActivity, filesysteminfo.ToString()) { Cancelable = false };
                            rangeviewerdialog.OnSaveRangeViewer -= RangeviewerDialog_OnSaveRangeViewer;
                            rangeviewerdialog.OnSaveRangeViewer += RangeviewerDialog_OnSaveRangeViewer;
                            rangeviewerdialog.Show(rangeViewerTransaction, "range viewer dialog");
                        }
                        catch (Exception)
                        {
                            System.Console.WriteLine("Read shpf file fail");
                        }
                    }

                }
                else
                {
                    // A folder row navigates into that folder.
                    RefreshFilesList(filesysteminfo);
                }
            }
            else if (string.Equals(option, GetString(Resource.String.delete_String), StringComparison.OrdinalIgnoreCase))
            {
                // The dialog title shows only the tapped row's name, but confirming deletes
                // everything in _Uris.
                if (_Uris.Any())
                {
                    Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(mActivity);
                    var split1 = filesysteminfo.Split('/');
                    alertDialog.SetTitle(split1[split1.Length - 1]);
                    alertDialog.SetMessage(GetString(Resource.String.confirmDeleteContentString));
                    alertDialog.SetPositiveButton(GetString(Resource.String.delete_String), (senderAlert, args) =>
                    {
                        DeleteFile();
                        RefreshFilesList(_CurrentPath);
                        FileUtils.UpdateFileRecordTable(null);
                        _listview.RefreshDrawableState();
                        // Reloads the favourite from the settings after deletion. The setter
                        // writes back only when the value differs.
                        _FavouritePath = TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation;
                    });

                    alertDialog.SetNegativeButton(GetString(Resource.String.cancelString), (senderAlert, args) => {

                        return;
                    });


                    var dialog = alertDialog.Create();
                    dialog.Show();
                    
                }
            }
            else if (string.Equals(option, GetString(Resource.String.share_String), StringComparison.OrdinalIgnoreCase))
            {
                // Same packaging flow as the radial share item, now including the tapped row.
                if (_Uris.Count != 0)
                {

                    _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
                    if (_TotalSelectedFiles == 0)
                    {
                        Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.pleaseSelectFilesString), ToastLength.Long).Show();
                        return;
                    }
                    var inputfilename = "data.zip";

                    //Display dialog fragment
                    var outerTransaction = mActivity.FragmentManager.BeginTransaction();
                    _FilePackagingDialog = new FilePackagingDialog(mActivity, inputfilename);
                    _FilePackagingDialog.Cancelable = false;
                    _FilePackagingDialog.OnFilePackaingCancel -= _FilePackagingDialog_OnFilePackaingCancel;
                    _FilePackagingDialog.OnFilePackaingCancel += _FilePackagingDialog_OnFilePackaingCancel;
                    _FilePackagingDialog.OnFilePackaingUpload -= _FilePackagingDialog_OnFilePackaingUpload;
                    _FilePackagingDialog.OnFilePackaingUpload += _FilePackagingDialog_OnFilePackaingUpload;
                    _FilePackagingDialog.Show(outerTransaction, "File Packaging");

                    _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));
                    _FilePackageThread = new Thread(() => PackageFile(_Cts.Token, inputfilename));
                    _FilePackageThread.Priority = ThreadPriority.Highest;
                    _FilePackageThread.Start();

                }
                else
                {

                }
            }
            else if (string.Equals(option, GetString(Resource.String.exportString), StringComparison.OrdinalIgnoreCase))
            {
                // Only .shpf recordings can be exported. Any other file gets a toast and nothing
                // else happens.
                if (_Uris.Count != 0)
                {
                    datafile = filesysteminfo.ToString();
                    if (!datafile.EndsWith("shpf"))
                    {
                        Toast.MakeText(mActivity, Resource.String.inValidSHPFTask, ToastLength.Long).Show();
                        return;
                    }
                    var tempPath = datafile.Substring(0, datafile.LastIndexOf("/"));
                    var tempfilename = datafile.Substring(datafile.LastIndexOf("/") + 1);

                    // Removes the five-character ".shpf" suffix to suggest a name, so "trial.shpf"
                    // gives "trial".
                    var selectedFirstInput = tempfilename.Substring(0, tempfilename.Length - 5);
                    var rangeViewerTransaction = mActivity.FragmentManager.BeginTransaction();
                    // The dialog raises OnFileExporting with the chosen name, which starts the
                    // export thread. OnDismissed relists the folder so the new spreadsheet
                    // appears.
                    _FileExportingDialog = new FileExportingDialog(mActivity, selectedFirstInput, datafile) { Cancelable = false };
                    _FileExportingDialog.OnFileExportingCancel -= _FileExportingDialog_OnFileExportingCancel;
                    _FileExportingDialog.OnFileExportingCancel += _FileExportingDialog_OnFileExportingCancel;
                    _FileExportingDialog.OnFileExporting -= _FileExportingDialog_OnFileExporting;
                    _FileExportingDialog.OnFileExporting += _FileExportingDialog_OnFileExporting;
                    _FileExportingDialog.OnDismissed += _FileExportingDialog_OnDismissed; 
                    _FileExportingDialog.Show(rangeViewerTransaction, "File Exporting");
                }
            }
            else if (string.Equals(option, GetString(Resource.String.rename_String), StringComparison.OrdinalIgnoreCase))
            {
                // The rename hint is the part before the first dot, so "trial.v2.shpf" shows
                // "trial". RenameFile then adds the extension back according to the old file type.
                if (_Uris.Count != 0)
                {
                    var savetocsvLayout = LayoutInflater.From(mActivity).Inflate(Resource.Layout.singleinput_layout, null);
                    var filename1 = savetocsvLayout.FindViewById<EditText>(Resource.Id.FileName);
                    filename1.Hint = filename.Split('.')[0];
                    Android.Support.V7.App.AlertDialog.Builder alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mActivity);
                    alertbuilder.SetView(savetocsvLayout);
                    if (new Java.IO.File(filesysteminfo).IsDirectory)
                        alertbuilder.SetTitle(GetString(Resource.String.renameFolderDialog_String));
                    else
                        alertbuilder.SetTitle(GetString(Resource.String.renameFiledialog_String));
                    alertbuilder.SetCancelable(false)
                                .SetPositiveButton(GetString(Resource.String.confirmString), (a, b) =>
                                {
                                    // RenameFile returns false when RenameTo fails, for example
                                    // when the target name already exists. The toast picks folder
                                    // or file wording from the old path.
                                    var success = RenameFile(filename1.Text, filesysteminfo);
                                    var wholepath = filesysteminfo;
                                    var file = new Java.IO.File(wholepath);
                                    if (success == false)
                                    {
                                        alertbuilder.Dispose();
                                        if (file.IsDirectory)
                                            Toast.MakeText(mActivity, GetString(Resource.String.renameFilenameExistMessage), ToastLength.Long).Show();
                                        else
                                            Toast.MakeText(mActivity, GetString(Resource.String.renameCSVNameExistMessage), ToastLength.Long).Show();
                                    }
                                    else
                                    {
                                        if (file.IsDirectory)
                                            Toast.MakeText(mActivity, GetString(Resource.String.renameFolderSuccessMessage), ToastLength.Long).Show();
                                        else
                                            Toast.MakeText(mActivity, GetString(Resource.String.renameCSVSuccessMessage), ToastLength.Long).Show();
                                    }
                                    // Relists whether or not the rename succeeded, then passes the
                                    // folder plus the typed name to the record table.
                                    RefreshFilesList(_CurrentPath);
                                    FileUtils.UpdateFileRecordTable(_CurrentPath + "/" + filename1.Text);
                                   _listview.RefreshDrawableState();
                                })
                                .SetNegativeButton(GetString(Resource.String.cancelString), (a, b) =>
                                {
                                    alertbuilder.Dispose();
                                });

                    var dialog = alertbuilder.Create();
                    dialog.Show();
                }
            }
            else
            {
                // Any action text not matched above makes the row's path the favourite folder.
                CheckFavPath(filesysteminfo.ToString());
                RefreshFilesList(_CurrentPath);
                FileUtils.UpdateFileRecordTable(null);
            }
        }

        /// <summary>
        /// Relists after the export dialog closes, so a newly written spreadsheet shows up.
        /// </summary>
        private void _FileExportingDialog_OnDismissed(object sender, EventArgs e)
        {
            RefreshFilesList(_CurrentPath);
        }

        /// <summary>
        /// Prompts for an output name, defaulting to the recording's name without ".shpf". It then
        /// swaps the text box for a busy indicator while the spreadsheet is written into the
        /// recording's own folder.
        /// </summary>
        private void SaveToCSVDialog(string datafilePath)
        {
            var filePath = datafilePath.Substring(0, datafilePath.LastIndexOf("/"));

            var savetocsvLayout = LayoutInflater.From(mActivity).Inflate(Resource.Layout.singleinput_layout, null);
            var TopInstruction = savetocsvLayout.FindViewById<TextView>(Resource.Id.TopInstruction);
            var filename = savetocsvLayout.FindViewById<EditText>(Resource.Id.FileName);
            var outputFileName = datafilePath.Substring(datafilePath.LastIndexOf("/") + 1);

            var selectedInput = outputFileName.Substring(0, outputFileName.Length - 5);

            filename.Hint = selectedInput;
            Android.Support.V7.App.AlertDialog.Builder alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mActivity);
            alertbuilder.SetView(savetocsvLayout);
            alertbuilder.SetTitle(GetString(Resource.String.saveAstring));

            alertbuilder.SetCancelable(false)
                        .SetPositiveButton(GetString(Resource.String.exportString), async (a, b) =>
                        {
                            var outputname = filename.Text;

                            if (string.IsNullOrEmpty(filename.Text))
                                outputname = selectedInput;
                            SfBusyIndicator sfBusyIndicator = new SfBusyIndicator(mActivity);
                            sfBusyIndicator.AnimationType = AnimationTypes.Gear;
                            sfBusyIndicator.ViewBoxWidth = 200;
                            sfBusyIndicator.ViewBoxHeight = 200;
                            // The EditText is removed from its parent and the indicator put in its
                            // place, so the dialog shows progress instead of input.
                            var viewGroup = (ViewGroup)filename.Parent;
                            viewGroup.RemoveView(filename);
                            LinearLayout.LayoutParams linearparams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                            viewGroup.AddView(sfBusyIndicator, linearparams);
                            sfBusyIndicator.IsBusy = true;
                            // WriteToExcelFile contains no await, so the conversion runs to
                            // completion on the calling thread before this await resumes.
                            if (await WriteToExcelFile(filePath + "/", outputname, datafilePath))
                            {
                                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.exportSuccessString) + " " + outputname + ".csv", ToastLength.Long).Show();
                                sfBusyIndicator.IsBusy = false;
                            }
                            alertbuilder.Dispose();
                        })
                        .SetNegativeButton(GetString(Resource.String.cancelString), (a, b) =>
                        {
                            alertbuilder.Dispose();
                        });

            var dialog = alertbuilder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Wraps the synchronous conversion in a Task, which completes with its result.
        /// </summary>
        private async Task<bool> WriteToExcelFile(string path, string outputname, string shpfFileName)
        {
            return ReadShpfforCSVinBackground(path, outputname, shpfFileName);
        }

        /// <summary>
        /// Reads a .shpf recording and writes a workbook with two columns per channel, a time
        /// column "X[s]" followed by the samples. The output goes to path plus outputname. The
        /// input stream is closed only after the output has been written.
        /// </summary>
        private bool ReadShpfforCSVinBackground(string path, string outputname, string shpfFileName)
        {
            double persamplerate;
            var samplelist = new List<double>();
            var datalist = new List<List<float>>();
            var titlelist = new List<string>();
            var outputlist = new List<string>();
            FileStream stream = new FileStream(shpfFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            ShpfFile shpflist = new ShpfFile();
            shpflist.LoadShpfFile(stream);
            var header = shpflist.ReadHeader();
            var channellist = shpflist.ReadParameterList();
            // Maps each sample slot in a frame to its channel. For example, channel A with width 2
            // and channel B with width 1 give [0,0,1]. The channel widths must together fit in
            // SampleNumPerFrame, or the fill loop overruns the array.
            var channelIndexArray = new int[header.SampleNumPerFrame];
            // Counts the samples routed to each channel index.
            var postotalchunk = new int[header.ChannelNum];
            int channelcounter = 0;
            int channelCount = channellist.Count();
            {
                for (int i = 0; i < channelCount; i++)
                {
                    persamplerate = channellist[i].PerChannelSampleRate;
                    // Time step between samples. For example, 1000 Hz gives 0.001 s.
                    samplelist.Add(1 / persamplerate);
                    titlelist.Add(channellist[i].Name);
                    var channelwidth = channellist[i].ChannelWidth;
                    List<float> perchannellist = new List<float>();
                    datalist.Add(perchannellist);
                    for (int j = 0; j < channelwidth; j++)
                    {
                        channelIndexArray[channelcounter] = i;
                        channelcounter++;
                    }
                }
            }
            // Each frame is split across the channels by slot. With map [0,0,1], frame [a1,a2,b1]
            // adds a1 and a2 to A and b1 to B.
            for (int i = 0; i < shpflist.TotalFrames; i++)
            {
                float[] onechunk = shpflist.ReadDataFrame();

                for (int j = 0; j < onechunk.Length; j++)
                {
                    datalist[channelIndexArray[j]].Add(onechunk[j]);
                    postotalchunk[channelIndexArray[j]] += 1;
                }
            }
            var app = new Syncfusion.XlsIO.ExcelEngine();
            Syncfusion.XlsIO.IApplication excelApp = app.Excel;
            excelApp.DefaultVersion = Syncfusion.XlsIO.ExcelVersion.Excel2016;
            Syncfusion.XlsIO.IWorkbook workbook = excelApp.Workbooks.Create(1);
            Syncfusion.XlsIO.IWorksheet worksheet = workbook.Worksheets[0];
            var col = 1;
            for (int i = 0; i < titlelist.Count; i++)
            {
                // Row 1 holds the headers. Channel k (from 0) uses columns 2k+1 and 2k+2, so the
                // first channel fills A and B and the second fills C and D.
                worksheet.Range[GetColNameFromIndex(col) + 1].Text = "X[s]";
                col++;
                worksheet.Range[GetColNameFromIndex(col) + 1].Text = titlelist[i];
                col++;
            }
            col = 1;
            // Data starts in row 2. Time begins at 0 and grows by each channel's own step, so a
            // 1000 Hz channel reads 0, 0.001, 0.002 and so on.
            for (int i = 0; i < datalist.Count; i++)
            {
                double x = 0;
                var oneData = datalist[i];
                for (int j = 0; j < oneData.Count; j++)
                {

                    worksheet.Range[GetColNameFromIndex(col) + (j + 2)].Value2 = x;
                    x = x + samplelist[i];
                    // The increment and decrement move to the value column and back, so col stays
                    // on the time column for the whole loop.
                    col++;

                    worksheet.Range[GetColNameFromIndex(col) + (j + 2)].Value2 = oneData[j];
                    col--;
                }
                // After a channel's rows, the cursor moves two columns to that channel's pair.
                col++;
                col++;
            }
            //Saving the workbook to stream in xlsx format
            MemoryStream stream1 = new MemoryStream();

            workbook.SaveAs(stream1);
            //Close the workbook
            workbook.Close();
            //Close Excel engine
            app.Dispose();
            stream1.Position = 0;
            FileStream final;
            // A name that already ends in .csv, .xls or .xlsx is kept as typed. Any other name
            // gets ".csv" appended, so "run1" becomes "run1.csv".
            if (outputname.EndsWith(".csv") || outputname.EndsWith(".xls") || outputname.EndsWith(".xlsx"))
                final = System.IO.File.Create(path + outputname);
            else
                final = System.IO.File.Create(path + outputname + ".csv");
            stream1.WriteTo(final);
            final.Close();
            stream.Close();

            return true;
        }

        /// <summary>
        /// Converts a 1-based column number to spreadsheet letters in base 26 with no zero digit.
        /// For 28: (27 % 26) = 1 gives 'B', then (28 − 1) / 26 = 1 gives 'A', so the result is
        /// "AB". A value of 0 or less returns an empty string.
        /// </summary>
        private string GetColNameFromIndex(int columnNumber)
        {
            int dividend = columnNumber;
            string columnName = string.Empty;
            while (dividend > 0)
            {
                int modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = (int)((dividend - modulo) / 26);
            }
            return columnName;
        }

        /// <summary>
        /// Starts the export on a high-priority worker with a fresh 100 second token source. The
        /// output goes into the recording's folder, and the trailing "/" is added here because
        /// ExportFile joins the folder and name directly.
        /// </summary>
        private void _FileExportingDialog_OnFileExporting(object sender, OnFileExportingEventArgs e)
        {
            _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));
            var datafilePath = e.DataFilePath;
            var filePath = datafilePath.Substring(0, datafilePath.LastIndexOf("/"));
            var outputname = e.OutputFileName;
            _FileExportThread = new Thread(() => ExportFile(_Cts.Token, filePath+"/", outputname, datafilePath));
            _FileExportThread.Priority = ThreadPriority.Highest;
            _FileExportThread.Start();

        }

        /// <summary>
        /// Does the same conversion as ReadShpfforCSVinBackground, but on a worker thread. It also
        /// tells the export dialog when it finishes and appends ".xlsx" to a name with no known
        /// extension. Errors are only logged. The finally block closes both streams on every path,
        /// and closing an already closed FileStream does nothing.
        /// </summary>
        private void ExportFile(CancellationToken _Cts, string path, string outputname, string shpfFileName)
        {
            double persamplerate;
            var samplelist = new List<double>();
            var datalist = new List<List<float>>();
            var titlelist = new List<string>();
            var outputlist = new List<string>();
            FileStream stream = null;
            FileStream final = null;
            try
            {
            stream = new FileStream(shpfFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            ShpfFile shpflist = new ShpfFile();
            shpflist.LoadShpfFile(stream);
            var header = shpflist.ReadHeader();
            var channellist = shpflist.ReadParameterList();
            var channelIndexArray = new int[header.SampleNumPerFrame];
            var postotalchunk = new int[header.ChannelNum];
            int channelcounter = 0;
            int channelCount = channellist.Count();
            {
                for (int i = 0; i < channelCount; i++)
                {
                    persamplerate = channellist[i].PerChannelSampleRate;
                    // Time step between samples. For example, 1000 Hz gives 0.001 s.
                    samplelist.Add(1 / persamplerate);
                    titlelist.Add(channellist[i].Name);
                    var channelwidth = channellist[i].ChannelWidth;
                    List<float> perchannellist = new List<float>();
                    datalist.Add(perchannellist);
                    for (int j = 0; j < channelwidth; j++)
                    {
                        channelIndexArray[channelcounter] = i;
                        channelcounter++;
                    }
                }
            }
            for (int i = 0; i < shpflist.TotalFrames; i++)
            {
                float[] onechunk = shpflist.ReadDataFrame();

                for (int j = 0; j < onechunk.Length; j++)
                {
                    datalist[channelIndexArray[j]].Add(onechunk[j]);
                    postotalchunk[channelIndexArray[j]] += 1;
                }
            }
            var app = new Syncfusion.XlsIO.ExcelEngine();
            Syncfusion.XlsIO.IApplication excelApp = app.Excel;
            excelApp.DefaultVersion = Syncfusion.XlsIO.ExcelVersion.Excel2013;
            Syncfusion.XlsIO.IWorkbook workbook = excelApp.Workbooks.Create(1);
            Syncfusion.XlsIO.IWorksheet worksheet = workbook.Worksheets[0];
            var col = 1;
            for (int i = 0; i < titlelist.Count; i++)
            {
                worksheet.Range[GetColNameFromIndex(col) + 1].Text = "X[s]";
                col++;
                worksheet.Range[GetColNameFromIndex(col) + 1].Text = titlelist[i];
                col++;
            }
            col = 1;
            for (int i = 0; i < datalist.Count; i++)
            {
                double x = 0;
                var oneData = datalist[i];
                for (int j = 0; j < oneData.Count; j++)
                {

                    // Writes the time value and then the sample one column to the right, using the
                    // same column layout as the header row.
                    worksheet.Range[GetColNameFromIndex(col) + (j + 2)].Value2=x;
                    x = x + samplelist[i];
                    col++;

                    worksheet.Range[GetColNameFromIndex(col) + (j + 2)].Value2 = oneData[j];
                    col--;
                }
                col++;
                col++;
            }
            //Saving the workbook to stream in xlsx format
            MemoryStream stream1 = new MemoryStream();
            workbook.SaveAs(stream1);
            //Close the workbook
            workbook.Close();
            //Close Excel engine
            app.Dispose();
            stream1.Position = 0;
            // "trial" becomes "trial.xlsx", while "trial.csv" is written exactly as named.
            if (outputname.EndsWith(".csv") || outputname.EndsWith(".xls") || outputname.EndsWith(".xlsx"))
                final = System.IO.File.Create(path + outputname);
            else
                final = System.IO.File.Create(path + outputname + ".xlsx");
            stream1.WriteTo(final);
            final.Close();
            stream.Close();

            // Reached only when every step above succeeded. The dialog is not told about failures.
            _FileExportingDialog.FinishPackage();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            finally
            {
                final?.Close();
                stream?.Close();
            }
        }

        /// <summary>
        /// Stops an export by aborting its worker thread. The abort unwinds through ExportFile's
        /// finally block, which closes the open streams.
        /// </summary>
        private void _FileExportingDialog_OnFileExportingCancel(object sender, OnFileExportingCancelEventArgs e)
        {
            System.Console.WriteLine("cancel file exporting!");
            _FileExportThread.Abort();
        }

        /// <summary>
        /// Renames within _CurrentPath, adding an extension according to the old file's type.
        /// Folders keep the typed name, PDFs get .pdf, and csv, xls or xlsx files get .xlsx. For
        /// example, "trial.csv" renamed to "run2" becomes "run2.xlsx". Anything else gets .shpf.
        /// The result is whatever RenameTo reports.
        /// </summary>
        private bool RenameFile(string newFilename, string filesysteminfo)
        {
            Java.IO.File oldfile = new Java.IO.File(filesysteminfo);
            Java.IO.File newfile = new Java.IO.File(_CurrentPath + "/" + newFilename);
            if (oldfile.IsDirectory)
            {
                if (oldfile.RenameTo(newfile))
                    return true;
                else
                    return false;
            }
            else if (filesysteminfo.EndsWith("pdf"))
            {
                var filename1 = newFilename + ".pdf";
                var newpdffile = new Java.IO.File(_CurrentPath + "/" + filename1);
                if (oldfile.RenameTo(newpdffile))
                    return true;
                else
                    return false;
            }
            else if (filesysteminfo.EndsWith("csv") || filesysteminfo.EndsWith("xls") || filesysteminfo.EndsWith("xlsx"))
            {
                var filename1 = newFilename + ".xlsx";
                var newcsvfile = new Java.IO.File(_CurrentPath + "/" + filename1);
                if (oldfile.RenameTo(newcsvfile))
                    return true;
                else
                    return false;
            }
            else
            {
                var filename1 = newFilename + ".shpf";
                var newshpffile = new Java.IO.File(_CurrentPath + "/" + filename1);
                if (oldfile.RenameTo(newshpffile))
                    return true;
                else
                    return false;
            }


        }

        /// <summary>
        /// A tap on a file opens it by type and then removes it from the selection if it was
        /// selected. A tap on a folder navigates into it. This range viewer dialog can be
        /// dismissed, unlike the one opened from the row menu.
        /// </summary>
        private void _listview_ItemClick(object sender, ItemClickEventArgs e)
        {
            FileSystemInfo filesysteminfo = _adapter.GetItem(e.Position);
            if (Helpers.IsFile(filesysteminfo))
            {
                // Recorded so a later range-viewer save knows which recording to summarise.
                datafile = filesysteminfo.ToString();
                if (datafile.EndsWith("pdf"))
                {
                    Java.IO.File file = new Java.IO.File(datafile);
                    file.SetReadable(true);

                    Uri fileURI = FileProvider.GetUriForFile(mActivity, "com.example.trignoavanti.fileprovider", file);
                    Intent viewPdfIntent = new Intent(Intent.ActionView);
                    viewPdfIntent.AddFlags(ActivityFlags.ClearTop);
                    viewPdfIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    viewPdfIntent.SetDataAndType(fileURI, "application/pdf");
                    try
                    {
                        StartActivity(viewPdfIntent);
                    }
                    catch (ActivityNotFoundException e1)
                    {
                        Toast.MakeText(Android.App.Application.Context, "Install a pdf viewer.", ToastLength.Long).Show();
                    }
                }
                else if (datafile.EndsWith("csv") || datafile.EndsWith("xlsx") || datafile.EndsWith("xls"))
                {
                    Java.IO.File file = new Java.IO.File(datafile);
                    file.SetReadable(true);

                    Uri fileURI = FileProvider.GetUriForFile(mActivity, "com.example.trignoavanti.fileprovider", file);
                    Intent viewCsvIntent = new Intent(Intent.ActionView);
                    viewCsvIntent.AddFlags(ActivityFlags.ClearTop);
                    viewCsvIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    viewCsvIntent.SetDataAndType(fileURI, "text/csv");
                    try
                    {
                        StartActivity(viewCsvIntent);
                    }
                    catch (ActivityNotFoundException e1)
                    {
                        Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.unsupportCsvString), ToastLength.Long).Show();
                    }
                }
                else
                {
                    try
                    {
                        var rangeViewerTransaction = mActivity.FragmentManager.BeginTransaction();
                        var rangeviewerdialog = new RangeViewerDialog2(mActivity, filesysteminfo.ToString()) { Cancelable = true };
                        rangeviewerdialog.OnSaveRangeViewer -= RangeviewerDialog_OnSaveRangeViewer;
                        rangeviewerdialog.OnSaveRangeViewer += RangeviewerDialog_OnSaveRangeViewer;
                        rangeviewerdialog.Show(rangeViewerTransaction, "range viewer dialog");

                    }
                    catch (Exception)
                    {
                        Toast.MakeText(mActivity, "Read error", ToastLength.Long).Show();
                        System.Console.WriteLine("Read shpf file fail");
                    }
                }

                // Opening a selected file also deselects it, which is the only way a long-press
                // selection gets removed without a refresh.
                var uri = Uri.Parse(filesysteminfo.FullName);
                if (_Uris.ContainsKey(filesysteminfo.FullName))
                {
                    _Uris.Remove(filesysteminfo.FullName);
                    _adapter.SelectItem(e.Position, false);
                    _listview.RefreshDrawableState();
                }
            }
            else
            {
                RefreshFilesList(filesysteminfo.FullName);
            }
        }

        /// <summary>
        /// Builds a summary of datafile over the range chosen in the viewer. When the model reports
        /// it is not ready, the toast asks for an end time later than the start time.
        /// </summary>
        private void RangeviewerDialog_OnSaveRangeViewer(object sender, OnRangeViewerSaveEventArgs e)
        {
            SummaryActivity summaryActivity = new SummaryActivity();

            SummaryModel summaryModel = new SummaryModel(datafile, false, e.StartDate, e.EndDate, 1000,
                                                                    "RMS", TimeRangeType.Absolute);
            if (summaryModel.IsReady)
                summaryActivity.CreateSummaryChart(mActivity, summaryModel);
            else
                Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.ensureEndTimeLargerStartTimeString), ToastLength.Long).Show();
        }

        /// <summary>
        /// Jumps straight back to the app root folder.
        /// </summary>
        private void MRootButton_Click(object sender, EventArgs e)
        {
            RefreshFilesList(AppGlobal.APP_ROOT_FOLDER);
        }

        /// <summary>
        /// Same behaviour as the radial go-back-folder item: a no-op at the root, otherwise the
        /// parent folder.
        /// </summary>
        private void MUpButton_Click(object sender, EventArgs e)
        {
            if (_CurrentPath.Equals(_RootPath))
            {

            }
            else
            {
                var parentPath = new DirectoryInfo(_CurrentPath).Parent.FullName;
                RefreshFilesList(parentPath);

            }
        }

        /// <summary>
        /// Same confirm-then-delete flow as the radial delete item, but with fixed English dialog
        /// text.
        /// </summary>
        private void MDeleteButton_Click(object sender, EventArgs e)
        {

            if (_Uris.Any())
            {
                // there is one file checked
                Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(mActivity);
                alertDialog.SetTitle("Confirm delete");
                alertDialog.SetMessage("Are you sure you want to permanently delete this file?");
                alertDialog.SetPositiveButton("Delete", (senderAlert, args) =>
                {
                    DeleteFile();
                    RefreshFilesList(_CurrentPath);
                    FileUtils.UpdateFileRecordTable(null);

                });

                alertDialog.SetNegativeButton("Cancel", (senderAlert, args) => {

                    return;
                });


                var dialog = alertDialog.Create();
                dialog.Show();
            }
        }

        /// <summary>
        /// Same packaging and share flow as the radial share item.
        /// </summary>
        private void MShareButton_Click(object sender, EventArgs e)
        {
            if (_Uris.Count != 0)
            {
                _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
                if (_TotalSelectedFiles == 0)
                {
                    Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.pleaseSelectFilesString), ToastLength.Long).Show();
                    return;
                }
                var inputfilename = "data.zip";

                //Display dialog fragment
                var outerTransaction = mActivity.FragmentManager.BeginTransaction();
                _FilePackagingDialog = new FilePackagingDialog(mActivity, inputfilename);
                _FilePackagingDialog.Cancelable = false;
                _FilePackagingDialog.OnFilePackaingCancel -= _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingCancel += _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingUpload -= _FilePackagingDialog_OnFilePackaingUpload;
                _FilePackagingDialog.OnFilePackaingUpload += _FilePackagingDialog_OnFilePackaingUpload;
                _FilePackagingDialog.Show(outerTransaction, "File Packaging");

                _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));
                _FilePackageThread = new Thread(() => PackageFile(_Cts.Token, inputfilename));
                _FilePackageThread.Priority = ThreadPriority.Highest;
                _FilePackageThread.Start();

            }
            else
            {
                // no file checked
            }
        }

        /// <summary>
        /// Runs after packaging when the user confirms a name. A name without ".zip" gets it
        /// appended, so "session" becomes "session.zip". The zip at _JointPath is renamed to that
        /// name, and the share path is built in Downloads, the folder PackageFile wrote to.
        /// </summary>
        private void _FilePackagingDialog_OnFilePackaingUpload(object sender, OnFilePackaingUploadEventArgs e)
        {
            var dir = Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads);
            var tempoutputfilename = e.OutputFileName;
            if (!(e.OutputFileName.EndsWith(".zip")))
            {
                tempoutputfilename = tempoutputfilename + ".zip";
            }

            var file = System.IO.Path.Combine(dir.AbsolutePath, tempoutputfilename);
            FileUtils.RenameFileName(_JointPath, tempoutputfilename);
            var shareIntent = new Intent(Intent.ActionSend);
            Java.IO.File shareFile = new Java.IO.File(file);

            // Sharing goes through FileProvider with a read grant, so the receiving app gets a
            // content Uri instead of a file path.
            Android.Net.Uri fileURI = FileProvider.GetUriForFile(mActivity, "com.example.trignoavanti.fileprovider", shareFile);
            shareIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
            shareIntent.PutExtra(Intent.ExtraStream, fileURI);
            shareIntent.SetType("*/*");
            StartActivityForResult(Intent.CreateChooser(shareIntent, "Share file"), SEND_REQUEST_CODE);
        }

        /// <summary>
        /// Signals the packaging token. ZipFileRecursively notices it between buffer reads and
        /// throws, and PackageFile then deletes the partial zip.
        /// </summary>
        private void _FilePackagingDialog_OnFilePackaingCancel(object sender, OnFilePackaingCancelEventArgs e)
        {
            System.Console.WriteLine("cancel file sharing !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            _Cts.Cancel();
        }

        /// <summary>
        /// Toolbar twin of AddfolderMenuItem_ItemTapped: an empty name is rejected, otherwise the
        /// folder is created and the list refreshed.
        /// </summary>
        private void MCreateFolderButton_Click(object sender, EventArgs e)
        {
            EditText input = new EditText(mActivity);
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mActivity);
            builder.SetTitle(GetString(Resource.String.createFolderDialogString));
            builder.SetView(input);
            builder.SetPositiveButton(GetString(Resource.String.okString), (senderAlert, args) => {
                if (input.Text.ToString().Length == 0)
                {
                    Toast.MakeText(Android.App.Application.Context, GetString(Resource.String.folderNameErrorDialog), ToastLength.Long).Show();
                    return;
                }

                string result = input.Text.ToString();

                CreateFolder(result);
                RefreshFilesList(_CurrentPath);

            });

            builder.SetNegativeButton(GetString(Resource.String.cancelString), (senderAlert, args) => {
                return;
            });


            var dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Deletes every selected path, recursing into folders. Each stored Uri was parsed from an
        /// absolute path, so its Path gives that path back. The first exception stops the loop and
        /// is only logged, leaving the remaining entries untouched.
        /// </summary>
        private void DeleteFile()
        {
            try
            {
                var deletevalue = _Uris.Values;

                foreach (var item in deletevalue)
                {
                    Java.IO.File file = new Java.IO.File((item as Uri).Path);
                    DeleteRecursive(file);
                }

            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Directory.CreateDirectory also creates missing intermediate folders, so a name
        /// containing '/' creates nested folders. An existing folder is left as it is.
        /// </summary>
        private void CreateFolder(string filename)
        {

            System.IO.Directory.CreateDirectory(_CurrentPath + "/" + filename);
        }

        /// <summary>
        /// Depth-first delete. Children go before their parent, because a Java File delete of a
        /// non-empty directory fails. The Delete return value is ignored, so failures go
        /// unreported.
        /// </summary>
        private void DeleteRecursive(Java.IO.File fileOrDirectory)
        {
            if (fileOrDirectory.IsDirectory)
                foreach (var child in fileOrDirectory.ListFiles())
                {
                    DeleteRecursive(child);
                }

            fileOrDirectory.Delete();

        }

        /// <summary>
        /// Creates or overwrites the zip under Downloads, then zips the selection with entry names
        /// relative to the app root. On success it closes the streams and tells the dialog, which
        /// then offers the upload step. On cancellation or a ZipException it closes the streams and
        /// deletes the partial archive.
        /// </summary>
        private void PackageFile(CancellationToken ct, string inputFileNmae)
        {

            var dir = Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads);
            _JointPath = System.IO.Path.Combine(dir.AbsolutePath, inputFileNmae);
            FileStream filesteam = new FileStream(_JointPath, FileMode.Create, FileAccess.ReadWrite);
            ZipOutputStream outzip = new ZipOutputStream(filesteam);
            // The total is recomputed here because this thread sees the selection as it is now.
            // The dialog starts at "0/N".
            _TotalSelectedFiles = 0;
            _ProcessedFiles = 0;
            _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
            _FilePackagingDialog.UpdateProgress(String.Format(_ProcessedFiles + "/" + _TotalSelectedFiles));
            try
            {
                // The offset drops the root and its following slash. For a root "/data/App" (9
                // characters), an offset of 10 turns "/data/App/S1/a.shpf" into the entry
                // "S1/a.shpf". Selected paths are assumed to lie under the root.
                ZipFileRecursively(outzip, _Uris.Keys.ToList(), AppGlobal.APP_ROOT_FOLDER.Length + 1, ct);

                outzip.Close();
                filesteam.Close();
                System.Console.WriteLine("Zip file finished");
                _FilePackagingDialog.FinishPackage();
            }
            catch (Exception e)
            {
                if (e is OperationCanceledException)
                {
                    outzip.Close();
                    filesteam.Close();
                    Java.IO.File tmpfile = new Java.IO.File(_JointPath);
                    DeleteRecursive(tmpfile);
                }
                // Closes only the open entry and the file stream before removing the incomplete
                // zip.
                if (e is ZipException)
                {   outzip.CloseEntry();
                    filesteam.Close();
                    Java.IO.File tmpfile = new Java.IO.File(_JointPath);
                    DeleteRecursive(tmpfile);
                }


            }
        }

        /// <summary>
        /// Counts the files beneath the given paths. Folders contribute only their contents, so an
        /// empty folder adds 0. For example, {a.shpf, a folder with two files and an empty
        /// subfolder} gives 3.
        /// </summary>
        private int getFileNum(List<string> fileList)
        {
            int totalfilenum = 0;
            foreach (var file_directory in fileList)
            {
                var f = new Java.IO.File(file_directory);
                if (f.IsDirectory)
                {
                    var directorylist = new List<string>();
                    var list = f.ListFiles();
                    foreach (var i in list)
                    {
                        directorylist.Add(i.AbsolutePath);
                    }
                    totalfilenum += getFileNum(directorylist);

                }
                else
                {
                    totalfilenum += 1;
                }
            }
            return totalfilenum;

        }

        /// <summary>
        /// Writes each file under the given paths into outzip, descending into folders. Only files
        /// get entries, so empty folders do not appear in the archive. Cancellation is checked
        /// after each 2048-byte read. It closes the current entry and input, then rethrows to
        /// PackageFile.
        /// </summary>
        private void ZipFileRecursively(ZipOutputStream outzip, List<string> fileList, int basePathLength, CancellationToken ct)
        {
            const int buffersize = 2048;

            foreach (var file_directory in fileList)
            {
                Java.IO.File f = new Java.IO.File(file_directory);
                if (f.IsDirectory)
                {
                    var directorylist = new List<string>();
                    var list = f.ListFiles();
                    foreach (var i in list)
                    {
                        directorylist.Add(i.AbsolutePath);
                    }
                    ZipFileRecursively(outzip, directorylist, basePathLength, ct);

                }
                else
                {
                    var buffer = new byte[buffersize];

                    BufferedInputStream bufferInput = null;
                    bufferInput = new BufferedInputStream(System.IO.File.OpenRead(file_directory), buffersize);
                    int length;
                    var filename = file_directory.Substring(file_directory.LastIndexOf("/") + 1);
                    var relativePath = file_directory.Substring(basePathLength);
                    // The entry name is the path with the root prefix removed, so the archive
                    // keeps the folder layout below the app root.
                    ZipEntry outZipEntry = new ZipEntry(file_directory.Substring(basePathLength));
                    outzip.PutNextEntry(outZipEntry);
                    try
                    {
                        while ((length = bufferInput.Read(buffer, 0, buffersize)) != -1)
                        {
                            if (ct.IsCancellationRequested)
                            {
                                throw new System.OperationCanceledException();
                            }

                            outzip.Write(buffer, 0, length);
                            // Flushing after every chunk pushes the data out at once, at the cost
                            // of more write calls.
                            outzip.Flush();
                        }
                        outzip.CloseEntry();
                        bufferInput.Close();
                        // Progress advances once per completed file, matching the file count from
                        // getFileNum.
                        _ProcessedFiles++;
                        _FilePackagingDialog.UpdateProgress(String.Format(_ProcessedFiles + "/" + _TotalSelectedFiles));

                    }
                    catch (System.OperationCanceledException)
                    {
                        outzip.CloseEntry();
                        bufferInput.Close();
                        throw new System.OperationCanceledException();
                    }
                }
            }

        }

        /// <summary>
        /// Shows one folder. It sets the path label, creates the folder if missing, drops the old
        /// selection, and lists the visible entries. Files are filtered by the current extension
        /// filter, while folders are always listed. If the listing throws, it shows a toast and
        /// returns before _CurrentPath changes, so the browser stays where it was.
        /// </summary>
        public void RefreshFilesList(string directory)
        {
            var split = directory.Split('/');
            var filename = split[split.Length - 1];
            var splitRootPath = _RootPath.Split('/');
            var rootPathName = splitRootPath[splitRootPath.Length - 1];
            // Only the last path segment is compared with the root's last segment. On a match the
            // localized parent-folder name is shown instead of the raw name.
            if (filename == rootPathName)
            {
                mCurrentFileName.SetText(GetString(Resource.String.sessionDataParentFolderName), TextView.BufferType.Normal);
            }
            else
                mCurrentFileName.SetText(filename, TextView.BufferType.Normal);
            // Ensure that the directory exists for safety, mkdirs will do nothing if it does.
            Java.IO.File f1 = new Java.IO.File(directory);
            // Mkdir creates only the final level, so a path with missing parents stays missing,
            // and the listing below then fails into the catch.
            if (!f1.Exists())
            {
                f1.Mkdir();
            }
            IList<FileSystemInfo> items = new List<System.IO.FileSystemInfo>();
            var dir = new DirectoryInfo(directory);

            // Clear Uris
            _Uris.Clear();
            // A new dictionary after clearing means any later delete or share acts only on
            // selections made in this listing.
            _Uris = new Dictionary<string, IParcelable>();
            // Keeps a filter set by the spinner, and otherwise falls back to the globally stored
            // one.
            currentFileFilter = currentFileFilter ?? TrignoGlobal.Singleton.Instance.CurrentFileFilter;

            try
            {
                // Populate the List.
                foreach (FileSystemInfo folder in dir.GetFileSystemInfos().Where(item => Helpers.IsVisible(item)))
                {

                    if (Helpers.IsFile(folder))
                    {
                        // A filter ending in .shpf keeps only .shpf files, and one ending in .pdf
                        // keeps only PDFs. Any of .xlsx, .csv or .xls keeps all three spreadsheet
                        // types, and any other filter keeps every file.
                        if (currentFileFilter.EndsWith(".shpf"))
                            { 
                            if(folder.FullName.EndsWith(".shpf"))
                                items.Add(folder);

                            }
                            else if (currentFileFilter.EndsWith(".pdf"))
                            {
                                if (folder.FullName.EndsWith(".pdf"))
                                {
                                    items.Add(folder);
                                }

                            }
                            else if (currentFileFilter.EndsWith(".xlsx")|| currentFileFilter.EndsWith(".csv") || currentFileFilter.EndsWith(".xls"))
                            {
                                if (folder.FullName.EndsWith(".csv") || folder.FullName.EndsWith(".xlsx") || folder.FullName.EndsWith(".xls"))
                                {
                                    items.Add(folder);
                                }

                            }
                            else
                            {
                                items.Add(folder);
                            }
                    }
                    else if (Helpers.IsDirectory(folder))
                    {
                        items.Add(folder);
                        var newfile = folder.FullName;
                        // Each folder seen gets a FileRecord in the settings dictionary once. The
                        // ContainsKey check stops duplicate keys, which would make Add throw.
                        if (!string.IsNullOrEmpty(newfile) && !TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ContainsKey(newfile))
                        {
                            TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.Add(newfile, new FileRecord(newfile));
                        }
                    }
                }
            }
            catch (Exception)
            {
                Toast.MakeText(mActivity, "Problem retrieving contents of " + directory, ToastLength.Long).Show();
                return;
            }
            // Stored only after a successful listing, so the favourite check and later relists use
            // the folder actually shown.
            _CurrentPath = dir.FullName;
            // Shows the filled favourite icon only when the favourite equals this folder's full
            // path exactly.
            if (string.IsNullOrEmpty(_FavouritePath))
            {
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.ic_file_donotfav);
            }
            else if (_FavouritePath.Equals(_CurrentPath))
            {
                mFavouriteButton.SetBackgroundResource(Resource.Drawable.ic_file_fav);
            }
            else
            {

                mFavouriteButton.SetBackgroundResource(Resource.Drawable.ic_file_donotfav);
            }


            // Hands the filtered entries to the adapter, which replaces what the list shows.
            _adapter.AddDirectoryContents(items);
            _listview.RefreshDrawableState();

        }

        /// <summary>
        /// When hidden, it raises HideFragment. When shown again, it restores the filter and PDF
        /// flag from the globals, raises ShowFragment, and always goes back to the app root rather
        /// than the last folder viewed.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            if (hidden)
            {
                System.Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                fileBrowserShowPDF = TrignoGlobal.Singleton.Instance.IsShowPDF;
                currentFileFilter = TrignoGlobal.Singleton.Instance.CurrentFileFilter;
                System.Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                RefreshFilesList(AppGlobal.APP_ROOT_FOLDER);

            }
        }

        /// <summary>
        /// Builds a centred black TextView with size 40 text holding s. This method does not add it
        /// to any layout.
        /// </summary>
        private void DisplayInfoMessage(string s)
        {
            var tv = new TextView(mActivity);
            tv.TextSize = 40;
            tv.SetTextColor(Color.Black);
            RelativeLayout.LayoutParams layoutParam = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParam.AddRule(LayoutRules.CenterHorizontal);
            layoutParam.AddRule(LayoutRules.CenterVertical);

            tv.LayoutParameters = layoutParam;
            tv.Text = s;
        }

        /// <summary>
        /// Ignores the transform data and returns straight away.
        /// </summary>
        public void InvalidateFragment(TransformData[] someData)
        {
            return;
        }

        /// <summary>
        /// Toolbar version of the radial home item, with the same mStartFlag guard but a fixed
        /// English toast.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e)
        {
            System.Console.WriteLine("home Button in LinePlotFragment clicked");
            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, "Please stop task first", ToastLength.Long).Show();
                return;
            }
            SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(Tag, TrignoGlobal.FragmentTag.HomepageTag));
        }

        /// <summary>
        /// Has an empty body, so calling it has no effect.
        /// </summary>
        public void SelfCheck()
        {
            return;
        }
    }
}
