// Stand-in for the Android host's framework fragments: Android.App.Fragment, DialogFragment, FragmentManager
// and FragmentTransaction. The stand-in host runs their lifecycle (see Android.Host.FragmentCore).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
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

        public Activity Activity
        {
            get { return mState.Activity; }
        }

        public Context Context
        {
            get { return mState.Activity; }
        }

        public string Tag
        {
            get { return mState.Tag; }
        }

        public FragmentManager FragmentManager
        {
            get { return mState.Manager == null ? null : mState.Activity?.FragmentManager; }
        }

        public bool IsAdded
        {
            get { return mState.Added; }
        }

        public global::Android.Content.Res.Resources Resources
        {
            // Resources come from the shared app resources even when the fragment is not attached,
            // unlike Android, which throws IllegalStateException for a fragment with no host.
            get { return global::Android.Content.Res.Resources.Shared; }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public virtual void OnAttach(Activity activity)
        {
        }

        public virtual void OnAttach(Context context)
        {
            if (context is Activity activity)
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

        void IHostedFragment.HostAttach(Activity activity)
        {
            OnAttach((Context)activity);
            activity.OnAttachFragment(this);
        }

        View IHostedFragment.HostCreateView(LayoutInflater inflater, ViewGroup container)
        {
            return HostCreateView(inflater, container);
        }

        internal virtual View HostCreateView(LayoutInflater inflater, ViewGroup container)
        {
            return FragmentCore.CreateView(this, inflater, container);
        }

        void IHostedFragment.HostStart()
        {
            HostStart();
        }

        internal virtual void HostStart()
        {
            OnStart();
        }

        void IHostedFragment.HostStop()
        {
            HostStop();
        }

        internal virtual void HostStop()
        {
            OnStop();
        }

        void IHostedFragment.HostDestroyView()
        {
            HostDestroyView();
        }

        internal virtual void HostDestroyView()
        {
            OnDestroyView();
        }
    }

    // A fragment shown in its own dialog: the dialog shows while the fragment is started and a dismissed
    // dialog removes the fragment.
    public partial class DialogFragment : Fragment
    {
        private bool mCancelable = true;
        private bool mDismissed;

        public Dialog Dialog { get; private set; }

        public bool Cancelable
        {
            get { return mCancelable; }
            set
            {
                mCancelable = value;
                Dialog?.SetCancelable(value);
            }
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            mDismissed = false;
            return transaction.Add(this, tag).Commit();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new Dialog(Activity);
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            DismissInternal();
        }

        public virtual void Dismiss()
        {
            if (Dialog != null && Dialog.IsShowing)
            {
                Dialog.Dismiss();
            }
            else
            {
                DismissInternal();
            }
        }

        private void DismissInternal()
        {
            if (mDismissed)
            {
                return;
            }
            mDismissed = true;
            if (IsAdded)
            {
                // Dismissing removes the fragment with a new transaction and never pops the back
                // stack, because Show does not keep the commit's result; Android instead pops the
                // back stack entry when the showing transaction was added to the back stack.
                FragmentManager.BeginTransaction().Remove(this).Commit();
            }
        }

        internal override View HostCreateView(LayoutInflater inflater, ViewGroup container)
        {
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(mCancelable);
            Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
            View view = base.HostCreateView(inflater, null);
            if (view != null)
            {
                Dialog.SetContentView(view);
            }
            return view;
        }

        internal override void HostStart()
        {
            base.HostStart();
            Dialog?.Show();
        }

        internal override void HostStop()
        {
            base.HostStop();
            Dialog?.Hide();
        }

        internal override void HostDestroyView()
        {
            base.HostDestroyView();
            if (Dialog != null)
            {
                mDismissed = true;
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(FragmentHost host)
        {
            Core = new FragmentCore(host);
        }

        internal FragmentCore Core { get; }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(Core);
        }

        internal bool PopBackStackImmediate()
        {
            return Core.PopImmediate();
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

        private FragmentTransaction Op(FragmentCore.OpKind kind, int containerId, Fragment fragment, string tag)
        {
            mRecord.Ops.Add(new FragmentCore.Op { Kind = kind, ContainerId = containerId, Fragment = fragment, Tag = tag });
            return this;
        }

        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            return Op(FragmentCore.OpKind.Add, 0, fragment, tag);
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            return Op(FragmentCore.OpKind.Add, containerViewId, fragment, tag);
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            return Op(FragmentCore.OpKind.Remove, 0, fragment, null);
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            mRecord.AddToBackStack = true;
            mRecord.Name = name;
            return this;
        }

        public int Commit()
        {
            return mCore.Commit(mRecord);
        }
    }
}
