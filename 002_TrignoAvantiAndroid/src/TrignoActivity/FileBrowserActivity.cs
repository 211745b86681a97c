/*
 * Lets the user browse the app's data folder tree, filter the listing by file type, and act on
 * entries: open, rename, delete, zip and share them, or convert a recorded .shpf file into a
 * spreadsheet. RefreshFilesList is the hub of the screen. Navigation, filtering, deletion,
 * renaming and folder creation all end in it, and it rebuilds the list adapter for one directory,
 * sets _CurrentPath and clears the selection. The selection lives in _Uris, keyed by full path:
 * long-press and the per-row more button add to it, and delete, share and rename read it. Zipping
 * and spreadsheet export run on worker threads started from dialog events, using a
 * CancellationTokenSource with a 100-second timeout, and report back through the packaging and
 * exporting dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Java.IO;
using Java.Util.Zip;

using Shpf;

using Syncfusion.SfRadialMenu.Android;
using Syncfusion.XlsIO;

using File = System.IO.File;
using Trace = System.Diagnostics.Trace;
using SupportToolbar = Android.Support.V7.Widget.Toolbar;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoFileBrowser;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.SummaryActivitys;

namespace TrignoAvantiAndroid.TrignoActivity
{
    /// <summary>
    /// Locked to landscape by the attribute; the support toolbar installed in OnCreate serves as
    /// the action bar.
    /// </summary>
    [Activity(Label = "File Browser", Icon = "@drawable/app_Trigno_Avanti_512", Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Landscape)]
    public class FileBrowserActivity : ActionBarActivity
    {
        private static string PACKAGE_NAME;

        /// <summary>
        /// Worker running PackageFile; each zip or share request replaces it with a new thread.
        /// </summary>
        Thread _FilePackageThread;

        Button mHomeButton;

        ListView _listview;
        /// <summary>
        /// Adapter over the current directory's filtered entries; RefreshFilesList replaces its
        /// contents and SelectItem marks rows as selected or not.
        /// </summary>
        FileListAdapter _adapter;

        RelativeLayout _RootLayout;

        private ProgressDialog _ZipProgressDialog;

        /// <summary>
        /// Full path of the zip that PackageFile writes in the public Downloads folder; the upload
        /// handler later hands it to FileUtils.RenameFileName, so packaging must have run before
        /// that event fires.
        /// </summary>
        private string _JointPath;
        /// <summary>
        /// Request codes given to StartActivityForResult and matched in OnActivityResult: 1 for the
        /// share chooser, 2 for the summary screens.
        /// </summary>
        private readonly int SEND_REQUEST_CODE = 1;
        private readonly int SUMMARY_ACTIVITY_CODE = 2;
        private readonly object DataTransmitLock = new object();

        /// <summary>
        /// _RootPath is set once in OnCreate to the app root folder; _CurrentPath changes only on a
        /// successful RefreshFilesList and is compared with _RootPath by the back and up handlers
        /// so navigation stops at the root.
        /// </summary>
        private string _RootPath;
        private string _CurrentPath;

        /// <summary>
        /// Current selection, keyed by full path, with a Uri parsed from that same path as the
        /// value; DeleteFile reads the Uris, packaging reads the keys, and RefreshFilesList empties
        /// it, so changing directory drops the selection.
        /// </summary>
        private Dictionary<string, IParcelable> _Uris;

        ImageButton mFavouriteButton;
        TextView mCurrentFileName;
        ImageButton mShareButton;
        ImageButton mRootButton;
        ImageButton mUpButton;
        ImageButton mDeleteButton;
        Spinner mFileFilterSpinner;
        
        FileExportingDialog _FileExportingDialog;

        /// <summary>
        /// Filter entry picked in the spinner, mirrored into the global singleton so the next visit
        /// to this screen starts with it; RefreshFilesList matches files against its ending.
        /// </summary>
        string currentFileFilter;

        private bool mStartFlag;
        private bool mAvailableFlag;
        private IMenu mOptionMenu;
        /// <summary>
        /// Path of the file the more-button handler last opened or exported.
        /// </summary>
        private String datafile;

        private FilePackagingDialog _FilePackagingDialog;
        /// <summary>
        /// Cancellation source for the running zip or export; each start replaces it with a new one
        /// that cancels itself after 100 seconds, and the packaging cancel event cancels whichever
        /// source is current.
        /// </summary>
        private CancellationTokenSource _Cts;
        private Thread _FileExportThread;
        /// <summary>
        /// Zip progress counters: the total is the recursive file count of the selection, the
        /// processed count rises by one per finished zip entry on the worker thread, and both are
        /// shown in the dialog as "processed/total".
        /// </summary>
        private int _TotalSelectedFiles;
        private int _ProcessedFiles;

        /// <summary>
        /// At the root folder Back closes the activity; anywhere below it Back moves to the parent
        /// directory instead of leaving.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_CurrentPath.Equals(_RootPath))
            {
                Finish();
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(_CurrentPath);
                string directory = directoryInfo.Parent.FullName;
                RefreshFilesList(directory);
            }
        }

        /// <summary>
        /// Wires the toolbar, buttons, filter spinner and list, then lists the root folder. The
        /// adapter starts with an empty array so the list has an adapter before the first
        /// RefreshFilesList fills it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.FileBrowserLayout);

            SupportToolbar mActionBarToolbar= (SupportToolbar)FindViewById(Resource.Id.toolbar);
            SetSupportActionBar(mActionBarToolbar);

            currentFileFilter = TrignoGlobal.Singleton.Instance.CurrentFileFilter;
            _Uris = new Dictionary<string, IParcelable>();
            mFavouriteButton = (ImageButton)FindViewById(Resource.Id.BtRfFavor);
            mFavouriteButton.SetBackgroundResource(Resource.Drawable.img_Fav);
            mCurrentFileName = (TextView)FindViewById(Resource.Id.TvRFFileName);
            mHomeButton = (Button)FindViewById(Resource.Id.BtHome);
            mHomeButton.Click += MHomeButton_Click;
            mShareButton = (ImageButton)FindViewById(Resource.Id.BtRfSendFile);
            mDeleteButton = (ImageButton)FindViewById(Resource.Id.BtRFDeleteFile);
            mUpButton = (ImageButton)FindViewById(Resource.Id.BtRfGoBack);
            mRootButton = (ImageButton)FindViewById(Resource.Id.BtRfHomepage);
            mFileFilterSpinner = (Spinner)FindViewById(Resource.Id.SpinRFFileType);

            // Spinner entries come from Helpers.FileFilters_extension; Prompt shows the stored
            // filter, while the selected position is not set from it.
            var adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, Helpers.FileFilters_extension);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            mFileFilterSpinner.Adapter = adapter;
            mFileFilterSpinner.ItemSelected += MFileFilterSpinner_ItemSelected;
            mFileFilterSpinner.Prompt = currentFileFilter;

            mShareButton.Click += MShareButton_Click;
            mDeleteButton.Click += MDeleteButton_Click;
            mUpButton.Click += MUpButton_Click;
            mRootButton.Click += MRootButton_Click;
            _adapter = new FileListAdapter(this, new FileSystemInfo[0]);
            _adapter.MoreButtonPressedEventHandler += _adapter_MoreButtonPressedEventHandler;
            _listview = (ListView)FindViewById(Resource.Id.lvFileList);
            _listview.Adapter = _adapter;  
            _listview.ItemClick += _listview_ItemClick;
            _listview.ItemLongClick += _listview_ItemLongClick;

            _RootPath = AppGlobal.APP_ROOT_FOLDER;
            // Mkdir creates a single directory level, so the customized folder is made only when
            // its parent already exists.
            Java.IO.File customizedFolder = new Java.IO.File(AppGlobal.APP_CUSTOMIZED_FOLDER);
            if (!customizedFolder.Exists())
            {
                customizedFolder.Mkdir();
            }
            // _CurrentPath stays null until this first listing succeeds.
            RefreshFilesList(AppGlobal.APP_ROOT_FOLDER);

            // The window needs this flag for the status bar color set on the next line to take
            // effect.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.SetStatusBarColor(new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.BackgroundColor)));
        }

        /// <summary>
        /// Handles the per-row menu. e.Directory carries the row's full path, for a file or a
        /// folder alike. The path is added to the selection before e.action is checked, so the
        /// delete, zip, export and rename branches act on it together with anything selected
        /// earlier.
        /// </summary>
        private void _adapter_MoreButtonPressedEventHandler(object sender, moreButtonEventArgs e)
        {
            string filesysteminfo = e.Directory;

            TextView fromText;

            // Last path segment, e.g. "/a/b/run1.shpf" gives "run1.shpf"; it feeds the rename
            // hint.
            string fileName = filesysteminfo.Split('/')[filesysteminfo.Split('/').Count() - 1];

            string action = e.action;
            Android.Net.Uri uri = Android.Net.Uri.Parse(filesysteminfo);
            // Duplicates are skipped because Dictionary.Add throws on an existing key.
            if (!_Uris.ContainsKey(filesysteminfo))
            {
                _Uris.Add(filesysteminfo, uri);
                _listview.RefreshDrawableState();
            }

            // Actions are matched case-insensitively against localized string resources, so
            // e.action has to carry the same localized text.
            if (string.Equals(action, GetString(Resource.String.MenuOpenItem), StringComparison.OrdinalIgnoreCase))
            {
                if (e.isFile)
                {
                    datafile = filesysteminfo.ToString();
                    // The suffix test has no leading dot, so any path ending in these letters
                    // matches. The file is opened through a FileProvider content URI with read
                    // permission granted to the viewer, and if no app handles the type a toast is
                    // shown instead.
                    if ((datafile.EndsWith("pdf")))
                    {
                        Java.IO.File file = new Java.IO.File(datafile);
                        file.SetReadable(true);
                        // The content URI is built through the app's FileProvider authority, which
                        // has to match the provider the app declares.
                        Android.Net.Uri fileuri = FileProvider.GetUriForFile(this, "com.delsys.trignosummary.fileprovider", file);
                        Intent intent = new Intent(Intent.ActionView);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        intent.SetDataAndType(fileuri, "application/pdf");
                        try
                        {
                            StartActivity(intent);
                        }
                        catch (ActivityNotFoundException e1)
                        {
                            Toast.MakeText(global::Android.App.Application.Context, GetString(Resource.String.excelViewer), ToastLength.Long).Show();
                        }
                    }
                    else if (datafile.EndsWith("csv") || datafile.EndsWith("xlsx") || datafile.EndsWith("xls"))
                    {
                        // Spreadsheet files of all three extensions are opened with the type
                        // "text/csv".
                        Java.IO.File file = new Java.IO.File(datafile);
                        file.SetReadable(true);
                        Android.Net.Uri fileuri = FileProvider.GetUriForFile(this, "com.delsys.trignosummary.fileprovider", file);
                        Intent intent = new Intent(Intent.ActionView);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        intent.SetDataAndType(fileuri, "text/csv");
                        try
                        {
                            StartActivity(intent);
                        }
                        catch (ActivityNotFoundException e1)
                        {
                            Toast.MakeText(global::Android.App.Application.Context, GetString(Resource.String.excelViewer), ToastLength.Long).Show();
                        }
                    }
                    else if (datafile.EndsWith("shpf"))
                    {
                        // A .shpf file opens a summary screen chosen by which folder name appears
                        // in _CurrentPath, tested in the order cyclic, RMS, customized; the first
                        // match wins and a path containing none of them does nothing.
                        try
                        {
                            if (_CurrentPath.IndexOf(AppGlobal.CYCLIC_FOLDER_NAME, System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                Intent intent = new Intent(this, typeof(CustomizedCyclicSummaryActivity));
                                intent.PutExtra("datafile", filesysteminfo.ToString());
                                // The trigger file is the data path with its last extension
                                // replaced, e.g. ".../run1.shpf" becomes ".../run1.config"; the
                                // screen is started for a result handled in OnActivityResult.
                                intent.PutExtra("triggerfile", filesysteminfo.ToString().Substring(0, filesysteminfo.ToString().LastIndexOf('.')) + ".config");
                                StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                            }
                            else if (_CurrentPath.IndexOf(AppGlobal.RMS_FOLDER_NAME, System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                Intent intent = new Intent(this, typeof(EMGSummaryActivity));
                                intent.PutExtra("datafile", filesysteminfo.ToString());
                                StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                            }
                            else if (_CurrentPath.IndexOf(AppGlobal.CUSTOMIZED_FOLDER_NAME, System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                Intent intent = new Intent(this, typeof(CustomizedCyclicSummaryActivity));
                                intent.PutExtra("datafile", filesysteminfo.ToString());
                                intent.PutExtra("triggerfile", filesysteminfo.ToString().Substring(0, filesysteminfo.ToString().LastIndexOf('.')) + ".config");
                                StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                            }
                        }
                        catch (Exception e1)
                        {
                            // Any failure while starting a summary screen is only written to the
                            // console.
                            System.Console.WriteLine("Read shpf file fail");
                        }
                    }
                }
                else
                {
                    // A folder row is opened by listing it; the return skips the remaining action
                    // checks.
                    RefreshFilesList(filesysteminfo);
                    return;
                }

            }
            else if (string.Equals(action, GetString(Resource.String.InfoDetails), StringComparison.OrdinalIgnoreCase))
            {
                // Shows a confirmation titled with the row's name; its positive button deletes
                // every selected entry, not only this row, then relists, updates the file record
                // table and redraws.
                if (_Uris.Any())
                {
                    Context context = this;
                    var alert = new Android.Support.V7.App.AlertDialog.Builder(context);
                    string [] path_name = filesysteminfo.Split('/');
                    alert.SetTitle(path_name[path_name.Length - 1]);
                    alert.SetMessage(GetString(Resource.String.FileDetail));

                    alert.SetPositiveButton(GetString(Resource.String.InfoDetails), (senderAlert, args) =>
                    {
                        DeleteFile();
                        RefreshFilesList(_CurrentPath);
                        FileUtils.UpdateFileRecordTable();
                        _listview.RefreshDrawableState();
                    });
                    alert.SetNegativeButton(GetString(Resource.String.Cancel), (senderAlert, args) =>
                    {
                    });

                    Dialog diaLog = alert.Create();
                    diaLog.Show();
                }

            }
            else if (string.Equals(action, GetString(Resource.String.Export), StringComparison.OrdinalIgnoreCase))
            {
                // Zips all selected entries into data.zip. A selection holding only empty folders
                // counts 0 files and stops with a toast before any dialog opens.
                if (_Uris.Count != 0)
                {
                    _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
                    if (_TotalSelectedFiles == 0)
                    {
                        Toast.MakeText(global::Android.App.Application.Context, GetString(Resource.String.ZipNoSelected), ToastLength.Long).Show();
                        return;
                    }
                    String inputfilename = "data.zip";
                    var frag = FragmentManager;
                    var trans = frag.BeginTransaction();

                    _FilePackagingDialog = new FilePackagingDialog(this, inputfilename);
                    // The dialog cannot be dismissed by Back or outside taps, so it stays up until
                    // its own cancel or upload events. Each handler is removed before it is added
                    // so it is never attached twice to one dialog.
                    _FilePackagingDialog.Cancelable = false;
                    _FilePackagingDialog.OnFilePackaingCancel -= _FilePackagingDialog_OnFilePackaingCancel;
                    _FilePackagingDialog.OnFilePackaingCancel += _FilePackagingDialog_OnFilePackaingCancel;
                    _FilePackagingDialog.OnFilePackaingUpload -= _FilePackagingDialog_OnFilePackaingUpload;
                    _FilePackagingDialog.OnFilePackaingUpload += _FilePackagingDialog_OnFilePackaingUpload;

                    _FilePackagingDialog.Show(trans, "File Packaging");

                    // The token cancels itself after 100 seconds, so packaging that runs longer
                    // stops as if the user had cancelled, and the partial zip is deleted.
                    _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));

                    // The lambda reads _Cts when the thread runs, so it uses whichever source the
                    // field holds at that moment.
                    _FilePackageThread = new Thread(() => PackageFile(_Cts.Token, inputfilename));
                    _FilePackageThread.Priority = ThreadPriority.Highest;
                    _FilePackageThread.Start();
                }

            }
            else if (string.Equals(action, GetString(Resource.String.MenuExportItem), StringComparison.OrdinalIgnoreCase))
            {
                // Spreadsheet export accepts only .shpf paths; any other file gets a toast and the
                // handler returns.
                if (_Uris.Count != 0)
                {
                    datafile = filesysteminfo.ToString();
                    if (!datafile.EndsWith("shpf"))
                    {
                        Toast.MakeText(this, Resource.String.exportxls_error, ToastLength.Long).Show();
                        return;
                    }

                    String filepath = datafile.Substring(0, datafile.LastIndexOf("/"));
                    String shpffilename = datafile.Substring(datafile.LastIndexOf("/") + 1);
                    // Dropping the five characters of ".shpf" gives the default output name, e.g.
                    // "trial.shpf" gives "trial".
                    String name = shpffilename.Substring(0, shpffilename.Length - 5);
                    String outputfilename = name;

                    var frag = FragmentManager;
                    var trans = frag.BeginTransaction();

                    // The exporting dialog takes the default name and the source path, and raises
                    // OnFileExporting when the user confirms; the conversion itself starts in that
                    // handler, and dismissal relists the folder.
                    _FileExportingDialog = new FileExportingDialog(this, outputfilename, datafile);
                    _FileExportingDialog.Cancelable = false;
                    _FileExportingDialog.OnFileExportingCancel -= _FileExportingDialog_OnFileExportingCancel;
                    _FileExportingDialog.OnFileExportingCancel += _FileExportingDialog_OnFileExportingCancel;
                    _FileExportingDialog.OnFileExporting -= _FileExportingDialog_OnFileExporting;
                    _FileExportingDialog.OnFileExporting += _FileExportingDialog_OnFileExporting;
                    _FileExportingDialog.OnDismissed += _FileExportingDialog_OnDismissed;

                    _FileExportingDialog.Show(trans, "File Exporting");
                }
            }
            else if (string.Equals(action, GetString(Resource.String.RenameItem), StringComparison.OrdinalIgnoreCase))
            {
                if (_Uris.Count != 0)
                {
                    // Rename dialog for the row. The hint is the name up to its first dot, e.g.
                    // "run1.a.shpf" hints "run1", and the title depends on whether the path is a
                    // folder.
                    LayoutInflater layoutInflaterAndroid = LayoutInflater.From(this);
                    View userInputView = layoutInflaterAndroid.Inflate(Resource.Layout.RenameDialogView, null);

                    fromText = userInputView.FindViewById<TextView>(Resource.Id.tvRenameFromText);
                    EditText editText = userInputView.FindViewById<EditText>(Resource.Id.etToText);

                    editText.Hint = fileName.Split('.')[0];
                    var alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(this);

                    alertbuilder.SetView(userInputView);

                    Java.IO.File file = new Java.IO.File(filesysteminfo);
                    if(file.IsDirectory)
                    {
                        alertbuilder.SetTitle(Resource.String.renameFolder);
                    }
                    else
                    {
                        alertbuilder.SetTitle(Resource.String.renameData);
                    }
                    
                    // The dialog cannot be cancelled by outside taps. Confirm renames, shows a
                    // success or failure toast, then relists, updates the file record table and
                    // redraws in both cases.
                    alertbuilder.SetCancelable(false)
                        .SetPositiveButton(GetString(Resource.String.ConfirmButton), delegate {
                            // RenameFile adds the extension itself, so the text field holds a bare
                            // name.
                            bool status = RenameFile(editText.Text, filesysteminfo);
                            Java.IO.File curFile = new Java.IO.File(filesysteminfo);
                            if (!status)
                            {
                                alertbuilder.Dispose();

                                if (curFile.IsDirectory)
                                {
                                    Toast.MakeText(this, GetString(Resource.String.folder_rename_failed), ToastLength.Long).Show();
                                }
                                else
                                {
                                    Toast.MakeText(this, GetString(Resource.String.file_rename_failed), ToastLength.Long).Show();
                                }
                            }
                            else
                            {
                                if (curFile.IsDirectory)
                                {
                                    Toast.MakeText(this, GetString(Resource.String.folder_rename_successfully), ToastLength.Long).Show();
                                }
                                else
                                {
                                    Toast.MakeText(this, GetString(Resource.String.file_rename_successfully), ToastLength.Long).Show();
                                }
                            }

                            RefreshFilesList(_CurrentPath);
                            FileUtils.UpdateFileRecordTable();
                            _listview.RefreshDrawableState();

                        })
                        .SetNegativeButton(GetString(Resource.String.Cancel), delegate {
                            alertbuilder.Dispose();
                        });

                    Android.Support.V7.App.AlertDialog alertDialog = alertbuilder.Create();
                    alertDialog.Show();
                }
            }
        }

        /// <summary>
        /// Relists after the export dialog closes so a newly written workbook appears in the list.
        /// </summary>
        private void _FileExportingDialog_OnDismissed(object sender, System.EventArgs e)
        {
            RefreshFilesList(_CurrentPath);
        }

        /// <summary>
        /// Moves an entry into _CurrentPath under the user's bare name, adding an extension by
        /// type. A folder keeps the name as typed, .pdf files get ".pdf", csv, xls and xlsx files
        /// all get ".xlsx", and anything else is treated as a recording and gets ".shpf". The
        /// result is Java File.RenameTo's return value, which reports failure as false rather than
        /// as an exception.
        /// </summary>
        private bool RenameFile(string newFilename, string filesysteminfo)
        {
            Java.IO.File dataFile = new Java.IO.File(filesysteminfo);
            Java.IO.File fileReplaced = new Java.IO.File(_CurrentPath + "/" + newFilename);
            if (dataFile.IsDirectory)
            {
                if (dataFile.RenameTo(fileReplaced))
                {
                    return true;
                }
                return false;
            }
            else if (filesysteminfo.EndsWith("pdf"))
            {
                string newFileName = newFilename + ".pdf";
                Java.IO.File fileReplaced2 = new Java.IO.File(_CurrentPath + "/" + newFileName);
                if (dataFile.RenameTo(fileReplaced2))
                {
                    return true;
                }
                return false;
            }
            else if (filesysteminfo.EndsWith("csv") || filesysteminfo.EndsWith("xlsx") || filesysteminfo.EndsWith("xls"))
            {
                string newFileName = newFilename + ".xlsx";
                Java.IO.File fileReplaced2 = new Java.IO.File(_CurrentPath + "/" + newFileName);
                if (dataFile.RenameTo(fileReplaced2))
                {
                    return true;
                }
                return false;
            }
            else
            {
                // The companion config is looked up in the same folder by the base name up to the
                // first dot, e.g. "/d/run1.shpf" looks for "/d/run1.config". It is renamed first:
                // a failed config rename (0) aborts before the data file is touched, while a
                // missing config (-1) lets the data rename go ahead.
                string FileNamePath = filesysteminfo.Substring(0, filesysteminfo.LastIndexOf("/") + 1);
                string FileName = filesysteminfo.Substring((filesysteminfo.LastIndexOf("/") + 1));
                String name = FileName.Split('.')[0];
                String FileConfigNamePath = FileNamePath + name + ".config";
                int result = RenameConfigFile(newFilename, FileConfigNamePath);
                if (result == 0)
                    return false;
                string newFileName = newFilename + ".shpf";
                Java.IO.File fileReplaced2 = new Java.IO.File(_CurrentPath + "/" + newFileName);
                if (dataFile.RenameTo(fileReplaced2))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Renames a config file to newFilename + ".config" inside _CurrentPath. Returns 1 on
        /// success, 0 when the file exists but RenameTo fails, and -1 when no such file exists.
        /// </summary>
        private int RenameConfigFile(string newFilename, string config_file_directory)
        {
            if (System.IO.File.Exists(config_file_directory))
            {

                Java.IO.File nonFile = new Java.IO.File(config_file_directory);
                Java.IO.File fileReplaced = new Java.IO.File(_CurrentPath + "/" + newFilename + ".config");
                if (nonFile.RenameTo(fileReplaced))
                {
                    return 1;
                }

                return 0;

            }
            else
            {
                return -1;
            }

        }

        /// <summary>
        /// Starts the spreadsheet export on a highest-priority worker with a fresh 100-second
        /// token. The output goes to the data file's own folder: "/d/run1.shpf" gives the path
        /// "/d/", joined with the name from the dialog.
        /// </summary>
        private void _FileExportingDialog_OnFileExporting(object sender, OnFileExportingEventArgs e)
        {

            _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));

            string datafilePath = e.DataFilePath;
            string filePath = datafilePath.Substring(0, datafilePath.LastIndexOf("/"));
            string outputname = e.OutputFileName;

            _FileExportThread = new Thread(() => ExportFile(_Cts.Token, filePath + "/", outputname, datafilePath));
            _FileExportThread.Priority = ThreadPriority.Highest;
            _FileExportThread.Start();
        }

        /// <summary>
        /// Converts one .shpf recording into a one-sheet workbook. It reads the header and channel
        /// parameters, splits each frame's samples into per-channel lists, writes a time column and
        /// a value column per channel, saves to memory and then to disk. Stopping is done by
        /// aborting this thread from the cancel handler.
        /// </summary>
        private void ExportFile(CancellationToken _Cts, string path, string outputname, string shpfFileName)
        {
            double sampleRateVal;

            List<double> sampleRate = new List<double>();
            List<List<float>> xAxis = new List<List<float>>();
            List<string> SERIES = new List<string>();
            List<string> Series_name = new List<string>();

            FileStream inStream = null;
            try
            {
            // The input stream is closed in the finally block whether the export succeeds or
            // throws.
            inStream = new FileStream(shpfFileName, FileMode.Open, FileAccess.Read);
            ShpfFile shpfFile = new ShpfFile();
            shpfFile.LoadShpfFile(inStream);
            ShpfHeader shpfHeader = shpfFile.ReadHeader();

            List<ShpfChannelParameter> parameterList = shpfFile.ReadParameterList();
            // Frame_Channel maps each sample slot in a frame to its channel index: channels of
            // width 1, 2 and 1 give [0, 1, 1, 2]. Its length is the header's samples per frame, so
            // the channel widths must add up to no more than that.
            int[] Frame_Channel = new int[shpfHeader.SampleNumPerFrame];
            int[] position_series_value = new int[shpfHeader.ChannelNum];
            int count = 0;
            {
                int ChannelCount = parameterList.Count();
                for (int i = 0; i < ChannelCount; i++)
                {
                    sampleRateVal = parameterList[i].PerChannelSampleRate;
                    // The stored value is a sample interval, 1 / rate. At
                    // 2000 Hz this is 0.0005 s.
                    sampleRate.Add(1 / sampleRateVal);
                    SERIES.Add(parameterList[i].Name);
                    List<float> xxAxis = new List<float>();
                    xAxis.Add(xxAxis);
                    for (int j = 0; j < parameterList[i].ChannelWidth; j++)
                    {
                        Frame_Channel[count] = i;
                        count++;
                    }
                }
            }

            // Each frame's samples are appended to their channel's list, so a width-2 channel
            // receives two values per frame, in frame order.
            for (int i = 0; i < shpfFile.TotalFrames; i++)
            {
                float[] sample = shpfFile.ReadDataFrame();
                for (int j = 0; j < sample.Length; j++)
                {
                    xAxis[Frame_Channel[j]].Add(sample[j]);
                    position_series_value[Frame_Channel[j]]++;
                }
            }

            ExcelEngine engine = new ExcelEngine();
            IApplication application = engine.Excel;
            // The spreadsheet engine saves in Excel 2013 format.
            application.DefaultVersion = ExcelVersion.Excel2013;
            IWorkbook workbook = application.Workbooks.Create(1);

            IWorksheet worksheet = workbook.Worksheets[0];

            //Setting location of headers

            int countnum = 1;

            // Row 1 gets a pair of headers per channel, "X[s]" and then the channel name, so
            // channel i takes columns 2i+1 and 2i+2; channel 1, for example, uses C and D.
            for (int i = 0; i < SERIES.Count; i++)
            {
                worksheet.Range[GetColNameFromIndex(countnum) + "1"].Text = "X[s]";
                countnum++;
                worksheet.Range[GetColNameFromIndex(countnum) + "1"].Text = SERIES[i];
                countnum++;
            }

            countnum = 1;

            // Values start in row 2. countnum points at the channel's time column, steps to the
            // value column for one write and back again, then moves two columns on for the next
            // channel. Time starts at 0 and grows by the channel's interval each row, so at 2000
            // Hz row 4 (k = 2) holds 0.001 s.
            for (int j = 0; j < xAxis.Count; j++)
            {
                double restime = 0.0;
                List<float> location = xAxis[j];
                for (int k = 0; k < location.Count; k++)
                {
                    worksheet.Range[GetColNameFromIndex(countnum) + (k + 2)].Value2 = restime;
                    restime = restime + sampleRate[j];
                    countnum++;

                    worksheet.Range[GetColNameFromIndex(countnum) + (k + 2)].Value2 = location[k];
                    countnum--;
                }
                countnum++;
                countnum++;
            }

            // The workbook is saved to memory, closed and the engine disposed before any bytes
            // reach the disk.
            MemoryStream memoryStream = new MemoryStream();
            workbook.SaveAs(memoryStream);
            workbook.Close();
            engine.Dispose();

            memoryStream.Position = 0;
            // A name that already ends in a spreadsheet extension is used as given; any other name
            // gets ".xlsx" appended. File.Create overwrites an existing file of that name, and the
            // workbook bytes are the same whichever extension is used.
            if(outputname.EndsWith(".csv") || outputname.EndsWith(".xls") || outputname.EndsWith(".xlsx"))
            {
                using (FileStream outStream = File.Create(path + outputname))
                    memoryStream.WriteTo(outStream);
            }
            else
            {
                using (FileStream outStream = File.Create(path + outputname + ".xlsx"))
                    memoryStream.WriteTo(outStream);
            }

            // Tells the exporting dialog the work is done, called from the worker thread; after an
            // exception only the message is logged and this call is skipped.
            _FileExportingDialog.FinishPackage();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            finally
            {
                inStream?.Close();
            }
        }

        /// <summary>
        /// Turns a 1-based column number into spreadsheet letters. For 28: modulo (27 % 26) = 1
        /// gives 'B' and the dividend becomes (28 - 1) / 26 = 1; then modulo 0 gives 'A' and the
        /// dividend becomes 0, so the result is "AB". A value of 0 or less returns an empty string.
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

        private void _FileExportingDialog_OnFileExportingCancel(object sender, OnFileExportingCancelEventArgs e)
        {
            System.Console.WriteLine("cancel file exporting!");
            // Stops the export by aborting its worker thread.
            _FileExportThread.Abort();
        }

        /// <summary>
        /// Stores the picked filter both locally and in the global singleton, then relists the
        /// current folder with it.
        /// </summary>
        private void MFileFilterSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;

            string toast = ((Spinner)sender).GetItemAtPosition(e.Position).ToString();
            currentFileFilter = toast;
            TrignoGlobal.Singleton.Instance.CurrentFileFilter = currentFileFilter;
            RefreshFilesList(_CurrentPath);
        }

        /// <summary>
        /// Reads the "_data" column of a content URI through ManagedQuery and returns the value
        /// from the first row. GetColumnIndexOrThrow throws when the provider has no such column,
        /// and the URI must resolve to at least one row for MoveToFirst to land on data.
        /// </summary>
        public string GetRealPathFromURI(Android.Net.Uri contentUri)
        {
            string columnData = "_data";
            string[] proj = { columnData };
            global::Android.Database.ICursor cursor = base.ManagedQuery(contentUri, proj, null, null, null);
            
            int column_index = cursor.GetColumnIndexOrThrow(columnData);
            cursor.MoveToFirst();

            return cursor.GetString(column_index);
        }

        /// <summary>
        /// Results are only logged. For a summary screen that returns Ok, the "sss" string extra is
        /// read from the returned intent.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == SEND_REQUEST_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    System.Console.WriteLine("cancelled,  no folder selected");
                    return;
                }
                else if (resultCode == Result.Ok)
                {
                    System.Console.WriteLine("folder selected");
                    return;
                }
            }
            else if (requestCode == SUMMARY_ACTIVITY_CODE)
            {
                if (resultCode == Result.Canceled)
                {
                    System.Console.WriteLine("Summary Activity Cancel");
                    return;
                }
                else if (resultCode == Result.Ok)
                {
                    System.Console.WriteLine("Summary Activity OK");
                    string cee = data.GetStringExtra("sss");
                }
            }
        }

        

        #region =============radical menu===================
        /// <summary>
        /// Radial menu control built by CreateFileBrowserMenuButton.
        /// </summary>
        SfRadialMenu radialMenu;
        /// <summary>
        /// Builds a draggable radial menu with six items (home, new folder, share, delete,
        /// favourite, up) around a center button, and adds it to container. Each item is a 70 by 70
        /// FrameLayout that stacks a stretched circle background under a centered icon.
        /// </summary>
        private void CreateFileBrowserMenuButton(Android.Content.Context context, RelativeLayout container)
        {
            radialMenu = new SfRadialMenu(context);
            radialMenu.RimColor = Android.Graphics.Color.Transparent;
            //for home page
            FrameLayout menu0FrameLayout = new FrameLayout(context);
            menu0FrameLayout.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            ImageView bImage0 = new ImageView(context);
            bImage0.LayoutParameters = menu0FrameLayout.LayoutParameters;
            bImage0.SetImageResource(Resource.Drawable.FileBrowser_RadialMenuCircle_home);
            bImage0.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fImage0 = new ImageView(context);
            fImage0.LayoutParameters = menu0FrameLayout.LayoutParameters;
            fImage0.SetImageResource(Resource.Drawable.home);
            fImage0.SetScaleType(ImageView.ScaleType.CenterInside);

            menu0FrameLayout.AddView(bImage0);
            menu0FrameLayout.AddView(fImage0);

            SfRadialMenuItem homepageMenuItem = new SfRadialMenuItem(context)
            {
                View = menu0FrameLayout,
                ItemWidth = 70,
                ItemHeight = 70
            };
            homepageMenuItem.ItemTapped += HomepageMenuItem_ItemTapped;
            radialMenu.Items.Add(homepageMenuItem);

            //for create folder
            FrameLayout menu1FrameLayout = new FrameLayout(context);
            menu1FrameLayout.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            ImageView bImage1 = new ImageView(context);
            bImage1.LayoutParameters = menu1FrameLayout.LayoutParameters;
            bImage1.SetImageResource(Resource.Drawable.FileBrowser_RadialMenuCircle_home);
            bImage1.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fImage1 = new ImageView(context);
            fImage1.LayoutParameters = menu1FrameLayout.LayoutParameters;
            fImage1.SetImageResource(Resource.Drawable.img_Newfolder);
            fImage1.SetScaleType(ImageView.ScaleType.CenterInside);

            menu1FrameLayout.AddView(bImage1);
            menu1FrameLayout.AddView(fImage1);

            SfRadialMenuItem addfolderMenuItem = new SfRadialMenuItem(context)
            {
                View = menu1FrameLayout,
                ItemWidth = 70,
                ItemHeight =70
            };
            addfolderMenuItem.ItemTapped += AddfolderMenuItem_ItemTapped;
            radialMenu.Items.Add(addfolderMenuItem);

            //for share file
            FrameLayout menu2FrameLayout = new FrameLayout(context);
            menu2FrameLayout.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            ImageView bImage2 = new ImageView(context);
            bImage2.LayoutParameters = menu2FrameLayout.LayoutParameters;
            bImage2.SetImageResource(Resource.Drawable.FileBrowser_RadialMenuCircle_home);
            bImage2.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fImage2 = new ImageView(context);
            fImage2.LayoutParameters = menu1FrameLayout.LayoutParameters;
            fImage2.SetImageResource(Resource.Drawable.img_FileBrowser_RadialMenu_share_0);
            fImage2.SetScaleType(ImageView.ScaleType.CenterInside);

            menu2FrameLayout.AddView(bImage2);
            menu2FrameLayout.AddView(fImage2);

            SfRadialMenuItem shareFileMenuItem = new SfRadialMenuItem(context)
            {
                View = menu2FrameLayout,
                ItemWidth = 70,
                ItemHeight = 70
            };
            shareFileMenuItem.ItemTapped += ShareFileMenuItem_ItemTapped;
            radialMenu.Items.Add(shareFileMenuItem);

            //for delete file
            FrameLayout menu3FrameLayout = new FrameLayout(context);
            menu3FrameLayout.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            ImageView bImage3 = new ImageView(context);
            bImage3.LayoutParameters = menu3FrameLayout.LayoutParameters;
            bImage3.SetImageResource(Resource.Drawable.FileBrowser_RadialMenuCircle_home);
            bImage3.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fImage3 = new ImageView(context);
            fImage3.LayoutParameters = menu1FrameLayout.LayoutParameters;
            fImage3.SetImageResource(Resource.Drawable.Trash_blank_alt);
            fImage3.SetScaleType(ImageView.ScaleType.CenterInside);

            menu3FrameLayout.AddView(bImage3);
            menu3FrameLayout.AddView(fImage3);

            SfRadialMenuItem deleteFileMenuItem = new SfRadialMenuItem(context)
            {
                View = menu3FrameLayout,
                ItemWidth = 70,
                ItemHeight = 70
            };
            deleteFileMenuItem.ItemTapped += DeleteFileMenuItem_ItemTapped;
            radialMenu.Items.Add(deleteFileMenuItem);


            //fav file
            FrameLayout menu4FrameLayout = new FrameLayout(context);
            menu4FrameLayout.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            ImageView bImage4 = new ImageView(context);
            bImage4.LayoutParameters = menu4FrameLayout.LayoutParameters;
            bImage4.SetImageResource(Resource.Drawable.FileBrowser_RadialMenuCircle_home);
            bImage4.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fImage4 = new ImageView(context);
            fImage4.LayoutParameters = menu4FrameLayout.LayoutParameters;
            fImage4.SetImageResource(Resource.Drawable.FileBrowser_RadialMenu_fav_blank);
            fImage4.SetScaleType(ImageView.ScaleType.CenterInside);

            menu4FrameLayout.AddView(bImage4);
            menu4FrameLayout.AddView(fImage4);

            SfRadialMenuItem FavFolderMenuItem = new SfRadialMenuItem(context)
            {
                View = menu4FrameLayout,
                ItemWidth = 70,
                ItemHeight = 70
            };
            FavFolderMenuItem.ItemTapped += FavFolderMenuItem_ItemTapped;
            radialMenu.Items.Add(FavFolderMenuItem);


            //for goback parents floder
            FrameLayout menu5FrameLayout = new FrameLayout(context);
            menu5FrameLayout.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            ImageView bImage5 = new ImageView(context);
            bImage5.LayoutParameters = menu4FrameLayout.LayoutParameters;
            bImage5.SetImageResource(Resource.Drawable.FileBrowser_RadialMenuCircle_home);
            bImage5.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fImage5 = new ImageView(context);
            fImage5.LayoutParameters = menu5FrameLayout.LayoutParameters;
            fImage5.SetImageResource(Resource.Drawable.FileBrowser_RadialMenu_gohome_blank);
            fImage5.SetScaleType(ImageView.ScaleType.CenterInside);

            menu5FrameLayout.AddView(bImage5);
            menu5FrameLayout.AddView(fImage5);

            SfRadialMenuItem GobackFolderMenuItem = new SfRadialMenuItem(context)
            {
                View = menu5FrameLayout,
                ItemWidth = 70,
                ItemHeight = 70
            };
            GobackFolderMenuItem.ItemTapped += GobackFolderMenuItem_ItemTapped;
            radialMenu.Items.Add(GobackFolderMenuItem);

            //for center button for show main menu
            FrameLayout CenterFrameLayout = new FrameLayout(context);
            CenterFrameLayout.LayoutParameters = new ViewGroup.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            );

            ImageView bImageC = new ImageView(context);
            bImageC.LayoutParameters = CenterFrameLayout.LayoutParameters;
            bImageC.SetImageResource(Resource.Drawable.FileBrowser_RadialMenu_menu_0);
            bImageC.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView fImageC = new ImageView(context);
            fImageC.LayoutParameters = CenterFrameLayout.LayoutParameters;
            fImageC.SetImageResource(Resource.Drawable.RadialMenu_More_Blank);
            fImageC.SetScaleType(ImageView.ScaleType.CenterInside);

            CenterFrameLayout.AddView(bImageC);
            CenterFrameLayout.AddView(fImageC);
            radialMenu.CenterButtonView = CenterFrameLayout;

            //common
            radialMenu.IsDragEnabled = true;
            radialMenu.OuterRimColor = Android.Graphics.Color.Transparent;
            radialMenu.CenterButtonRadius = 50;
            radialMenu.RimRadius = 100;
            radialMenu.SelectionColor = Android.Graphics.Color.Transparent;
            radialMenu.CenterButtonBackground = Android.Graphics.Color.Transparent;

            double displayHeight = context.Resources.DisplayMetrics.HeightPixels;
            double displayWidth = context.Resources.DisplayMetrics.WidthPixels;

            FrameLayout.LayoutParams radialMenuLayoutParams = new FrameLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent,
                GravityFlags.Bottom | GravityFlags.Left
            );

            container.AddView(radialMenu, radialMenuLayoutParams);


            // The position is the display size converted to dp and scaled: a 1920 by 1080 px
            // screen at density 3 gives (640 / 2.2, 360 / 3.5), truncated to (290, 102).
            radialMenu.Point = new Android.Graphics.Point((int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.2), (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));
        }

        private void HomepageMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // The home item closes the activity.
            Finish();
        }

        private void GobackFolderMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // Moves to the parent folder unless the browser is already at the root.
            if (!_CurrentPath.Equals(_RootPath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(_CurrentPath);
                string directory = directoryInfo.Parent.FullName;
                RefreshFilesList(directory);
            }
        }

        private void FavFolderMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
        }

        private void DeleteFileMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            #region
            // After a confirmation dialog, deletes every selected entry, relists and updates the
            // file record table; an empty selection shows nothing.
            if (_Uris.Any())
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle(Resources.GetString(Resource.String.Warning));
                alert.SetMessage(Resource.String.FileDetail);

                alert.SetPositiveButton(Resources.GetString(Resource.String.InfoDetails), (senderAlert, args) =>
                {
                    DeleteFile();
                    RefreshFilesList(_CurrentPath);
                    FileUtils.UpdateFileRecordTable();
                });
                alert.SetNegativeButton(Resources.GetString(Resource.String.Cancel), (senderAlert, args) =>
                {
                });

                Dialog diaLog = alert.Create();
                diaLog.Show();
            }
            #endregion
        }

        private void ShareFileMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            #region
            // Same zip-and-share flow as the share button: count the files, open the packaging
            // dialog and start PackageFile on a worker with a 100-second token.
            if (_Uris.Count != 0)
            {
                _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
                if (_TotalSelectedFiles == 0)
                {
                    Toast.MakeText(global::Android.App.Application.Context, "No Data Selected", ToastLength.Long).Show();
                    return;
                }
                String inputfilename = "data.zip";
                var frag = FragmentManager;
                var trans = frag.BeginTransaction();

                _FilePackagingDialog = new FilePackagingDialog(this, inputfilename);
                _FilePackagingDialog.Cancelable = false;
                _FilePackagingDialog.OnFilePackaingCancel -= _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingCancel += _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingUpload -= _FilePackagingDialog_OnFilePackaingUpload;
                _FilePackagingDialog.OnFilePackaingUpload += _FilePackagingDialog_OnFilePackaingUpload;

                _FilePackagingDialog.Show(trans, "File Packaging");

                _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));

                _FilePackageThread = new Thread(() => PackageFile(_Cts.Token, inputfilename));
                _FilePackageThread.Priority = ThreadPriority.Highest;
                _FilePackageThread.Start();
            }
            #endregion
        }

        private void ViewFileMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
        }

        private void AddfolderMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // Asks for a folder name; an empty entry gives a toast, and any other creates the
            // folder under _CurrentPath and refreshes the list.
            EditText input = new EditText(this);
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);

            alert.SetTitle("New Folder");
            alert.SetView(input);

            alert.SetPositiveButton("Create", (senderAlert, args) =>
            {
                if (input.Text.ToString().Length == 0)
                {
                    Toast.MakeText(global::Android.App.Application.Context, "Invalid Folder Name", ToastLength.Long).Show();
                    return;
                }
                string folder_name = input.Text.ToString();
                CreateFolder(folder_name);
                RefreshFilesList(_CurrentPath);
            });
            alert.SetNegativeButton(Resources.GetString(Resource.String.Cancel), (senderAlert, args) => { });

            Dialog diaLog = alert.Create();
            diaLog.Show();
        }


        #endregion ====radical menu=================================

        /// <summary>
        /// Long press selects a row: its path goes into _Uris and the adapter marks it.
        /// Long-pressing a row that is already selected changes nothing, since only a normal click
        /// on a file removes the selection.
        /// </summary>
        private void _listview_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            ListView listView = sender as ListView;
            FileSystemInfo fileSystem = _adapter.GetItem(e.Position);
            
            List<string> fileList = new List<string>();
            

            Android.Net.Uri uri = Android.Net.Uri.Parse(fileSystem.FullName);
            if (!_Uris.ContainsKey(fileSystem.FullName))
            {
                _Uris.Add(fileSystem.FullName, uri);
                _adapter.SelectItem(e.Position, true);
                _listview.RefreshDrawableState();
            }
        }

        /// <summary>
        /// Tapping a folder lists it. Tapping a file opens it by type, as the more-button Open
        /// action does, with a toast for unknown types, and then drops the file from the selection
        /// if it was selected.
        /// </summary>
        private void _listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ListView listView = sender as ListView;
            FileSystemInfo fileSystem = _adapter.GetItem(e.Position);
            if (Helpers.IsFile(fileSystem))
            {
                string datafile = fileSystem.ToString();
                if ((datafile.EndsWith("pdf")))
                {
                    Java.IO.File file = new Java.IO.File(datafile);
                    file.SetReadable(true);
                    Android.Net.Uri fileuri = FileProvider.GetUriForFile(this, "com.delsys.trignosummary.fileprovider", file);
                    Intent intent = new Intent(Intent.ActionView);
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.SetDataAndType(fileuri, "application/pdf");
                    try
                    {
                        StartActivity(intent);
                    }
                    catch (ActivityNotFoundException e1)
                    {
                        Toast.MakeText(global::Android.App.Application.Context, "Install a pdf viewer.", ToastLength.Long).Show();
                    }
                }
                else if (datafile.EndsWith("csv") || datafile.EndsWith("xlsx") || datafile.EndsWith("xls"))
                {
                        Java.IO.File file = new Java.IO.File(datafile);
                        file.SetReadable(true);
                        Android.Net.Uri fileuri = FileProvider.GetUriForFile(this, "com.delsys.trignosummary.fileprovider", file);
                        Intent intent = new Intent(Intent.ActionView);
                        intent.AddFlags(ActivityFlags.ClearTop);
                        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        intent.SetDataAndType(fileuri, "text/csv");
                        try
                        {
                            StartActivity(intent);
                        }
                        catch (ActivityNotFoundException e1)
                        {
                            Toast.MakeText(global::Android.App.Application.Context, GetString(Resource.String.excelViewer), ToastLength.Long).Show();
                        }
                }
                else if (datafile.EndsWith("shpf"))
                {
                    try
                    {
                        if (_CurrentPath.IndexOf(AppGlobal.CYCLIC_FOLDER_NAME, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            Intent intent = new Intent(this, typeof(CustomizedCyclicSummaryActivity));
                            intent.PutExtra("datafile", fileSystem.FullName);
                            intent.PutExtra("triggerfile", fileSystem.FullName.Substring(0, fileSystem.FullName.LastIndexOf('.')) + ".config");
                            StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                        }
                        else if (_CurrentPath.IndexOf(AppGlobal.RMS_FOLDER_NAME, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            Intent intent = new Intent(this, typeof(EMGSummaryActivity));
                            intent.PutExtra("datafile", fileSystem.FullName.ToString());
                            StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                        }
                        else if (_CurrentPath.IndexOf(AppGlobal.CUSTOMIZED_FOLDER_NAME, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            Intent intent = new Intent(this, typeof(CustomizedCyclicSummaryActivity));
                            intent.PutExtra("datafile", fileSystem.FullName.ToString());
                            intent.PutExtra("triggerfile", fileSystem.FullName.Substring(0, fileSystem.FullName.LastIndexOf('.')) + ".config");
                            StartActivityForResult(intent, SUMMARY_ACTIVITY_CODE);
                        }
                    }
                    catch (Exception e1)
                    {
                        System.Console.WriteLine("Read shpf file fail");
                    }
                    
                }
                else {
                    Toast.MakeText(global::Android.App.Application.Context, GetString(Resource.String.excelViewer), ToastLength.Long).Show();
                }

                Android.Net.Uri uri = Android.Net.Uri.Parse(fileSystem.FullName);
                // Opening a selected file also deselects it and clears its row mark.
                if (_Uris.ContainsKey(fileSystem.FullName))
                {
                    _Uris.Remove(fileSystem.FullName);
                    _adapter.SelectItem(e.Position, false);
                    _listview.RefreshDrawableState();
                }
            }
            else
            {
                RefreshFilesList(fileSystem.FullName);
            }

        }
        /// <summary>
        /// mRootButton 
        /// </summary>
        private void MRootButton_Click(object sender, EventArgs e)
        {
            // Jumps straight to the app root folder from any depth.
            RefreshFilesList(AppGlobal.APP_ROOT_FOLDER);
        }

        /// <summary>
        /// mUpButton
        /// </summary>
        private void MUpButton_Click(object sender, EventArgs e)
        {
            // Goes up one level; at the root it does nothing.
            if (!_CurrentPath.Equals(_RootPath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(_CurrentPath);
                string directory = directoryInfo.Parent.FullName;
                RefreshFilesList(directory);
            }
        }

        /// <summary>
        /// mDeleteButton
        /// </summary>
        private void MDeleteButton_Click(object sender, EventArgs e)
        {
            // Asks for confirmation before deleting every selected entry; nothing happens when the
            // selection is empty.
            if (_Uris.Any())
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle(Resources.GetString(Resource.String.Warning));
                alert.SetMessage(Resources.GetString(Resource.String.FileDetail));

                alert.SetPositiveButton(Resource.String.InfoDetails, (senderAlert, args) =>
                {
                    DeleteFile();
                    RefreshFilesList(_CurrentPath);
                    FileUtils.UpdateFileRecordTable();
                });
                alert.SetNegativeButton(Resource.String.Cancel, (senderAlert, args) =>
                {
                });

                Dialog diaLog = alert.Create();
                diaLog.Show();
            }
        }

        /// <summary>
        ///  mShareButton
        /// </summary>
        
        private void MShareButton_Click(object sender, EventArgs e)
        {
            // Counts the selected files recursively; a nonzero count opens the packaging dialog
            // and starts PackageFile on a worker with a 100-second token.
            if (_Uris.Count != 0)
            {
                _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
                if(_TotalSelectedFiles == 0)
                {
                    Toast.MakeText(global::Android.App.Application.Context, "No Data Selected", ToastLength.Long).Show();
                    return;
                }
                String inputfilename = "data.zip";
                var frag = FragmentManager;
                var trans = frag.BeginTransaction();

                _FilePackagingDialog = new FilePackagingDialog(this, inputfilename);
                _FilePackagingDialog.Cancelable = false;
                _FilePackagingDialog.OnFilePackaingCancel -= _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingCancel += _FilePackagingDialog_OnFilePackaingCancel;
                _FilePackagingDialog.OnFilePackaingUpload -= _FilePackagingDialog_OnFilePackaingUpload;
                _FilePackagingDialog.OnFilePackaingUpload += _FilePackagingDialog_OnFilePackaingUpload;

                _FilePackagingDialog.Show(trans, "File Packaging");

                _Cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));

                _FilePackageThread = new Thread(() => PackageFile(_Cts.Token, inputfilename));
                _FilePackageThread.Priority = ThreadPriority.Highest;
                _FilePackageThread.Start();
            }
        }

        /// <summary>
        /// Runs when the user confirms upload in the packaging dialog. The chosen name is made to
        /// end in ".zip", so "trial" becomes "trial.zip", and FileUtils.RenameFileName is given the
        /// packaged zip at _JointPath along with that name. The file at Downloads/&lt;name&gt; is
        /// then shared through a FileProvider content URI with read permission, using a chooser.
        /// </summary>
        private void _FilePackagingDialog_OnFilePackaingUpload(object sender, OnFilePackaingUploadEventArgs e)
        {

            global::Android.Net.Uri sharedFileUri;
            Java.IO.File root = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
            string outputname = e.OutputFileName;
            if (!e.OutputFileName.EndsWith(".zip"))
            {
                outputname = outputname + ".zip";
            }

            string _JointPath_ = System.IO.Path.Combine(root.AbsolutePath, outputname);

            FileUtils.RenameFileName(_JointPath, outputname);

            Intent emailIntent = new Intent(Intent.ActionSend);
            
            Java.IO.File datafile = new Java.IO.File(_JointPath_);
            sharedFileUri = FileProvider.GetUriForFile(this, "com.delsys.trignosummary.fileprovider", datafile);

            emailIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
            emailIntent.PutExtra(Intent.ExtraStream, sharedFileUri);
            emailIntent.SetType("*/*");
            StartActivityForResult(Intent.CreateChooser(emailIntent, "Share file"), SEND_REQUEST_CODE);


        }

        private void _FilePackagingDialog_OnFilePackaingCancel(object sender, OnFilePackaingCancelEventArgs e)
        {
            System.Console.WriteLine("cancel file sharing !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            // Cancels the current token; ZipFileRecursively notices it between 2048-byte chunks,
            // and PackageFile then deletes the partial zip.
            _Cts.Cancel();
        }

        private void MCreateFolderButton_Click(object sender, EventArgs e)
        {
            // Asks for a folder name; an empty entry gives a toast, and any other creates the
            // folder under _CurrentPath and relists it.
            EditText input = new EditText(this);
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);

            alert.SetTitle("New Folder");
            alert.SetView(input);

            alert.SetPositiveButton("Create", (senderAlert, args) =>
            {
                if (input.Text.ToString().Length == 0)
                {
                    Toast.MakeText(global::Android.App.Application.Context, "Invalid Folder Name", ToastLength.Long).Show();
                    return;
                }
                string folder_name = input.Text.ToString(); 
                CreateFolder(folder_name);
                RefreshFilesList(_CurrentPath);
            });
            alert.SetNegativeButton("Cancel", (senderAlert, args) => { });

            Dialog diaLog = alert.Create();
            diaLog.Show();
        }

        /// <summary>
        /// Deletes each selected entry, taking its filesystem path from the stored Uri. The first
        /// exception is logged and ends the loop, so later entries are left in place.
        /// </summary>
        private void DeleteFile()
        {
            try
            {
                foreach (IParcelable iparcelable in _Uris.Values)
                {
                    Android.Net.Uri uri = iparcelable as Android.Net.Uri;
                    Java.IO.File fileOrDirectory = new Java.IO.File(uri.Path);
                    DeleteRecursive(fileOrDirectory);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        private void CreateFolder(string filename)
        {
            string path = _CurrentPath + "/" + filename;
            // Directory.CreateDirectory creates missing parents and does nothing when the folder
            // already exists, so a name like "a/b" makes two levels.
            System.IO.Directory.CreateDirectory(path);
        }

        void DeleteRecursive(Java.IO.File fileOrDirectory)
        {
            // Children are deleted before their folder because Java's File.Delete removes only
            // empty directories.
            if (fileOrDirectory.IsDirectory)
            {
                foreach (Java.IO.File child in fileOrDirectory.ListFiles())
                    DeleteRecursive(child);
            }

            fileOrDirectory.Delete();
        }

        /// <summary>
        /// Writes the selected entries into a zip in the public Downloads folder and reports
        /// progress through the packaging dialog. The counters are reset and recounted here so the
        /// dialog starts at "0/total".
        /// </summary>
        private void PackageFile(CancellationToken ct, string inputFileNmae)
        {
            Java.IO.File root = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
            _JointPath = System.IO.Path.Combine(root.AbsolutePath, inputFileNmae);

            FileStream fileOutStream = new FileStream(_JointPath, FileMode.Create, FileAccess.ReadWrite);

            ZipOutputStream zipOutStream = new ZipOutputStream(fileOutStream);
            _TotalSelectedFiles = 0;
            _ProcessedFiles = 0;
            _TotalSelectedFiles = getFileNum(_Uris.Keys.ToList());
            _FilePackagingDialog.UpdateProgress(String.Format(_ProcessedFiles + "/" + _TotalSelectedFiles));
            try
            {
                // Entry names are paths relative to the app root. basePathLength is the root
                // length plus one for the separator, so "<root>/sub/run1.shpf" becomes
                // "sub/run1.shpf".
                ZipFileRecursively(zipOutStream, _Uris.Keys.ToList(), AppGlobal.APP_ROOT_FOLDER.Length + 1, ct);
                zipOutStream.Close();
                fileOutStream.Close();
                System.Console.WriteLine("Zip file finished");
                _FilePackagingDialog.FinishPackage();
            }
            catch (Exception e)
            {
                // On cancellation, whether by the user or the 100-second timeout, both streams are
                // closed and the partial zip is deleted. A ZipException closes the open entry and
                // deletes the file as well. Any other exception leaves the streams as they are,
                // and FinishPackage is not called.
                if (e is OperationCanceledException)
                {
                    zipOutStream.Close();
                    fileOutStream.Close();
                    Java.IO.File fileOrDirectory = new Java.IO.File(_JointPath);
                    DeleteRecursive(fileOrDirectory);
                }

                if (e is ZipException)
                {
                    zipOutStream.CloseEntry();
                    fileOutStream.Close();
                    Java.IO.File fileOrDirectory = new Java.IO.File(_JointPath);
                    DeleteRecursive(fileOrDirectory);
                }
            }
        }

        /// <summary>
        /// Counts the files under the given paths, descending into folders; folders themselves add
        /// nothing. A folder holding two files and an empty subfolder counts 2.
        /// </summary>
        private int getFileNum(List<string> fileList)
        {
            int numOfFiles = 0;
            foreach (String filePath in fileList)
            {
                Java.IO.File nonFile = new Java.IO.File(filePath);
                if (nonFile.IsDirectory)
                {
                    List<string> newFilePath = new List<string>();
                    foreach (Java.IO.File childFile in nonFile.ListFiles())
                    {
                        newFilePath.Add(childFile.AbsolutePath);
                    }
                    numOfFiles += getFileNum(newFilePath);
                }
                else
                {
                    numOfFiles++;
                }


            }


            return numOfFiles;
        }

        /// <summary>
        /// Walks the paths depth-first and writes each file as one entry. Files are copied in
        /// 2048-byte chunks and the token is checked before each write, so a cancellation takes
        /// effect within one chunk.
        /// </summary>
        private void ZipFileRecursively(ZipOutputStream outzip, List<string> fileList, int basePathLength, CancellationToken ct)
        {
            int BUFFER = 2048;
            foreach (String filePath in fileList)
            {
                Java.IO.File nonFile = new Java.IO.File(filePath);
                if (nonFile.IsDirectory)
                {
                    List<string> newFilePath = new List<string>();
                    foreach (Java.IO.File childFile in nonFile.ListFiles())
                    {
                        newFilePath.Add(childFile.AbsolutePath);
                    }
                    ZipFileRecursively(outzip, newFilePath, basePathLength, ct);
                }
                else
                {
                    byte[] data = new byte[BUFFER];
                    BufferedInputStream origin = null;

                    System.IO.FileStream input = System.IO.File.OpenRead(filePath);

                    origin = new BufferedInputStream(input, BUFFER);

                    string name = filePath.Substring(filePath.LastIndexOf("/") + 1);
                    string path = filePath.Substring(basePathLength);

                    ZipEntry entry = new Java.Util.Zip.ZipEntry(filePath.Substring(basePathLength));
                    outzip.PutNextEntry(entry);
                    int count;

                    try
                    {
                        while ((count = origin.Read(data, 0, BUFFER)) != -1)
                        {
                            if (ct.IsCancellationRequested)
                            {
                                throw new OperationCanceledException();

                            }

                            outzip.Write(data, 0, count);
                            outzip.Flush();
                        }

                        // When an entry is complete the processed count rises and the dialog
                        // shows, for example, "3/7".
                        outzip.CloseEntry();
                        origin.Close();
                        _ProcessedFiles += 1;
                        _FilePackagingDialog.UpdateProgress(String.Format(_ProcessedFiles + "/" + _TotalSelectedFiles));
                    }
                    catch (OperationCanceledException)
                    {
                        // Closes the half-written entry and the input, then rethrows so that
                        // PackageFile's catch deletes the zip.
                        outzip.CloseEntry();
                        origin.Close();
                        throw new OperationCanceledException();
                    }

                }
            }
        }

        /// <summary>
        /// Lists one directory into the adapter. The header shows the localized data label when the
        /// last path segment equals the root's last segment, and the folder's own name otherwise. A
        /// missing directory is created, one level only.
        /// </summary>
        public void RefreshFilesList(string directory)
        {
            string[] pathseps = directory.Split('/');
            string lastseg = pathseps[pathseps.Count() - 1];

            string[] rootpathseps = _RootPath.Split('/');
            string rootlastseg = rootpathseps[rootpathseps.Count() - 1];

            if (lastseg == rootlastseg)
            {
                mCurrentFileName.SetText(GetString(Resource.String.Data), TextView.BufferType.Normal);
            }
            else
            {
                mCurrentFileName.SetText(lastseg, TextView.BufferType.Normal);
            }

            Java.IO.File fileSystem = new Java.IO.File(directory);
            if (!fileSystem.Exists())
            {
                fileSystem.Mkdir();
            }
            IList<FileSystemInfo> filtered_files = new List<FileSystemInfo>();
            DirectoryInfo root = new DirectoryInfo(directory);

            // The selection is cleared before listing, so any refresh deselects everything.
            _Uris.Clear();
            _Uris = new Dictionary<string, IParcelable>();
            try
            {
               
                // Only entries that Helpers.IsVisible accepts are considered. A file is kept when
                // it matches the filter's suffix; the ".xlsx", ".csv" and ".xls" filters all show
                // the three spreadsheet types, and any other filter shows every file except
                // ".config" ones. Folders are always listed and are added to the global file
                // record table if not there yet.
                foreach (FileSystemInfo file in root.GetFileSystemInfos().Where(item => Helpers.IsVisible(item)))
                {
                    if (Helpers.IsFile(file))
                    {
                        if (currentFileFilter.EndsWith(".shpf"))
                        {
                            if (file.FullName.EndsWith(".shpf"))
                            {
                                filtered_files.Add(file);
                            }
                        }
                        else if (currentFileFilter.EndsWith(".pdf"))
                        {
                            if (file.FullName.EndsWith(".pdf"))
                            {
                                filtered_files.Add(file);
                            }
                        }
                        else if (currentFileFilter.EndsWith(".xlsx") || currentFileFilter.EndsWith(".csv") || currentFileFilter.EndsWith(".xls"))
                        {
                            if (file.FullName.EndsWith(".csv")|| file.FullName.EndsWith(".xlsx") || file.FullName.EndsWith(".xls"))
                            {
                                filtered_files.Add(file);
                            }
                        }
                        else if(!file.FullName.EndsWith(".config"))
                        {
                            filtered_files.Add(file);
                        }
                    }
                    else if (Helpers.IsDirectory(file))
                    {
                        filtered_files.Add(file);
                        string key = file.FullName;

                        if (!string.IsNullOrEmpty(key) && !TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ContainsKey(key))
                        {
                            TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.Add(key, new FileRecord(key));
                        }

                    }
                }
            }
            catch (Exception exception)
            {
                // On failure a toast names the directory and the method returns before
                // _CurrentPath or the adapter change, so the previous listing stays.
                Toast.MakeText(this, "Problem retrieving contents of " + directory, ToastLength.Long).Show();
                return;
            }

            // _CurrentPath takes the DirectoryInfo form of the path, which the back and up
            // handlers compare with _RootPath.
            _CurrentPath = root.FullName;
            _adapter.AddDirectoryContents(filtered_files);
            _listview.RefreshDrawableState();

        }



        /// <summary>
        /// Builds a large black TextView holding s, with layout rules that center it.
        /// </summary>
        void DisplayInfoMessage(string s)
        {
            TextView textViewMessage = new TextView(this);
            textViewMessage.TextSize = 40;
            textViewMessage.SetTextColor(Android.Graphics.Color.Black);
            RelativeLayout.LayoutParams relativeLayout = new RelativeLayout.LayoutParams(-2, -2);
            relativeLayout.AddRule(LayoutRules.CenterHorizontal);
            relativeLayout.AddRule(LayoutRules.CenterVertical);
            textViewMessage.LayoutParameters = relativeLayout;
            textViewMessage.Text = s;
        }

        private void MHomeButton_Click(object sender, EventArgs e)
        {
            // The home button closes the activity.
            Finish();
        }

        public void SelfCheck()
        {
        }
    }
}
