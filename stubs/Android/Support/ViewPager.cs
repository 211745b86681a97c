// Stand-in for the Android host's support library Android.Support.V4.View: ViewPager, PagerAdapter and PagerTabStrip.
// A pager given an adapter asks it for its current page and the pages next to it once the host's queued work runs
// (as a layout pass would, when the pager is in the view tree); a notified adapter is asked where each page went.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Support.V4.View
{
    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;

        private readonly List<ViewPager> mPagers = new List<ViewPager>();

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            return null;
        }

        // Called after a round of InstantiateItem calls.
        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual int GetItemPosition(Java.Lang.Object @object)
        {
            return PositionUnchanged;
        }

        public virtual ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }

        public virtual void NotifyDataSetChanged()
        {
            foreach (ViewPager pager in mPagers.ToArray())
            {
                pager.DataSetChanged();
            }
        }

        internal void Attach(ViewPager pager)
        {
            if (!mPagers.Contains(pager))
            {
                mPagers.Add(pager);
            }
        }

        internal void Detach(ViewPager pager)
        {
            mPagers.Remove(pager);
        }
    }

    public partial class ViewPager : ViewGroup
    {
        private PagerAdapter mAdapter;
        private int mCurrentItem;
        private bool mLaidOut;
        // The pages asked for so far, by position.
        private readonly SortedDictionary<int, Java.Lang.Object> mItems = new SortedDictionary<int, Java.Lang.Object>();

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get { return mAdapter; }
            set
            {
                mAdapter?.Detach(this);
                mAdapter = value;
                mAdapter?.Attach(this);
                mItems.Clear();
                mCurrentItem = 0;
                mLaidOut = false;
                if (mAdapter != null)
                {
                    Android.Host.MainLoop.Post(() =>
                    {
                        if (mAdapter == value)
                        {
                            mLaidOut = true;
                            Populate();
                        }
                    }, 0, this, null);
                }
            }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (mAdapter == null || mAdapter.Count == 0)
            {
                return;
            }
            item = System.Math.Max(0, System.Math.Min(mAdapter.Count - 1, item));
            if (item == mCurrentItem)
            {
                return;
            }
            mCurrentItem = item;
            if (mLaidOut)
            {
                Populate();
            }
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        internal void DataSetChanged()
        {
            foreach (KeyValuePair<int, Java.Lang.Object> item in new List<KeyValuePair<int, Java.Lang.Object>>(mItems))
            {
                mAdapter.GetItemPosition(item.Value);
            }
            if (mLaidOut)
            {
                Populate();
            }
        }

        // Asks the adapter for the current page and its neighbours that it has not given yet.
        private void Populate()
        {
            bool asked = false;
            int count = mAdapter.Count;
            for (int position = System.Math.Max(0, mCurrentItem - 1); position <= System.Math.Min(count - 1, mCurrentItem + 1); position++)
            {
                if (!mItems.ContainsKey(position))
                {
                    mItems[position] = mAdapter.InstantiateItem(this, position);
                    asked = true;
                }
            }
            if (asked)
            {
                mAdapter.FinishUpdate(this);
            }
        }

        public partial class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public new partial class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams() : base(MatchParent, MatchParent)
            {
            }

            public int Gravity { get; set; }
        }
    }

    // A strip showing the pages' titles; drawing is a renderer's job.
    public partial class PagerTabStrip : ViewGroup
    {
        public PagerTabStrip(Context context) : base(context)
        {
        }
    }
}
