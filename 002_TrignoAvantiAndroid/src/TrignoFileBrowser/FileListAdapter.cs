/*
 * Shows directory entries in a file browser list and tracks which rows are selected. A flag list
 * parallel to the adapter's items holds one selection flag per position, and it is reset to all
 * false whenever the contents are replaced. GetView inflates a new row on every call and fills it
 * through FileListRowViewHolder, choosing the icon from the entry's type, its extension and its
 * flag. It also wires the row's more button to a popup menu, whose item clicks raise
 * MoreButtonPressedEventHandler. Helpers supplies the inflater and attribute checks that the
 * adapter uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Widget;
using System.IO;
using Android.Views;
using Android.Util;
using Android.Runtime;
using TrignoAvantiAndroid.Util;
using Android.Graphics;
using Android.App;

namespace TrignoAvantiAndroid.TrignoFileBrowser
{ 
    //**
    // Android ArrayAdapter<FileSystemInfo>
    //**
    public class FileListAdapter : Android.Widget.ArrayAdapter<FileSystemInfo> 
    {
        /// <summary>
        /// Used to inflate each row and to host the popup menus.
        /// </summary>
        private readonly Context _context;
        /// <summary>
        /// Public, and overwritten on every GetView call, so it holds the more button of the most
        /// recently built row.
        /// </summary>
        public ImageView moreButton;
        private ImageButton more_button;
        /// <summary>
        /// Kept parallel to the items; GetView indexes it by position, so its length must match the
        /// item count.
        /// </summary>
        private List<Boolean> _IsSelect;

        /// <summary>
        /// The base is given filelistrow and Text1, but rows come from the overridden GetView,
        /// which never calls the base version. The flag list starts with one false per entry; for
        /// example, five entries give five false flags.
        /// </summary>
        public FileListAdapter(Context context, IList<FileSystemInfo> fsi)
            : base(context, Resource.Layout.filelistrow, Android.Resource.Id.Text1, fsi)
        {
            // _context is used by the GetView method to inflate the custom layout
            _context = context;
            _IsSelect = new List<Boolean>();
            _IsSelect.AddRange(Enumerable.Repeat(false, fsi.Count()));
        }

        /// <summary>
        /// Clear and AddAll replace the items. directoryContents is enumerated up to three times
        /// (Any, ToArray, ToList), so the flag count equals the item count only when each pass
        /// yields the same entries. An empty sequence leaves the old flags in place, and no
        /// position reads them while the list is empty.
        /// </summary>
        public void AddDirectoryContents(IEnumerable<FileSystemInfo> directoryContents)
        {
            // clean out any existing items and add all the new FileSystemInfo entries
            Clear();
            if (directoryContents.Any())
            {
                AddAll(directoryContents.ToArray());
                _IsSelect = new List<Boolean>();
                _IsSelect.AddRange(Enumerable.Repeat(false, directoryContents.ToList().Count()));
                NotifyDataSetChanged();
            }
            else
            {
                NotifyDataSetInvalidated(); // this is to deal with the case where an empty directory is clicked on - and then back to the parent
            }
        }

        /// <summary>
        /// Raised from a popup menu item click with the item's title text, the row's path text and
        /// whether the entry is a file.
        /// </summary>
        public event EventHandler<moreButtonEventArgs> MoreButtonPressedEventHandler;
        
        /// <summary>
        /// convertView is replaced by a freshly inflated row every time, with attachToRoot false so
        /// the list view adds the row itself; a new holder and a new click handler come with each
        /// row.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PopupMenu menu;
            var fileSystemEntry = GetItem(position);  // "GetItem" is a method on the list adaptor

                // inflate a new row and create its ViewHolder
                convertView = _context.GetLayoutInflater().Inflate(Resource.Layout.filelistrow, parent, false);

                moreButton = convertView.FindViewById<ImageView>(Resource.Id.MoreButton);
                // The tag holds the entry's ToString text, which the click handler later opens as
                // a Java.IO.File path to pick a menu.
                moreButton.Tag = fileSystemEntry.ToString();

                var viewHolder = new FileListRowViewHolder(
                    headerView: convertView.FindViewById<TextView>(Resource.Id.F_filenamecolumn),
                    detailView: convertView.FindViewById<TextView>(Resource.Id.F_filedetailcolumn),
                    sizeView: convertView.FindViewById<TextView>(Resource.Id.F_filesizecolumn),
                    imageView: convertView.FindViewById<ImageView>(Resource.Id.AttachmentImage));

                convertView.Tag = viewHolder;

                viewHolder.MoreButton = moreButton;

            // fill in the data from the FileSystemEntry into our ViewHolder

            if (Helpers.IsDirectory(fileSystemEntry))
            {
                // Directories show their name, local last-write time and no size. When the
                // position's flag is set, the folder icon switches to its selected variant and the
                // background turns light blue.
                viewHolder.Update(fileSystemEntry.Name, fileSystemEntry.LastWriteTime.ToLocalTime().ToString(),
                    string.Empty, (_IsSelect[position] ? Resource.Drawable.folder_selected: Resource.Drawable.folder));

                if (_IsSelect[position])
                {
                    convertView.SetBackgroundColor(Color.LightBlue);
                }
                else
                {
                    convertView.SetBackgroundColor(Color.White);
                }
            }
            else  // assume that the entry is a File
            {   
                // Used only to produce the size text through FileUtils.FileSizeString.
                var fileInfo = new FileInfo(fileSystemEntry.FullName);
                // Splits on every dot, so "a.b.pdf" gives index 1 "b" and is shown as a plain
                // file. A name with no dot gets an empty index 1 and is shown as a plain file.
                string[] file_extension = fileSystemEntry.Name.Split(new char[] { '.' });    // 得到檔案包含的副檔名
                if (file_extension.Length < 2)
                    file_extension = new string[] { fileSystemEntry.Name, string.Empty };
                // The comparisons are ordinal and case-sensitive, so "Report.PDF" has index 1
                // "PDF" and falls to the generic file icon. The header shows only index 0, so
                // "trial.csv" is listed as "trial".
                if ( file_extension[1].Equals("pdf") )
                {
                    viewHolder.Update(file_extension[0], fileSystemEntry.LastWriteTime.ToLocalTime().ToString(),
                       FileUtils.FileSizeString(fileInfo.Length), (_IsSelect[position] ? Resource.Drawable.pdf_selected : Resource.Drawable.pdf));
                    if (_IsSelect[position])
                    {
                        convertView.SetBackgroundColor(Color.LightBlue);
                    }
                    else
                    {
                        convertView.SetBackgroundColor(Color.White);
                    }
                }
                else if (file_extension[1].Equals("csv") || file_extension[1].Equals("xlsx") || file_extension[1].Equals("xls"))
                {
                    // csv, xlsx and xls rows use the csv icon whether or not they are selected;
                    // only the background shows the selection.
                    viewHolder.Update(file_extension[0], fileSystemEntry.LastWriteTime.ToLocalTime().ToString(),
                       FileUtils.FileSizeString(fileInfo.Length), (_IsSelect[position] ? Resource.Drawable.csv : Resource.Drawable.csv));
                    if (_IsSelect[position])
                    {
                        convertView.SetBackgroundColor(Color.LightBlue);
                    }
                    else
                    {
                        convertView.SetBackgroundColor(Color.White);
                    }
                }
                else if (file_extension[1].Equals("config"))
                {
                    // Config files likewise keep one icon and show selection through the
                    // background alone.
                    viewHolder.Update(file_extension[0], fileSystemEntry.LastWriteTime.ToLocalTime().ToString(),
                       FileUtils.FileSizeString(fileInfo.Length), (_IsSelect[position] ? Resource.Drawable.config : Resource.Drawable.config));
                    if (_IsSelect[position])
                    {
                        convertView.SetBackgroundColor(Color.LightBlue);
                    }
                    else
                    {
                        convertView.SetBackgroundColor(Color.White);
                    }
                }
                else
                {
                    viewHolder.Update(file_extension[0], fileSystemEntry.LastWriteTime.ToLocalTime().ToString(),
                      FileUtils.FileSizeString(fileInfo.Length), (_IsSelect[position] ? Resource.Drawable.file_selected : Resource.Drawable.file));

                    if (_IsSelect[position])
                    {
                        convertView.SetBackgroundColor(Color.LightBlue);
                    }
                    else
                    {
                        convertView.SetBackgroundColor(Color.White);
                    }
                }
            }
            //設定 Cick Listener
            moreButton.Click += (s, e) =>
            {
                // Each GetView call attaches this handler to a freshly inflated button, so each
                // button gets exactly one. The lines below read PopupMenu's private mPopup field
                // and call its setForceShowIcon(true) through Java reflection so that menu item
                // icons are drawn. GetDeclaredField throws if the platform class has no such
                // field.
                ImageView v = s as ImageView;
                menu = new PopupMenu(_context, v);
                var field = menu.Class.GetDeclaredField("mPopup");
                field.Accessible = true;
                var popUp = field.Get(menu);
                var setForceShowIcon = popUp.Class.GetDeclaredMethod("setForceShowIcon", Java.Lang.Boolean.Type);
                setForceShowIcon.Invoke(popUp, true);
                string directory = ((ImageView)s).Tag.ToString();  // 取得檔案名稱(路徑if是路徑會吐出路徑)
                Java.IO.File item = new Java.IO.File(directory);

                // The menu is picked from the tag path through Java.IO.File; a path that does not
                // exist is not a directory and gets the file menu.
                if (item.IsDirectory) {
                    menu.Inflate(Resource.Menu.PopMenuFileList_directory);
                } else {
                    menu.Inflate(Resource.Menu.PopMenuFileList_file);
                }
                menu.Show();
                // Subscribing after Show is enough because Show returns at once and item clicks
                // arrive later on the UI thread.
                menu.MenuItemClick += (s1, arg1) => {
                    // isFile comes from the captured FileSystemInfo through Helpers.IsDirectory,
                    // not from the Java File check above; the ?. skips raising the event when
                    // nobody is subscribed.
                    MoreButtonPressedEventHandler?.Invoke(this, new moreButtonEventArgs(arg1.Item.TitleFormatted.ToString(), directory, !Helpers.IsDirectory(fileSystemEntry)));
                };
                menu.DismissEvent += (s2, arg2) => {
                    System.Console.WriteLine("menu dismissed");
                };
            };
            return convertView;
         }

        /// <summary>
        /// Only this position's flag changes, so several positions can be selected at once. A
        /// position outside the flag list throws ArgumentOutOfRangeException. NotifyDataSetChanged
        /// makes the list rebuild its rows with the new icons and colors.
        /// </summary>
        public void SelectItem(int position, Boolean select) 
        {
            _IsSelect[position] = select;
            NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// The constructor fills action, Directory and isFile; fileSystemEntry stays null unless
    /// someone assigns it.
    /// </summary>
    public class moreButtonEventArgs : EventArgs
    {
        private FileSystemInfo mfileSystemEntry;
        private string maction;
        private string mdirectory;
        private bool misfile;
        public FileSystemInfo fileSystemEntry {
            get {
                return this.mfileSystemEntry;
            }
            set {
                this.mfileSystemEntry = value;
            }
        }
        public string action {
            get {
                return this.maction;
            }
            set {
                this.maction = value;
            }
        }
        public string Directory {
            get {
                return this.mdirectory;
            }
            set {
                this.mdirectory = value;
            }
        }
        public bool isFile {
            get {
                return this.misfile;
            }
            set {
                this.misfile = value;
            }
        }
        public moreButtonEventArgs(string action, string directory, bool isfile) {
            mdirectory = directory;
            this.maction = action;
            this.misfile = isfile;
        }
    }

    /// <summary>
    /// Pairs an entry with a selection flag; both are read-only after construction.
    /// </summary>
    public class FileListAdapterItem
    {
        private FileSystemInfo _Fsi;
        private Boolean _IsSelect;

        public FileSystemInfo FSI
        {
            get { return _Fsi; }
        }

        public Boolean IsSelect
        {
            get { return _IsSelect; }
        }

        public FileListAdapterItem(FileSystemInfo fsi, Boolean select)
        {
            _Fsi = fsi;
            _IsSelect = select;
        }
    }

    //**
    // Android Java.Lang.Object used for holding references to our UI elements
    //**
    public class FileListRowViewHolder : Java.Lang.Object
    {
        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag; MoreButton is the only
        /// property that can be set from outside.
        /// </summary>
        public FileListRowViewHolder(TextView headerView, TextView detailView, TextView sizeView, ImageView imageView)
        {
            HeaderTextView = headerView;
            ImageView = imageView;
            DetailTextView = detailView;
            SizeTextView = sizeView;
        }

        public ImageView MoreButton { get; set; }
        public ImageView ImageView { get; private set; }
        public TextView HeaderTextView { get; private set; }
        public TextView DetailTextView { get; private set; }
        public TextView SizeTextView { get; private set; }

        /// <summary>
        /// Writes all four views in one call; fileImageResourceId must be a drawable resource id.
        /// </summary>
        public void Update(string fileName, string filedetail, string fileSize, int fileImageResourceId)
        {
            HeaderTextView.Text = fileName;
            DetailTextView.Text = filedetail;
            SizeTextView.Text = fileSize;
            ImageView.SetImageResource(fileImageResourceId);
        }
    }

    //** An Android extension method to provide an easier way to get a LayoutInflater 
    // from an instance of a context
    //**
    public static class Helpers
    {
        /// <summary>
        /// Wildcard extension patterns followed by a plain "All" entry.
        /// </summary>
        public static readonly string[] FileFilters_extension =
            {
                "*.shpf",
                "*.pdf",
                "*.xlsx",
                "All"
            };

        /// <summary>
        /// GetSystemService returns a Java object, so JavaCast converts it to a LayoutInflater
        /// wrapper.
        /// </summary>
        public static LayoutInflater GetLayoutInflater(this Context context)
        {
            return context.GetSystemService (Context.LayoutInflaterService).JavaCast<LayoutInflater> ();
        }

        //**  FileSystemInfo Extensions 
        public static bool IsDirectory(this FileSystemInfo fsi)
        {
            // A null or missing entry counts as neither directory, file nor visible in these
            // helpers. Exists and Attributes may reflect state the FileSystemInfo cached when it
            // was first read.
            if (fsi == null || !fsi.Exists) {
                return false;
            }
            // Bit test on the attribute flags, so a directory that also carries other flags, such
            // as Hidden, still counts.
            return (fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory;
        }

        public static bool IsFile(this FileSystemInfo fsi)
        {
            if (fsi == null || !fsi.Exists) {
                return false;
            }
            return !fsi.IsDirectory ();
        }

        public static bool IsVisible(this FileSystemInfo fsi)
        {
            if (fsi == null || !fsi.Exists) {
                return false;
            }
            // Visibility depends only on the Hidden flag.
            var hidden = (fsi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
            return !hidden;
        }
    }
}
