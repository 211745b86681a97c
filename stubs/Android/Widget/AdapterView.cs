// Stand-in for the Android host's Android.Widget adapter views: AdapterView, ListView, ExpandableListView and Spinner.
// A view given an adapter, or whose adapter is notified, asks the adapter for its item views and holds them as its
// children (an old item view of the same type is handed back as convertView), so FindViewById and clicks reach them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract partial class AdapterView : ViewGroup
    {
        // Item views of the last build, by key, with their view type.
        private Dictionary<long, KeyValuePair<int, View>> mItemViews = new Dictionary<long, KeyValuePair<int, View>>();

        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        /// <summary>
        /// Nothing here raises ItemLongClick, while Android raises it on a long press on a row.
        /// </summary>
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal abstract IAdapter ItemAdapter { get; }

        public Java.Lang.Object GetItemAtPosition(int position)
        {
            IAdapter adapter = ItemAdapter;
            // A position at or past Count gives null here, while Android hands it to the adapter's
            // GetItem.
            return adapter == null || position < 0 || position >= adapter.Count ? null : adapter.GetItem(position);
        }

        // A user's tap on a row: raises ItemClick; true when something handled it.
        public bool PerformItemClick(View view, int position, long id)
        {
            // The view and id are ignored, and the event args carry only the position, while
            // Xamarin's also carry the parent, view and id.
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }

        internal void RaiseItemSelected(int position)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }

        // Asks the adapter again for the item views.
        internal virtual void Rebuild()
        {
            RemoveAllViews();
            IAdapter adapter = ItemAdapter;
            int count = adapter == null ? 0 : adapter.Count;
            // Every item's view is made on each rebuild, while Android's ListView asks only for
            // the rows on screen.
            for (int position = 0; position < count; position++)
            {
                int type = adapter.GetItemViewType(position);
                AddItemView(position, type, convertView => adapter.GetView(position, convertView, this));
            }
        }

        // Adds the item view for the key, made with the old item view of the key when it has the same type. A
        // rebuild first removes all children; the old item views stay at hand here.
        internal void AddItemView(long key, int type, Func<View, View> make)
        {
            KeyValuePair<int, View> old;
            View convertView = mItemViews.TryGetValue(key, out old) && old.Key == type ? old.Value : null;
            View view = make(convertView);
            mItemViews[key] = new KeyValuePair<int, View>(type, view);
            if (view != null)
            {
                AddView(view);
            }
        }

        // A new adapter gets no views made for the old one.
        internal void ForgetItemViews()
        {
            mItemViews = new Dictionary<long, KeyValuePair<int, View>>();
        }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public partial class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    /// <summary>
    /// Only None and Multiple exist here; Android also has Single and MultipleModal.
    /// </summary>
    public enum ChoiceMode
    {
        None = 0,
        Multiple = 2
    }

    public partial class ListView : AdapterView
    {
        private IListAdapter mAdapter;
        private readonly HashSet<int> mChecked = new HashSet<int>();

        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override IAdapter ItemAdapter
        {
            get { return mAdapter; }
        }

        public IListAdapter Adapter
        {
            get { return mAdapter; }
            set
            {
                (mAdapter as BaseAdapter)?.Detach(this);
                mAdapter = value;
                (mAdapter as BaseAdapter)?.Attach(this);
                mChecked.Clear();
                ForgetItemViews();
                Rebuild();
            }
        }

        public ChoiceMode ChoiceMode { get; set; }

        public Android.Graphics.Drawables.Drawable Divider { get; set; } = new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Gray);

        public int DividerHeight { get; set; } = 1;

        public void SetItemChecked(int position, bool value)
        {
            // The position is recorded whatever the ChoiceMode is, while Android ignores the call
            // when the choice mode is None.
            if (value)
            {
                mChecked.Add(position);
            }
            else
            {
                mChecked.Remove(position);
            }
        }
    }

    public partial class ExpandableListView : ListView
    {
        private IExpandableListAdapter mExpandableAdapter;
        private readonly HashSet<int> mExpanded = new HashSet<int>();

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            mExpandableAdapter = adapter;
            mExpanded.Clear();
            ForgetItemViews();
            Rebuild();
        }

        public bool IsGroupExpanded(int groupPosition)
        {
            return mExpanded.Contains(groupPosition);
        }

        public bool ExpandGroup(int groupPosition)
        {
            if (!mExpanded.Add(groupPosition))
            {
                return false;
            }
            mExpandableAdapter?.OnGroupExpanded(groupPosition);
            Rebuild();
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!mExpanded.Remove(groupPosition))
            {
                return false;
            }
            mExpandableAdapter?.OnGroupCollapsed(groupPosition);
            Rebuild();
            return true;
        }

        // Group rows, each followed by its child rows when the group is expanded.
        internal override void Rebuild()
        {
            IExpandableListAdapter adapter = mExpandableAdapter;
            if (adapter == null)
            {
                base.Rebuild();
                return;
            }
            RemoveAllViews();
            var typed = adapter as BaseExpandableListAdapter;
            int groups = adapter.GroupCount;
            for (int group = 0; group < groups; group++)
            {
                int g = group;
                bool expanded = mExpanded.Contains(g);
                int type = typed == null ? 0 : typed.GetGroupType(g);
                AddItemView(-1 - g, type, convertView => adapter.GetGroupView(g, expanded, convertView, this));
                if (!expanded)
                {
                    continue;
                }
                int children = adapter.GetChildrenCount(g);
                for (int child = 0; child < children; child++)
                {
                    int c = child;
                    AddItemView(((long)g << 32) | (uint)c, 0, convertView => adapter.GetChildView(g, c, c == children - 1, convertView, this));
                }
            }
        }
    }

    // Shows its selected item. A selection made while building the screen is reported once the host's queued work
    // runs (as a layout pass would); a user's selection (SetSelection) is reported at once. Each change is reported once.
    public partial class Spinner : AdapterView
    {
        private ISpinnerAdapter mAdapter;
        private int mSelected = -1;
        private int mReported = -1;
        private bool mReportQueued;

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        internal override IAdapter ItemAdapter
        {
            get { return mAdapter; }
        }

        public ISpinnerAdapter Adapter
        {
            get { return mAdapter; }
            set
            {
                (mAdapter as BaseAdapter)?.Detach(this);
                mAdapter = value;
                (mAdapter as BaseAdapter)?.Attach(this);
                mSelected = mAdapter != null && mAdapter.Count > 0 ? 0 : -1;
                mReported = -1;
                ForgetItemViews();
                Rebuild();
                QueueReport();
            }
        }

        public string Prompt { get; set; }

        public int SelectedItemPosition
        {
            get { return mSelected; }
        }

        public Java.Lang.Object SelectedItem
        {
            get { return GetItemAtPosition(mSelected); }
        }

        public void SetSelection(int position)
        {
            if (mAdapter == null || position < 0 || position >= mAdapter.Count)
            {
                return;
            }
            mSelected = position;
            Rebuild();
            if (!mReportQueued)
            {
                Report();
            }
        }

        public void SetSelection(int position, bool animate)
        {
            SetSelection(position);
        }

        internal override void Rebuild()
        {
            RemoveAllViews();
            if (mAdapter != null && mSelected >= 0 && mSelected < mAdapter.Count)
            {
                AddItemView(mSelected, mAdapter.GetItemViewType(mSelected), convertView => mAdapter.GetView(mSelected, convertView, this));
            }
        }

        private void QueueReport()
        {
            if (mReportQueued)
            {
                return;
            }
            mReportQueued = true;
            Android.Host.MainLoop.Post(() =>
            {
                mReportQueued = false;
                Report();
            }, 0, this, null);
        }

        private void Report()
        {
            if (mSelected != mReported && mSelected >= 0)
            {
                mReported = mSelected;
                RaiseItemSelected(mSelected);
            }
        }
    }
}
