// Stand-in for the Android host's Android.Widget adapters: IAdapter, BaseAdapter, BaseAdapter<T>, ArrayAdapter,
// ArrayAdapter<T>, IExpandableListAdapter and BaseExpandableListAdapter. A notified BaseAdapter has the views showing
// it ask it again for their item views.
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        int GetItemViewType(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public partial interface IListAdapter : IAdapter
    {
    }

    public partial interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        // The views showing this adapter; they rebuild their item views when it is notified.
        private readonly List<AdapterView> mViews = new List<AdapterView>();

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        public virtual int ViewTypeCount
        {
            get { return 1; }
        }

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public virtual void NotifyDataSetChanged()
        {
            // The views attached here are rebuilt at once, while Android instead tells its
            // registered data set observers, and a list shows the change on its next layout.
            foreach (AdapterView view in mViews.ToArray())
            {
                view.Rebuild();
            }
        }

        public virtual void NotifyDataSetInvalidated()
        {
            // Invalidation is handled as a plain change here, while Android reports it to
            // observers as a separate call meaning the data is no longer valid.
            NotifyDataSetChanged();
        }

        internal void Attach(AdapterView view)
        {
            if (!mViews.Contains(view))
            {
                mViews.Add(view);
            }
        }

        internal void Detach(AdapterView view)
        {
            mViews.Remove(view);
        }

        // Items that are not host objects travel in a host object; its Instance gives the item back.
        internal static Java.Lang.Object ToHostObject(object item)
        {
            if (item == null || item is Java.Lang.Object)
            {
                return (Java.Lang.Object)item;
            }
            if (item is string text)
            {
                return new Java.Lang.String(text);
            }
            return new ItemObject(item);
        }

        private sealed class ItemObject : Java.Lang.Object
        {
            public ItemObject(object instance)
            {
                Instance = instance;
            }

            public object Instance { get; }

            public override string ToString()
            {
                return Instance.ToString();
            }

            public override bool Equals(object obj)
            {
                return obj is ItemObject other && Equals(Instance, other.Instance);
            }

            public override int GetHashCode()
            {
                return Instance.GetHashCode();
            }
        }
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return ToHostObject(this[position]);
        }
    }

    // Shows each item's text in a row made from the given layout. Changing the items does not notify the views:
    // the app calls NotifyDataSetChanged once its own state matches the items.
    public partial class ArrayAdapter : BaseAdapter
    {
        private readonly Context mContext;
        private readonly int mResource;
        private readonly int mTextViewResourceId;
        private int mDropDownResource;
        internal readonly List<object> mItems = new List<object>();

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new object[0])
        {
        }

        public ArrayAdapter(Context context, int resource, IList objects) : this(context, resource, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects)
        {
            mContext = context;
            mResource = resource;
            mDropDownResource = resource;
            mTextViewResourceId = textViewResourceId;
            foreach (object item in objects)
            {
                mItems.Add(item);
            }
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return ToHostObject(mItems[position]);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public int GetPosition(Java.Lang.Object item)
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                if (Equals(ToHostObject(mItems[i]), item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The drop-down layout is stored but never read, so drop-down rows come from GetView with
        /// the main layout, while Android's ArrayAdapter inflates drop-down rows from this
        /// resource.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
            mDropDownResource = resource;
        }

        public void Clear()
        {
            mItems.Clear();
        }

        public void AddAll(ICollection collection)
        {
            foreach (object item in collection)
            {
                mItems.Add(item);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView ?? LayoutInflater.From(mContext).Inflate(mResource, parent, false);
            // If no TextView is found, or the row is not one, the row is returned without text,
            // while Android's ArrayAdapter throws; a null item also gives null text here, where
            // Android fails.
            TextView text = mTextViewResourceId == 0 ? row as TextView : row.FindViewById<TextView>(mTextViewResourceId);
            if (text != null)
            {
                text.Text = mItems[position]?.ToString();
            }
            return row;
        }
    }

    public partial class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource)
        {
        }

        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, (IList)new List<T>(objects))
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, (IList)new List<T>(objects))
        {
        }

        public new T GetItem(int position)
        {
            return (T)mItems[position];
        }

        public void Add(T item)
        {
            mItems.Add(item);
        }
    }

    public partial interface IExpandableListAdapter
    {
        int GroupCount { get; }

        int GetChildrenCount(int groupPosition);

        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        void OnGroupExpanded(int groupPosition);

        void OnGroupCollapsed(int groupPosition);
    }

    public abstract partial class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        public abstract int GroupCount { get; }

        public abstract bool HasStableIds { get; }

        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);

        public abstract long GetChildId(int groupPosition, int childPosition);

        public abstract int GetChildrenCount(int groupPosition);

        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public abstract Java.Lang.Object GetGroup(int groupPosition);

        public abstract long GetGroupId(int groupPosition);

        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual int GroupTypeCount
        {
            get { return 1; }
        }

        public virtual int GetGroupType(int groupPosition)
        {
            return 0;
        }

        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }
    }
}
