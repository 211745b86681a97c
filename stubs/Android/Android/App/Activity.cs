// Stand-in for the Android host's Android.App.Activity, Application and ActivityAttribute. The stand-in host
// runs an activity's lifecycle (see Android.Host.ActivityStack), its content view from the app's layouts, its
// options menu from the app's menus, and its fragments.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    // The app's application object; its context is every activity's ApplicationContext.
    public partial class Application : ContextWrapper
    {
        private static readonly Application sApplication = new Application();

        public static Context Context
        {
            get { return sApplication; }
        }
    }

    public partial class Activity : ContextWrapper
    {
        internal enum LifeState
        {
            Initialized,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        internal LifeState mState;
        internal bool mFinishing;
        internal int mRequestCode = -1;
        internal Action<int, Result, Intent> mResultTarget;
        internal Result mResultCode = Result.Canceled;
        internal IMenu mOptionsMenu;
        private readonly Window mWindow;
        private readonly FragmentManager mFragmentManager;

        public Activity()
        {
            mWindow = new Window(this);
            mFragmentManager = new FragmentManager(new FragmentHost(this, FindViewById));
        }

        public Intent Intent { get; set; }

        public string Title { get; set; }

        public Window Window
        {
            get { return mWindow; }
        }

        public virtual FragmentManager FragmentManager
        {
            get { return mFragmentManager; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return new LayoutInflater(this); }
        }

        public virtual MenuInflater MenuInflater
        {
            get { return new MenuInflater(this); }
        }

        internal bool NoHistory
        {
            get { return Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute)) is ActivityAttribute a && a.NoHistory; }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState, PersistableBundle outPersistentState)
        {
            OnSaveInstanceState(outState);
        }

        public virtual void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnAttachFragment(Fragment fragment)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        // Back: pops the activity's fragment back stack, or finishes the activity.
        public virtual void OnBackPressed()
        {
            if (!mFragmentManager.PopBackStackImmediate())
            {
                Finish();
            }
        }

        public void SetContentView(int layoutResID)
        {
            mWindow.Content.RemoveAllViews();
            LayoutBuilder.Inflate(this, layoutResID, mWindow.Content, true);
        }

        public void SetContentView(View view)
        {
            mWindow.Content.RemoveAllViews();
            mWindow.Content.AddView(view);
        }

        public View FindViewById(int id)
        {
            return mWindow.Content.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void RunOnUiThread(Action action)
        {
            if (MainLoop.IsMainThread)
            {
                action();
            }
            else
            {
                MainLoop.Post(action, 0, null, null);
            }
        }

        public override void StartActivity(Intent intent)
        {
            ActivityStack.Start(this, intent, -1, null);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityStack.Start(this, intent, requestCode, OnActivityResult);
        }

        public void SetResult(Result resultCode)
        {
            mResultCode = resultCode;
        }

        public virtual void Finish()
        {
            if (!mFinishing)
            {
                mFinishing = true;
                ActivityStack.Finish(this);
            }
        }

        // Every permission is granted at once; the answer comes as the host's does, after the current work.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Permission[] granted = Array.ConvertAll(permissions, p => Permission.Granted);
            MainLoop.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted), 0, null, null);
        }

        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            // Fixed false in this stub. On Android it can be true once the user has denied the
            // permission without choosing not to be asked again.
            return false;
        }

        // A content query: one row whose "_data" column is the URI's path.
        public global::Android.Database.ICursor ManagedQuery(global::Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return new global::Android.Database.PathCursor(uri.Path);
        }

        internal virtual void DispatchFragments(int level)
        {
            mFragmentManager.Core.MoveTo(level);
        }

        internal void PerformCreate()
        {
            // The saved state is always null here. On Android it is the bundle from
            // OnSaveInstanceState when the activity is created again, for example after a
            // configuration change.
            OnCreate(null);
            mState = LifeState.Created;
            DispatchFragments(FragmentCore.ActivityCreated);
        }

        internal void PerformStart()
        {
            bool first = mState == LifeState.Created;
            OnStart();
            mState = LifeState.Started;
            DispatchFragments(FragmentCore.Started);
            if (first)
            {
                OnPostCreate(null);
            }
        }

        internal void PerformResume()
        {
            OnResume();
            mState = LifeState.Resumed;
            DispatchFragments(FragmentCore.Resumed);
            if (mOptionsMenu == null && !mFinishing)
            {
                Menu menu = new Menu();
                if (OnCreateOptionsMenu(menu))
                {
                    mOptionsMenu = menu;
                }
            }
        }

        internal void PerformPause()
        {
            DispatchFragments(FragmentCore.Started);
            OnPause();
            mState = LifeState.Paused;
        }

        internal void PerformStop()
        {
            DispatchFragments(FragmentCore.ActivityCreated);
            OnStop();
            mState = LifeState.Stopped;
        }

        internal void PerformDestroy()
        {
            DispatchFragments(FragmentCore.None);
            OnDestroy();
            mState = LifeState.Destroyed;
            DialogHost.DismissOf(this);
        }
    }
}
