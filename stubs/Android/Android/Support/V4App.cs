// Stand-in for the Android host's support library Android.Support.V4.App: Fragment, FragmentActivity,
// FragmentManager, FragmentTransaction, FragmentPagerAdapter and ActivityCompat. The stand-in host runs the
// fragments' lifecycle (see Android.Host.FragmentCore).
using System;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = global::Android.Views.View;

    public partial class Fragment : Java.Lang.Object, IHostedFragment
    {
        private readonly FragmentState mState = new FragmentState();

        public Fragment()
        {
        }

        FragmentState IHostedFragment.State
        {
            get { return mState; }
        }

        public FragmentActivity Activity
        {
            get { return mState.Activity as FragmentActivity; }
        }

        public Context Context
        {
            get { return mState.Activity; }
        }

        public View View
        {
            get { return mState.View; }
        }

        public Bundle Arguments { get; set; }

        public string Tag
        {
            get { return mState.Tag; }
        }

        public FragmentManager FragmentManager
        {
            get { return mState.Manager == null ? null : Activity?.SupportFragmentManager; }
        }

        public bool IsHidden
        {
            get { return mState.Hidden; }
        }

        /// <summary>
        /// Gives the shared resources even before the fragment is attached, where the support
        /// library throws an IllegalStateException for a fragment with no activity.
        /// </summary>
        public global::Android.Content.Res.Resources Resources
        {
            get { return global::Android.Content.Res.Resources.Shared; }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            ActivityStack.Start(mState.Activity, intent, -1, null);
        }

        // The result comes back to this fragment's OnActivityResult.
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            ActivityStack.Start(mState.Activity, intent, requestCode, OnActivityResult);
        }

        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, (int)resultCode, data);
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnAttach(global::Android.App.Activity activity)
        {
        }

        public virtual void OnAttach(Context context)
        {
            if (context is global::Android.App.Activity activity)
            {
                OnAttach(activity);
            }
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        void IHostedFragment.HostAttach(global::Android.App.Activity activity)
        {
            OnAttach((Context)activity);
            (activity as FragmentActivity)?.OnAttachFragment(this);
        }

        View IHostedFragment.HostCreateView(LayoutInflater inflater, ViewGroup container)
        {
            return FragmentCore.CreateView(this, inflater, container);
        }

        void IHostedFragment.HostStart()
        {
            OnStart();
        }

        void IHostedFragment.HostStop()
        {
            OnStop();
        }

        void IHostedFragment.HostDestroyView()
        {
            OnDestroyView();
        }
    }

    public partial class FragmentActivity : global::Android.App.Activity
    {
        private readonly FragmentManager mSupportFragmentManager;

        public FragmentActivity()
        {
            mSupportFragmentManager = new FragmentManager(new FragmentHost(this, FindViewById));
        }

        public FragmentManager SupportFragmentManager
        {
            get { return mSupportFragmentManager; }
        }

        public virtual void OnAttachFragment(Fragment fragment)
        {
        }

        // Back: pops the support fragment back stack first.
        public override void OnBackPressed()
        {
            if (!mSupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }

        internal override void DispatchFragments(int level)
        {
            base.DispatchFragments(level);
            mSupportFragmentManager.Core.MoveTo(level);
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(FragmentHost host)
        {
            Core = new FragmentCore(host);
        }

        internal FragmentCore Core { get; }

        public int BackStackEntryCount
        {
            get { return Core.BackStackCount; }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(Core);
        }

        public Fragment FindFragmentById(int id)
        {
            return (Fragment)Core.FindById(id);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return (Fragment)Core.FindByTag(tag);
        }

        public IBackStackEntry GetBackStackEntryAt(int index)
        {
            return new BackStackEntry(Core.BackStackAt(index));
        }

        public bool ExecutePendingTransactions()
        {
            return Core.ExecutePending();
        }

        public void PopBackStack()
        {
            Core.Pop();
        }

        public void PopBackStack(int id, int flags)
        {
            Core.Pop(id, flags);
        }

        internal bool PopBackStackImmediate()
        {
            return Core.PopImmediate();
        }

        public partial interface IBackStackEntry
        {
            int Id { get; }

            string Name { get; }
        }

        private sealed class BackStackEntry : Java.Lang.Object, IBackStackEntry
        {
            private readonly FragmentCore.Record mRecord;

            internal BackStackEntry(FragmentCore.Record record)
            {
                mRecord = record;
            }

            public int Id
            {
                get { return mRecord.Id; }
            }

            public string Name
            {
                get { return mRecord.Name; }
            }
        }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentCore mCore;
        private readonly FragmentCore.Record mRecord = new FragmentCore.Record();

        internal FragmentTransaction(FragmentCore core)
        {
            mCore = core;
        }

        internal FragmentTransaction Op(FragmentCore.OpKind kind, int containerId, Fragment fragment, string tag, ViewGroup container = null)
        {
            mRecord.Ops.Add(new FragmentCore.Op { Kind = kind, ContainerId = containerId, Fragment = fragment, Tag = tag, Container = container });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Op(FragmentCore.OpKind.Add, containerViewId, fragment, null);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            return Op(FragmentCore.OpKind.Add, containerViewId, fragment, tag);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            return Op(FragmentCore.OpKind.Replace, containerViewId, fragment, tag);
        }

        public FragmentTransaction Show(Fragment fragment)
        {
            return Op(FragmentCore.OpKind.Show, 0, fragment, null);
        }

        public FragmentTransaction Hide(Fragment fragment)
        {
            return Op(FragmentCore.OpKind.Hide, 0, fragment, null);
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            mRecord.AddToBackStack = true;
            mRecord.Name = name;
            return this;
        }

        // Animations are a renderer's job.
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit)
        {
            return this;
        }

        public int Commit()
        {
            return mCore.Commit(mRecord);
        }

        /// <summary>
        /// Unlike the support library's CommitNow, this does not refuse a transaction added to the
        /// back stack, and it runs every pending transaction, not just this one.
        /// </summary>
        internal void CommitNow()
        {
            mCore.Commit(mRecord);
            mCore.ExecutePending();
        }
    }

    // Pages of a pager as fragments: a page's fragment is added to the pager when the pager asks for it.
    public abstract partial class FragmentPagerAdapter : global::Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager mManager;
        private FragmentTransaction mTransaction;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            mManager = fm;
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The tag uses the position itself, where the support library uses
            // GetItemId(position), which returns the position unless overridden.
            string name = "android:switcher:" + container.Id + ":" + position;
            Fragment fragment = mManager.FindFragmentByTag(name);
            // A fragment found by tag is returned without being attached again, and new pages are
            // not given a hidden menu or a false user-visible hint as in the support library.
            if (fragment == null)
            {
                fragment = GetItem(position);
                if (mTransaction == null)
                {
                    mTransaction = mManager.BeginTransaction();
                }
                mTransaction.Op(FragmentCore.OpKind.Add, container.Id, fragment, name, container);
            }
            return fragment;
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (mTransaction != null)
            {
                FragmentTransaction transaction = mTransaction;
                mTransaction = null;
                transaction.CommitNow();
            }
        }
    }

    public static partial class ActivityCompat
    {
        public static void RequestPermissions(global::Android.App.Activity activity, string[] permissions, int requestCode)
        {
            activity.RequestPermissions(permissions, requestCode);
        }
    }
}
