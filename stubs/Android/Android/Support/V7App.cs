// Stand-in for the Android host's support library Android.Support.V7.App: AppCompatActivity (and the older
// ActionBarActivity), the support ActionBar (keeps what it is given), AlertDialog with its Builder (buttons run
// their handlers when pressed) and ActionBarDrawerToggle.
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    public partial class AppCompatActivity : global::Android.Support.V4.App.FragmentActivity
    {
        private ActionBar mSupportActionBar;

        public ActionBar SupportActionBar
        {
            get { return mSupportActionBar; }
        }

        // The toolbar becomes the activity's action bar.
        public void SetSupportActionBar(global::Android.Support.V7.Widget.Toolbar toolbar)
        {
            mSupportActionBar = toolbar == null ? null : new ActionBar(this, toolbar);
        }
    }

    public partial class ActionBarActivity : AppCompatActivity
    {
    }

    public partial class ActionBar : Java.Lang.Object
    {
        private readonly Context mContext;

        internal ActionBar(Context context, global::Android.Support.V7.Widget.Toolbar toolbar)
        {
            mContext = context;
            Toolbar = toolbar;
        }

        internal global::Android.Support.V7.Widget.Toolbar Toolbar { get; }

        public string Title { get; set; }

        private bool mHomeButtonEnabled;
        private bool mDisplayHomeAsUpEnabled;
        private bool mDisplayShowTitleEnabled;

        public void SetTitle(int resId)
        {
            Title = mContext.GetString(resId);
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
            mHomeButtonEnabled = enabled;
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
            mDisplayHomeAsUpEnabled = showHomeAsUp;
        }

        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
            mDisplayShowTitleEnabled = showTitle;
        }
    }

    public partial class AlertDialog : Dialog
    {
        internal readonly AlertController mAlert;

        protected AlertDialog(Context context) : base(context)
        {
            mAlert = new AlertController(this);
        }

        // The button's view (null when the dialog has no such button).
        public Button GetButton(int whichButton)
        {
            return mAlert.GetButton(whichButton);
        }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context mContext;
            private readonly AlertController.Parameters mParams = new AlertController.Parameters();

            public Builder(Context context)
            {
                mContext = context;
            }

            public Builder SetTitle(string title)
            {
                mParams.Title = title;
                return this;
            }

            public Builder SetTitle(int titleId)
            {
                mParams.Title = mContext.GetString(titleId);
                return this;
            }

            public Builder SetMessage(string message)
            {
                mParams.Message = message;
                return this;
            }

            /// <summary>
            /// The icon id is ignored; the support library shows the icon beside the title.
            /// </summary>
            public Builder SetIcon(int iconId)
            {
                return this;
            }

            public Builder SetView(View view)
            {
                mParams.View = view;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                mParams.Cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                mParams.Buttons[(int)DialogButtonType.Positive] = Tuple.Create(text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                mParams.Buttons[(int)DialogButtonType.Negative] = Tuple.Create(text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                AlertDialog dialog = new AlertDialog(mContext);
                dialog.mAlert.Apply(mParams);
                return dialog;
            }
        }
    }

    // Ties the drawer to the action bar's home button.
    public partial class ActionBarDrawerToggle : Java.Lang.Object
    {
        /// <summary>
        /// Nothing is kept here, and SyncState and the drawer callbacks do nothing, so no drawer
        /// indicator is drawn as in the support library.
        /// </summary>
        public ActionBarDrawerToggle(global::Android.App.Activity activity, global::Android.Support.V4.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        public virtual void OnDrawerOpened(View drawerView)
        {
        }

        public virtual void OnDrawerClosed(View drawerView)
        {
        }

        public virtual void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        public void SyncState()
        {
        }

        public void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
        }

        // True for the home button, which the toggle handles.
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            // The drawer is not opened or closed here, and the answer is true even when the
            // indicator is disabled; the support library toggles the drawer and answers true only
            // while the indicator is enabled.
            return item != null && item.ItemId == global::Android.Resource.Id.Home;
        }
    }
}
