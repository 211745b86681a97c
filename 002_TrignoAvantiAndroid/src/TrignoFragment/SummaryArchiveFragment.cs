/*
 * Lists stored summary records from the repository in a list view and lets the user open, delete,
 * rename, share, import or create them. Each list reload builds a fresh SummaryArchiveListAdapter
 * from the repository and resubscribes to its more-button event, so the adapter's menu actions
 * come back into this fragment. Sharing serializes one record to JSON in a .config file under the
 * app's default customized location and hands a FileProvider URI to a chooser; the file is removed
 * when the send activity returns OK. Importing copies a picked document to a temporary file in
 * that folder, deserializes it into a new record and deletes the copy. Opening or creating a
 * record replaces the left frame with a configuration fragment on the back stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.IO;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoAdapter;
using TrignoAvantiAndroid.TrignoDB;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoInterface;
using static TrignoAvantiAndroid.TrignoAdapter.SummaryArchiveListAdapter;

namespace TrignoAvantiAndroid.TrignoFragment
{
    /// <summary>
    /// Event data with no fields; it carries only the fact that the event was raised.
    /// </summary>
    public class OnListViewCloseEventArgs : EventArgs
    {
        public OnListViewCloseEventArgs()
        {
            
        }
    }
    /// <summary>
    /// Must be attached to a TopActivity, whose task events it follows between OnAttach and
    /// OnDetach and whose ContentResolver it uses for picked files.
    /// </summary>
    public class SummaryArchiveFragment : Android.Support.V4.App.Fragment, IMajorFragment
    {
        private TopActivity mActivity;
        /// <summary>
        /// Static, so it is shared by all instances and rewritten with the host package name on
        /// each attach.
        /// </summary>
        private static string PACKAGE_NAME;
        private Thread _FilePackageThread;
        private Button mHomeButton;
        private ListView _listview;
        private SummaryArchiveListAdapter _Adapter;
        private RelativeLayout _RootLayout;
        private ProgressDialog _ZipProgressDialog;
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;
        private string _JointPath; 
        public string _RootPath;
        public string _CurrentPath;
        private Dictionary<string, IParcelable> _Uris;
        private ImageButton mCreateFolderButton;
        private TextView mCurrentFileName;
        private Button _AddBtn;
        private Button _ImportBtn;
        /// <summary>
        /// Set true on the activity's TaskStart and false on TaskComplete, so it reflects whether a
        /// task is running.
        /// </summary>
        private bool mStartFlag;
        private bool mAvailableFlag;
        private int _TotalSelectedFiles;
        private int _ProcessedFiles;
        /// <summary>
        /// Request codes passed to StartActivityForResult; OnActivityResult tells the share and
        /// import results apart by them.
        /// </summary>
        private readonly int SEND_REQUEST_CODE = 1;
        private readonly int IMPORT_REQUEST_CODE = 6;
        private readonly int SUMMARY_ACTIVITY_CODE = 3;
        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// Screen density read on attach, used to turn dp values into pixels for the list padding.
        /// </summary>
        private float density;
        PopupMenu menu;
        /// <summary>
        /// Exposes the tag the fragment was added with.
        /// </summary>
        public string MajorFragmentTag => this.Tag;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState); 
        }
        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            // The cast throws if the host is not a TopActivity.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = Context.PackageName;
            mActivity.TaskStart += MActivity_TaskStart;
            mActivity.TaskComplete += MActivity_TaskComplete;
            mActivity.ScanComplete += MActivity_ScanComplete;
            density = Context.Resources.DisplayMetrics.Density;
        }

        public override void OnDetach()
        {
            // Removes the handlers added in OnAttach so the activity no longer calls into a
            // detached fragment; the null check covers a detach without a completed attach.
            if (mActivity != null)
            {
                mActivity.TaskStart -= MActivity_TaskStart;
                mActivity.TaskComplete -= MActivity_TaskComplete;
                mActivity.ScanComplete -= MActivity_ScanComplete;
            }
            base.OnDetach();
        }
        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        { 
            var view = inflater.Inflate(Resource.Layout.SummaryArchive, container, false); 
            _Uris = new Dictionary<string, IParcelable>(); 
            _RootLayout = view.FindViewById<RelativeLayout>(Resource.Id.RootLayout);
            mCurrentFileName = view.FindViewById<TextView>(Resource.Id.CurrentFileName);
            _AddBtn = view.FindViewById<Button>(Resource.Id.AddButton);
            _ImportBtn = view.FindViewById<Button>(Resource.Id.ImportButton); 
            _AddBtn.Click += MCreateFolderButton_Click;
            _ImportBtn.Click += _ImportBtn_Click;
            // Builds the first adapter from the repository; OnResume builds it again each time the
            // fragment returns to the foreground.
            var list = TrignoDB.SummaryRepository2.GetSummarys().ToList(); 
            _Adapter = new SummaryArchiveListAdapter(mActivity, list); 
            // Removing before adding keeps exactly one subscription of this handler on the
            // adapter; on a fresh adapter the removal has no effect.
            _Adapter.MoreButtonPressedEventHandler -= _Adapter_MoreButtonPressedEventHandler; 
            _Adapter.MoreButtonPressedEventHandler += _Adapter_MoreButtonPressedEventHandler; 
            _listview = (ListView)view.FindViewById(Resource.Id.SummartListView);
            _listview.Adapter = _Adapter; 
            _listview.ItemClick += _listview_ItemClick;
            _listview.ItemLongClick += _listview_ItemLongClick;
            // The divider height is in pixels and the divider drawable is made fully transparent,
            // so items are separated by a 16-pixel gap showing the grey background.
            _listview.DividerHeight = 16;
            _listview.Divider.Alpha = 0;
            _listview.SetBackgroundColor(Color.ParseColor("#e8e8e8")); 
            // Converts dp to pixels: with density 2.0, 16 dp becomes 32 px at the sides and 10 dp
            // becomes 20 px at the top; bottom padding is zero.
            _listview.SetPadding((int)(16 * density), (int)(10 * density), (int)(16 * density), 0); 
            return view;
        }
        public override void OnResume()
        {
            base.OnResume();
            // Reloads from the repository so records added or changed while the configuration
            // fragments were shown appear on return.
            var list = TrignoDB.SummaryRepository2.GetSummarys().ToList();
            _Adapter = new SummaryArchiveListAdapter(mActivity, list); 
            _Adapter.MoreButtonPressedEventHandler -= _Adapter_MoreButtonPressedEventHandler; 
            _Adapter.MoreButtonPressedEventHandler += _Adapter_MoreButtonPressedEventHandler; 
            _listview.Adapter = _Adapter;
        }

        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            
        }

        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            mStartFlag = false;

        }

        private void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            mStartFlag = true;

        }

        /// <summary>
        /// Handles the adapter's menu action for the record with id e.ID, matching the action text
        /// case-insensitively against the localized Delete, Share and Rename strings; any other
        /// action only reloads the list.
        /// </summary>
        private void _Adapter_MoreButtonPressedEventHandler(object sender, moreButtonEventArgs e)
        {
            var action = e.action;
            var id = e.ID;

         
                List<SummaryItemDB> SumList;
                if (string.Equals(action, GetString(Resource.String.Delete), StringComparison.OrdinalIgnoreCase))
            {
                TrignoDB.SummaryRepository2.DeleteSummary(id);             
            }
            else if (string.Equals(action, GetString(Resource.String.Share), StringComparison.OrdinalIgnoreCase))
            {
                // Share: the record is serialized to JSON and written as its name plus .config,
                // e.g. a record named Trial becomes Trial.config in the default customized
                // location, overwriting any file of that name.
                var modifyitem = SummaryRepository2.GetSummary(id);
                var configstring = Newtonsoft.Json.JsonConvert.SerializeObject(modifyitem);
                string dirPath = Singleton.Instance.AppSetting._DefaultCustomziedLocation;
                System.IO.Directory.CreateDirectory(dirPath);
                string filename = modifyitem.Name + ".config";
                
                string filepath = System.IO.Path.Combine(dirPath, filename);
                     
                WriteConfigFile(filepath, configstring);
                Intent intent = new Intent(Intent.ActionSend);
                var fondil = new Java.IO.File(filepath);
                // The file is exposed through the FileProvider authority as a content URI, and the
                // read grant lets the receiving app open it.
                Android.Net.Uri uri = Android.Support.V4.Content.FileProvider.GetUriForFile(mActivity, "com.example.trignosummary.fileprovider", fondil);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.PutExtra(Intent.ExtraStream, uri);
       
                intent.SetType("*/*");
                // The result comes back to OnActivityResult under SEND_REQUEST_CODE, where the
                // shared file is deleted.
                StartActivityForResult(Intent.CreateChooser(intent, "Share file"), SEND_REQUEST_CODE);
            }

            else if (string.Equals(action, GetString(Resource.String.Rename), StringComparison.OrdinalIgnoreCase))
            {
                // Rename: the current name is shown as the hint, and the dialog can only be closed
                // by its buttons.
                var item = SummaryRepository2.GetSummary(id);
                var mView = LayoutInflater.From(mActivity);
                var alertView = mView.Inflate(Resource.Layout.rectangleedittextview, null);

                var alertviewheader = alertView.FindViewById<TextView>(Resource.Id.textView1);

                var edittext = alertView.FindViewById<EditText>(Resource.Id.editText1);
                edittext.Hint = item.Name;

                var alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mActivity);
                alertbuilder.SetView(alertView);
                alertbuilder.SetTitle(GetString(Resource.String.Save_TrialModel_Name));
                alertbuilder.SetCancelable(false).SetPositiveButton(GetString(Resource.String.OK), (a, b) =>
                {
                    string renamestring = null;
                    // An empty entry keeps the current name, so pressing OK without typing saves
                    // the same name again.
                    if (string.IsNullOrEmpty(edittext.Text))
                    {
                        renamestring = item.Name;
                    }
                    else renamestring = edittext.Text;
                    
                    var result = SummaryRepository2.RenameSummary(item, renamestring);
                    // A result of zero or less from RenameSummary is treated as rejected and the
                    // CodeRule message is shown; in both cases the list is then reloaded.
                    if (result <= 0)
                    {
                        alertbuilder.Dispose();
                        Toast.MakeText(mActivity, GetString(Resource.String.CodeRule), ToastLength.Long).Show();
                    }

                    else
                    {
                        Toast.MakeText(mActivity, GetString(Resource.String.SaveSuccessful), ToastLength.Short).Show();
                    }
                    // Reloads here because the dialog does not block, so the reload after this
                    // if-chain has already run before the user presses OK.
                    var list = TrignoDB.SummaryRepository2.GetSummarys().ToList();
                    _Adapter = new SummaryArchiveListAdapter(mActivity, list);
                    _Adapter.MoreButtonPressedEventHandler -= _Adapter_MoreButtonPressedEventHandler;
                    _Adapter.MoreButtonPressedEventHandler += _Adapter_MoreButtonPressedEventHandler;
                    _listview.Adapter = _Adapter;

                }).SetNegativeButton(GetString(Resource.String.Cancel), (a, b) =>
                {
                    alertbuilder.Dispose();
                });
                var alertdialog = alertbuilder.Create();
                alertdialog.Show();
            }
            // Runs after every action, including before a rename is confirmed, so a delete shows
            // at once.
            SumList = TrignoDB.SummaryRepository2.GetSummarys().ToList();
            _Adapter = new SummaryArchiveListAdapter(mActivity, SumList); 
            _Adapter.MoreButtonPressedEventHandler -= _Adapter_MoreButtonPressedEventHandler; 
            _Adapter.MoreButtonPressedEventHandler += _Adapter_MoreButtonPressedEventHandler; 
            _listview.Adapter = _Adapter;

        }
    

        /// <summary>
        /// Writes the string to filepath, truncating an existing file; returns true on success and
        /// false if any exception is thrown while opening or writing.
        /// </summary>
        private bool WriteConfigFile(string filepath, string serializedString)
        {
            try
            {
                var filestream = new System.IO.FileStream(filepath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                var sw = new StreamWriter(filestream);
                sw.Write(serializedString);
                sw.Flush();
                sw.Close();
                filestream.Close();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        
        private void _listview_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var listview = sender as ListView;
            // Looks up the long-pressed item; no further action is taken on it.
            var item = _Adapter.GetItem(e.Position);
        }
        private void _listview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var listview = sender as ListView;
            // Passes the record's Id under the key "Index" to the preload fragment, which replaces
            // the left frame and can be popped with Back.
            var element = _Adapter.GetItem(e.Position); 
            var bundle = new Bundle();
            bundle.PutInt("Index", element.Id);
            var fragment = new ConfigurationFragments.SummaryTemplatePreloadFragment2();
            fragment.Arguments = bundle;
            var mTransaction = FragmentManager.BeginTransaction();
            mTransaction
                  .Replace(Resource.Id.leftframelayout, fragment, FragmentTag.ConfigTag.TriggerConfigTag)
                      .AddToBackStack(FragmentTag.ConfigTag.TriggerConfigTag);
                mTransaction.Commit();
        }

        /// <summary>
        /// Opens the new-summary configuration screen only if the first pipeline has at least one
        /// selected sensor and every selected sensor has one of the listed type codes.
        /// </summary>
        private void MCreateFolderButton_Click(object sender, EventArgs e)
        {
          
            var count = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds.First().TrignoBtManager.Components.Where(
                x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count;
            // With no selected component, shows the select-sensor message and stays on this
            // screen.
            if (count < 1)
            {
                Toast.MakeText(global::Android.App.Application.Context, Resource.String.SelectSensorTip, Android.Widget.ToastLength.Long).Show();
                return;
            }
            // Any selected sensor whose SensorType string is outside the ten listed codes blocks
            // the screen with the IMUSensor_Package message; the comparison is exact string
            // equality.
            if (DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds.First().TrignoBtManager.Components.Where(
                    x => x.State == DelsysAPI.Utils.SelectionState.Selected).Any(
                    t => !t.Properties.SensorType.Equals("14") && !t.Properties.SensorType.Equals("18") &&
                    !t.Properties.SensorType.Equals("24") && !t.Properties.SensorType.Equals("19") && !t.Properties.SensorType.Equals("25") &&
                    !t.Properties.SensorType.Equals("16") && !t.Properties.SensorType.Equals("17") && !t.Properties.SensorType.Equals("20") &&
                    !t.Properties.SensorType.Equals("27") && !t.Properties.SensorType.Equals("28")
                 ))
            {
                Toast.MakeText(global::Android.App.Application.Context, Resource.String.IMUSensor_Package, Android.Widget.ToastLength.Long).Show();
                return;
            }
            var fragment = new ConfigurationFragments.SummaryTemplateConfigFragment2();
           
            var mTransaction = FragmentManager.BeginTransaction();

            mTransaction
                  .Replace(Resource.Id.leftframelayout, fragment, FragmentTag.ConfigTag.TriggerConfigTag)
                      .AddToBackStack(FragmentTag.ConfigTag.TriggerConfigTag);
            mTransaction.Commit();
        }
        
        /// <summary>
        /// Opens a content picker for any MIME type; the chosen document arrives in
        /// OnActivityResult under IMPORT_REQUEST_CODE.
        /// </summary>
        private void _ImportBtn_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionGetContent);
            intent.SetType("*/*"); 
            StartActivityForResult(intent, IMPORT_REQUEST_CODE);
        }

        
        /// <summary>
        /// Deletes children before their directory, depth first, because a Java File delete does
        /// not remove a non-empty directory.
        /// </summary>
        void DeleteRecursive(Java.IO.File fileOrDirectory)
        {
            if (fileOrDirectory.IsDirectory)
                foreach (var child in fileOrDirectory.ListFiles())
                {
                    DeleteRecursive(child);
                }
            fileOrDirectory.Delete();
        }
        /// <summary>
        /// Left empty; new transform data and self checks do not change this screen.
        /// </summary>
        public void InvalidateFragment(DelsysAPI.Transforms.TransformData[] someData)
        {

        }
        public void SelfCheck()
        {

        }

 


        /// <summary>
        /// Handles two results: an import copies, parses and removes a temporary file, and a
        /// successful share deletes the file that was sent.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            string _DefaultCustomziedLocation = Singleton.Instance.AppSetting._DefaultCustomziedLocation;

            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == IMPORT_REQUEST_CODE)
            {
                if (resultCode == Result.Ok)
                {                  
                    var filePath = "";
                    var uri = data.Data;
                    // The path is looked up only when the resolver reports no MIME type; either
                    // way the name found here is replaced by the fixed name new.config below.
                    string type = mActivity.ContentResolver.GetType(uri);
                    if (type == null)
                    {
                        var path = GetPath(mActivity, uri);

                        if (path == null)
                            filePath = uri.ToString(); 
                        else
                        {
                            Java.IO.File file = new Java.IO.File(path);
                            filePath = file.Name;
                        }
                    }
                    try
                    {
                        // The picked document is copied to new.config in the default customized
                        // location, imported into the repository, then deleted; any exception,
                        // such as bad JSON or a null deserialized record, shows FileImportFail and
                        // removes the temporary copy.
                        filePath = "new.config";
                        var destFilePath = System.IO.Path.Combine(_DefaultCustomziedLocation, filePath);
                        System.IO.Directory.CreateDirectory(_DefaultCustomziedLocation);
                        CopyFileStream(destFilePath, uri);

                        ImportConfigFile(destFilePath);
                        DeleteFile(destFilePath);
                    }
                    catch (Exception)
                    {
                        Toast.MakeText(mActivity, GetString(Resource.String.FileImportFail), ToastLength.Short).Show();
                        filePath = "new.config";
                        var destFilePath = System.IO.Path.Combine(_DefaultCustomziedLocation, filePath);
                        DeleteFile(destFilePath);
                    }
                }
                else
                {
                    return;
                }
              
            }
            else if(requestCode == SEND_REQUEST_CODE)
            {
                // Takes the last path segment of the returned URI, e.g. /files/Trial.config gives
                // Trial.config, and deletes that name from the default customized location.
                if(resultCode == Result.Ok && data?.Data?.Path != null)
                {
                    var filename = data.Data.Path.Substring(data.Data.Path.LastIndexOf('/') + 1);
                    var filepath = System.IO.Path.Combine(_DefaultCustomziedLocation, filename);

                    DeleteFile(filepath);
                }
            }

        }

        /// <summary>
        /// Deletes the file only if it exists; a missing path is ignored.
        /// </summary>
        private void DeleteFile(string path)
        {
            var file = new Java.IO.File(path);

            if (file.Exists())
            {
                file.Delete();
            }
        }

        /// <summary>
        /// Copies the URI's content to path in 1024-byte chunks until Read returns zero; an
        /// exception while opening or copying is caught here, and both streams are closed in
        /// finally.
        /// </summary>
        private void CopyFileStream(string path, Android.Net.Uri uri)
        {
            Stream inStream = null;
            Java.IO.OutputStream outStream = null;

            try
            {
                inStream = mActivity.ContentResolver.OpenInputStream(uri);
                outStream = (new Java.IO.FileOutputStream(new Java.IO.File(path)));

                byte[] buffer = new byte[1024];
                int bytesRead;
                while ((bytesRead = inStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    outStream.Write(buffer, 0, bytesRead);
                }
            }
            catch (Exception)
            {

            }
           
            finally
            {
                inStream.Close();
                outStream.Close();
            }
            


        }

        /// <summary>
        /// Reads the whole file as JSON into a SummaryItemDB; a record with either Content or Name
        /// set is saved with Id reset to 0, otherwise an import-failed message is shown.
        /// </summary>
        private void ImportConfigFile(string filepath)
        {

            using (var filestream = new System.IO.FileStream(filepath, System.IO.FileMode.Open,
                System.IO.FileAccess.ReadWrite))
            using (var sr = new System.IO.StreamReader(filestream))
            {
                string read = sr.ReadToEnd();

                var item = Newtonsoft.Json.JsonConvert.DeserializeObject<TrignoDB.SummaryItemDB>(read);
                
                if (item.Content != null || item.Name != null)
                {
                    item.Id = 0;
                    SummaryRepository2.SaveSummary(item);
                   
                }
                else
                {
                    Toast.MakeText(mActivity, GetString(Resource.String.ImportConfigFileFailed), ToastLength.Long).Show();
                }
            }
              
           
        }


        /// <summary>
        /// Tries to map a picked URI to a file system path, returning null when no case applies.
        /// </summary>
        private string GetPath(Context context, Android.Net.Uri uri)
        {
            // Document URIs are only checked on API level 19 or later.
            var needToCheckUri = (int)Build.VERSION.SdkInt >= 19; var isKitKat = needToCheckUri;
            if (isKitKat && Android.Provider.DocumentsContract.IsDocumentUri(context, uri))
            {
                // ExternalStorageProvider  
                if (isExternalStorageDocument(uri))
                {
                    string docId = Android.Provider.DocumentsContract.GetDocumentId(uri);
                    // Document ids have the form volume:relative path; only the primary volume is
                    // mapped, e.g. primary:Download/a.config becomes the external storage
                    // directory plus /Download/a.config, and other volumes fall through to null.
                    String[] split = docId.Split(":");
                    String type = split[0];

                    if ("primary".Equals(type, StringComparison.OrdinalIgnoreCase))
                    {
                        return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                    }

                }
                // DownloadsProvider 
                else if (isDownloadsDocument(uri))
                {
                    // The downloads document id must parse as a 64-bit number, since
                    // Convert.ToInt64 throws otherwise; it is appended to the public downloads
                    // content URI before the column lookup.
                    string id = Android.Provider.DocumentsContract.GetDocumentId(uri);
                    Android.Net.Uri contentUri = Android.Content.ContentUris.WithAppendedId(
                            Android.Net.Uri.Parse("content://downloads/public_downloads"), Convert.ToInt64(id));
                    return getDataColumn(context, contentUri, null, null);
                }
                // MediaProvider 
                else if (isMediaDocument(uri))
                {

                }
            }
            else
            {
                // Outside document URIs, content URIs from the photos authority return their last
                // path segment, other content URIs go to getDataColumn, and file URIs return their
                // path directly.
                if ("content".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    if (isGooglePhotosUri(uri))
                        return uri.LastPathSegment;
                    return getDataColumn(context, uri, null, null);
                }
                else if ("file".Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    return uri.Path;
                }
            }
            return null;
        }



        /// <summary>
        /// Returns null for every input, so lookups that reach it produce no path.
        /// </summary>
        public string getDataColumn(Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            return null;
        }
        /// <summary>
        /// Each of these checks compares the URI authority with one fixed provider authority
        /// string.
        /// </summary>
        public bool isExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }
        public bool isDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }
        public bool isMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }
        public bool isGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }
    }
}
