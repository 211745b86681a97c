// Stand-in for the Android host's support library widgets: Android.Support.V4.Widget (DrawerLayout,
// SwipeRefreshLayout), Android.Support.V7.Widget (Toolbar) and Android.Support.Design.Widget (Snackbar).
// They keep what they are given; a user's pull on a SwipeRefreshLayout is PerformRefresh().
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
    public partial class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;
        public const int LockModeLockedOpen = 2;

        private int mLockMode;
        private bool mOpen;
        private IDrawerListener mListener;

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        // Locked open opens the drawer, locked closed closes it.
        public void SetDrawerLockMode(int lockMode)
        {
            mLockMode = lockMode;
            if (lockMode == LockModeLockedOpen)
            {
                mOpen = true;
            }
            else if (lockMode == LockModeLockedClosed)
            {
                mOpen = false;
            }
        }

        public void SetDrawerListener(IDrawerListener listener)
        {
            mListener = listener;
        }

        public bool IsDrawerOpen(int drawerGravity)
        {
            return mOpen;
        }

        public bool IsDrawerVisible(int drawerGravity)
        {
            return mOpen;
        }

        public void CloseDrawer(Android.Views.View drawerView)
        {
            mOpen = false;
        }

        public partial interface IDrawerListener
        {
        }
    }

    public partial class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }

        // A user's pull: when the layout is enabled and not refreshing yet, it shows the refresh and raises Refresh.
        public bool PerformRefresh()
        {
            if (!Enabled || Refreshing)
            {
                return false;
            }
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}

namespace Android.Support.V7.App
{
    // The host's drawer toggle listens to a DrawerLayout.
    public partial class ActionBarDrawerToggle : Android.Support.V4.Widget.DrawerLayout.IDrawerListener
    {
    }
}

namespace Android.Support.V7.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Drawable NavigationIcon { get; set; }
    }
}

namespace Android.Support.Design.Widget
{
    // A short message at the bottom of a view, with an optional action; showing it is a renderer's job.
    public partial class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;

        private readonly Android.Views.View mView;
        private readonly string mText;
        private readonly int mDuration;
        private string mActionText;
        private Action<Android.Views.View> mAction;

        private Snackbar(Android.Views.View view, string text, int duration)
        {
            mView = view;
            mText = text;
            mDuration = duration;
        }

        public static Snackbar Make(Android.Views.View view, string text, int duration)
        {
            return new Snackbar(view, text, duration);
        }

        public static Snackbar Make(Android.Views.View view, int resId, int duration)
        {
            return new Snackbar(view, view.Context.GetString(resId), duration);
        }

        public Snackbar SetAction(string text, Action<Android.Views.View> listener)
        {
            mActionText = text;
            mAction = listener;
            return this;
        }

        public Snackbar SetAction(string text, Android.Views.View.IOnClickListener listener)
        {
            return SetAction(text, v => listener.OnClick(v));
        }

        public void Show()
        {
            Console.WriteLine("Snackbar: " + mText);
        }

        public void Dismiss()
        {
        }
    }
}
