// Stand-in for the Android host's Android.Content.Context, ContextWrapper and the context services the app
// asks for. Every context shares the one app's resources, package and storage folders of the stand-in host.
using System.Collections.Generic;
using Android.Host;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Res.Resources Resources
        {
            get { return Res.Resources.Shared; }
        }

        public virtual Context ApplicationContext
        {
            get { return global::Android.App.Application.Context; }
        }

        public virtual string PackageName
        {
            get { return AppManifest.Package; }
        }

        public virtual PM.PackageManager PackageManager
        {
            get { return PM.PackageManager.Shared; }
        }

        public virtual ContentResolver ContentResolver
        {
            get { return ContentResolver.Shared; }
        }

        public virtual Java.IO.File FilesDir
        {
            get { return new Java.IO.File(Storage.Folder("data", "files")); }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService:
                    return new global::Android.Views.LayoutInflater(this);
                case ActivityService:
                    return new global::Android.App.ActivityManager();
                case NotificationService:
                    return new global::Android.App.NotificationManager();
                case InputMethodService:
                    return new global::Android.Views.InputMethods.InputMethodManager();
                default:
                    return null;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode is ignored and the values live only in memory for the process, unlike
            // Android, which keeps each preferences file on disk across runs.
            return SharedPreferences.Get(name);
        }

        // From a context that is no activity, the activity starts on top of the current one.
        public virtual void StartActivity(Intent intent)
        {
            // No NewTask flag is needed, unlike Android, which throws when a context that is not
            // an activity starts an activity without FLAG_ACTIVITY_NEW_TASK.
            ActivityStack.Start(null, intent, -1, null);
        }
    }

    public partial class ContextWrapper : Context
    {
        public virtual Context BaseContext
        {
            get { return HostContext.Instance; }
        }
    }

    // The base context behind the app's activities and application.
    internal sealed class HostContext : Context
    {
        internal static readonly HostContext Instance = new HostContext();
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public partial interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
    }

    public partial interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();
    }

    // Preferences by file name, kept for the life of the process.
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> sAll = new Dictionary<string, SharedPreferences>();
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>();

        internal static SharedPreferences Get(string name)
        {
            lock (sAll)
            {
                if (!sAll.TryGetValue(name, out SharedPreferences prefs))
                {
                    prefs = new SharedPreferences();
                    sAll[name] = prefs;
                }
                return prefs;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences mPrefs;
            private readonly Dictionary<string, string> mChanges = new Dictionary<string, string>();

            internal Editor(SharedPreferences prefs)
            {
                mPrefs = prefs;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                mChanges[key] = value;
                return this;
            }

            public bool Commit()
            {
                lock (mPrefs.mValues)
                {
                    foreach (KeyValuePair<string, string> change in mChanges)
                    {
                        mPrefs.mValues[change.Key] = change.Value;
                    }
                }
                return true;
            }
        }
    }
}
