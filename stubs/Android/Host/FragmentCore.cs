// Stand-in host machinery: the fragment manager behind both the framework's and the support library's
// FragmentManager. Transactions (add, replace, remove, show, hide) run the fragment lifecycle up to the owning
// activity's state, put fragment views into their containers, and the back stack undoes them again.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;

namespace Android.Host
{
    // What the host calls on a fragment, of either library.
    internal interface IHostedFragment
    {
        FragmentState State { get; }

        void HostAttach(Activity activity);

        void OnCreate(Bundle savedInstanceState);

        View HostCreateView(LayoutInflater inflater, ViewGroup container);

        View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);

        void OnViewCreated(View view, Bundle savedInstanceState);

        void OnActivityCreated(Bundle savedInstanceState);

        void HostStart();

        void OnResume();

        void OnPause();

        void HostStop();

        void HostDestroyView();

        void OnDestroy();

        void OnDetach();

        void OnHiddenChanged(bool hidden);
    }

    internal sealed class FragmentState
    {
        internal int Level;
        internal bool Added;
        internal bool Hidden;
        internal string Tag;
        internal int ContainerId;
        internal ViewGroup Container;
        internal View View;
        internal Activity Activity;
        internal FragmentCore Manager;
    }

    // The activity a fragment manager belongs to and where it finds container views.
    internal sealed class FragmentHost
    {
        internal FragmentHost(Activity activity, Func<int, View> findView)
        {
            Activity = activity;
            FindView = findView;
        }

        internal Activity Activity { get; }

        internal Func<int, View> FindView { get; }
    }

    internal sealed class FragmentCore
    {
        internal const int None = 0;
        internal const int Created = 1;
        internal const int ActivityCreated = 2;
        internal const int Started = 3;
        internal const int Resumed = 4;

        internal enum OpKind
        {
            Add,
            Replace,
            Remove,
            Show,
            Hide
        }

        internal sealed class Op
        {
            internal OpKind Kind;
            internal IHostedFragment Fragment;
            internal int ContainerId;
            internal ViewGroup Container;
            internal string Tag;
            internal List<IHostedFragment> Removed = new List<IHostedFragment>();
        }

        internal sealed class Record
        {
            internal readonly List<Op> Ops = new List<Op>();
            internal bool AddToBackStack;
            internal string Name;
            internal int Id = -1;
        }

        private readonly FragmentHost mHost;
        private readonly List<IHostedFragment> mAdded = new List<IHostedFragment>();
        private readonly List<Record> mBackStack = new List<Record>();
        private readonly List<Record> mPending = new List<Record>();
        private int mLevel;
        private int mNextId;
        private bool mDestroyed;

        internal FragmentCore(FragmentHost host)
        {
            mHost = host;
        }

        internal int BackStackCount
        {
            get { return mBackStack.Count; }
        }

        internal Record BackStackAt(int index)
        {
            return mBackStack[index];
        }

        // Queues the transaction; it runs with the main thread's next work, as the host's commit does.
        internal int Commit(Record record)
        {
            // Nothing here checks for saved state or a repeated commit. Android throws
            // IllegalStateException for a commit after onSaveInstanceState (unless
            // commitAllowingStateLoss is used) and for a transaction committed twice. Here a
            // record committed twice is queued and run twice.
            if (mDestroyed)
            {
                throw new Java.Lang.IllegalStateException("Activity has been destroyed");
            }
            lock (mPending)
            {
                if (record.AddToBackStack)
                {
                    record.Id = mNextId++;
                }
                mPending.Add(record);
            }
            MainLoop.Post(() => ExecutePending(), 0, this, "pending");
            return record.Id;
        }

        // Runs the queued transactions now (on the main thread).
        internal bool ExecutePending()
        {
            bool any = false;
            while (true)
            {
                Record record;
                lock (mPending)
                {
                    if (mPending.Count == 0)
                    {
                        return any;
                    }
                    record = mPending[0];
                    mPending.RemoveAt(0);
                }
                Run(record);
                any = true;
            }
        }

        private void Run(Record record)
        {
            foreach (Op op in record.Ops)
            {
                switch (op.Kind)
                {
                    case OpKind.Add:
                        Add(op.Fragment, op.ContainerId, op.Container, op.Tag);
                        break;
                    case OpKind.Replace:
                        op.Removed = mAdded.Where(f => f.State.ContainerId == op.ContainerId && f != op.Fragment).ToList();
                        foreach (IHostedFragment removed in op.Removed)
                        {
                            Remove(removed, record.AddToBackStack);
                        }
                        Add(op.Fragment, op.ContainerId, op.Container, op.Tag);
                        break;
                    case OpKind.Remove:
                        Remove(op.Fragment, record.AddToBackStack);
                        break;
                    case OpKind.Show:
                        SetHidden(op.Fragment, false);
                        break;
                    case OpKind.Hide:
                        SetHidden(op.Fragment, true);
                        break;
                }
            }
            if (record.AddToBackStack)
            {
                mBackStack.Add(record);
            }
        }

        // Undoes a back stack transaction, its operations last to first.
        private void Undo(Record record)
        {
            for (int i = record.Ops.Count - 1; i >= 0; i--)
            {
                Op op = record.Ops[i];
                switch (op.Kind)
                {
                    case OpKind.Add:
                        Remove(op.Fragment, false);
                        break;
                    case OpKind.Replace:
                        Remove(op.Fragment, false);
                        foreach (IHostedFragment removed in op.Removed)
                        {
                            Add(removed, removed.State.ContainerId, removed.State.Container, removed.State.Tag);
                        }
                        break;
                    case OpKind.Remove:
                        Add(op.Fragment, op.Fragment.State.ContainerId, op.Fragment.State.Container, op.Fragment.State.Tag);
                        break;
                    case OpKind.Show:
                        SetHidden(op.Fragment, true);
                        break;
                    case OpKind.Hide:
                        SetHidden(op.Fragment, false);
                        break;
                }
            }
        }

        private void Add(IHostedFragment fragment, int containerId, ViewGroup container, string tag)
        {
            FragmentState state = fragment.State;
            if (state.Added)
            {
                throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
            }
            state.Added = true;
            state.Manager = this;
            state.ContainerId = containerId;
            state.Container = container;
            if (tag != null)
            {
                state.Tag = tag;
            }
            mAdded.Add(fragment);
            MoveFragment(fragment, mLevel);
        }

        // A fragment removed by a back stack transaction keeps its instance state (it goes back to created).
        private void Remove(IHostedFragment fragment, bool keep)
        {
            if (!mAdded.Remove(fragment))
            {
                return;
            }
            fragment.State.Added = false;
            MoveFragment(fragment, keep ? Math.Min(Created, mLevel) : None);
        }

        private void SetHidden(IHostedFragment fragment, bool hidden)
        {
            FragmentState state = fragment.State;
            if (state.Hidden == hidden)
            {
                return;
            }
            state.Hidden = hidden;
            if (state.View != null)
            {
                state.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }
            fragment.OnHiddenChanged(hidden);
        }

        // Brings every added fragment to the activity's state.
        internal void MoveTo(int level)
        {
            // Moving levels never saves fragment state in this stub, while Android calls each
            // fragment's onSaveInstanceState when the activity saves its state.
            ExecutePending();
            mLevel = level;
            foreach (IHostedFragment fragment in mAdded.ToArray())
            {
                MoveFragment(fragment, level);
            }
            if (level == None)
            {
                mDestroyed = true;
                foreach (IHostedFragment kept in mBackStack.SelectMany(r => r.Ops).SelectMany(o => o.Removed.Concat(new[] { o.Fragment })).Distinct().ToArray())
                {
                    MoveFragment(kept, None);
                }
                lock (mPending)
                {
                    mPending.Clear();
                }
                MainLoop.Remove(this, null);
            }
        }

        // A fragment's own view: made by its OnCreateView and kept before its OnViewCreated runs.
        internal static View CreateView(IHostedFragment fragment, LayoutInflater inflater, ViewGroup container)
        {
            View view = fragment.OnCreateView(inflater, container, null);
            if (view != null)
            {
                fragment.State.View = view;
                fragment.OnViewCreated(view, null);
            }
            return view;
        }

        private void MoveFragment(IHostedFragment fragment, int target)
        {
            FragmentState state = fragment.State;
            while (state.Level < target)
            {
                switch (state.Level)
                {
                    case None:
                        state.Activity = mHost.Activity;
                        state.Manager = this;
                        fragment.HostAttach(mHost.Activity);
                        // In this stub, every lifecycle call that takes a saved-state Bundle gets
                        // null, including the OnCreateView path in CreateView. Android passes the
                        // saved Bundle to a fragment that is being recreated.
                        fragment.OnCreate(null);
                        break;
                    case Created:
                        ViewGroup container = state.Container;
                        if (container == null && state.ContainerId != 0)
                        {
                            container = mHost.FindView(state.ContainerId) as ViewGroup;
                            if (container == null)
                            {
                                throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + state.ContainerId.ToString("x") + " for fragment " + fragment);
                            }
                        }
                        View view = fragment.HostCreateView(new LayoutInflater(mHost.Activity), container);
                        state.View = view;
                        if (view != null)
                        {
                            if (container != null && view.Parent == null)
                            {
                                container.AddView(view);
                            }
                            if (state.Hidden)
                            {
                                view.Visibility = ViewStates.Gone;
                            }
                        }
                        fragment.OnActivityCreated(null);
                        break;
                    case ActivityCreated:
                        fragment.HostStart();
                        break;
                    case Started:
                        fragment.OnResume();
                        break;
                }
                state.Level++;
            }
            while (state.Level > target)
            {
                switch (state.Level)
                {
                    case Resumed:
                        fragment.OnPause();
                        break;
                    case Started:
                        fragment.HostStop();
                        break;
                    case ActivityCreated:
                        fragment.HostDestroyView();
                        if (state.View != null && state.View.Parent is ViewGroup parent)
                        {
                            parent.RemoveView(state.View);
                        }
                        state.View = null;
                        break;
                    case Created:
                        fragment.OnDestroy();
                        fragment.OnDetach();
                        state.Activity = null;
                        break;
                }
                state.Level--;
            }
        }

        // The last added fragment in the container with the id (or whose own id it is).
        internal IHostedFragment FindById(int id)
        {
            for (int i = mAdded.Count - 1; i >= 0; i--)
            {
                if (mAdded[i].State.ContainerId == id)
                {
                    return mAdded[i];
                }
            }
            return null;
        }

        internal IHostedFragment FindByTag(string tag)
        {
            if (tag == null)
            {
                return null;
            }
            for (int i = mAdded.Count - 1; i >= 0; i--)
            {
                if (mAdded[i].State.Tag == tag)
                {
                    return mAdded[i];
                }
            }
            foreach (Record record in mBackStack)
            {
                foreach (Op op in record.Ops)
                {
                    IHostedFragment kept = op.Removed.Concat(new[] { op.Fragment }).FirstOrDefault(f => f.State.Tag == tag && f.State.Level > None);
                    if (kept != null)
                    {
                        return kept;
                    }
                }
            }
            return null;
        }

        // Undoes the last back stack transaction now; false when there is none.
        internal bool PopImmediate()
        {
            ExecutePending();
            if (mBackStack.Count == 0)
            {
                return false;
            }
            Record record = mBackStack[mBackStack.Count - 1];
            mBackStack.RemoveAt(mBackStack.Count - 1);
            Undo(record);
            return true;
        }

        internal void Pop()
        {
            MainLoop.Post(() => PopImmediate(), 0, this, "pop");
        }

        // Pops down to the transaction with the id; with flags 1 (inclusive) that one too.
        internal void Pop(int id, int flags)
        {
            MainLoop.Post(() =>
            {
                ExecutePending();
                int index = mBackStack.FindIndex(r => r.Id == id);
                // An id that is not on the back stack, negative ids included, makes this pop do
                // nothing. Android's popBackStack(int, int) throws IllegalArgumentException for a
                // negative id.
                if (index < 0)
                {
                    return;
                }
                int keep = (flags & 1) != 0 ? index : index + 1;
                while (mBackStack.Count > keep)
                {
                    PopImmediate();
                }
            }, 0, this, "pop");
        }
    }
}
