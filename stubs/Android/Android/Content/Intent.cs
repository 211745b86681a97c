// Stand-in for the Android host's Android.Content.Intent, the dialog interface types, ContentResolver and
// ContentUris. An intent naming an activity class starts it on the stand-in host; others are only logged.
using System;
using System.Collections.Generic;
using System.IO;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public partial class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        private const string ActionChooser = "android.intent.action.CHOOSER";
        private const string ExtraIntent = "android.intent.extra.INTENT";
        private const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly Bundle mExtras = new Bundle();
        private readonly List<string> mCategories = new List<string>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, global::Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        internal string Action { get; set; }

        public global::Android.Net.Uri Data { get; set; }

        internal string Type { get; set; }

        internal ActivityFlags Flags { get; set; }

        // The activity class the intent names, or null for an intent to another app.
        internal Type Component { get; set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            Intent chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            mCategories.Add(category);
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(global::Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            mExtras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            mExtras.Put(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return mExtras.GetString(name);
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            if (Action != null)
            {
                parts.Add("act=" + Action);
            }
            if (mCategories.Count > 0)
            {
                parts.Add("cat=[" + string.Join(",", mCategories) + "]");
            }
            if (Data != null)
            {
                parts.Add("dat=" + Data);
            }
            if (Type != null)
            {
                parts.Add("typ=" + Type);
            }
            if (Component != null)
            {
                parts.Add("cmp=" + Component.FullName);
            }
            if (mExtras.Size() > 0)
            {
                parts.Add("extras=" + mExtras);
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    // Thrown by the host when no app takes an intent; the stand-in logs such intents instead.
    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public partial interface IDialogInterface
    {
    }

    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    // Reads the content of file: URIs and of content: URIs whose path is a file of the stand-in's storage.
    public partial class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Shared = new ContentResolver();

        public Stream OpenInputStream(global::Android.Net.Uri uri)
        {
            // The path of any URI is opened as a local file and no content provider is asked,
            // unlike Android, which hands content: URIs to the provider of their authority.
            return File.OpenRead(uri.Path);
        }

        // A content provider's type of the data; file: URIs have none.
        public string GetType(global::Android.Net.Uri uri)
        {
            // Every content: URI gets the same generic type, unlike Android, where the provider
            // answers for each URI and may give null.
            return uri.Scheme == "content" ? "application/octet-stream" : null;
        }
    }

    public static partial class ContentUris
    {
        public static global::Android.Net.Uri WithAppendedId(global::Android.Net.Uri contentUri, long id)
        {
            return global::Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
        }
    }
}
