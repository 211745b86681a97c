// Stand-in for the tooltip libraries Com.Tooltip (Tooltip.Builder, TooltipActionView) and Com.Tomergoldst.Tooltips
// (ToolTip, ToolTipsManager): tooltips keep what they are given; showing and dismissing one is logged.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Com.Tooltip
{
    public partial interface IOnDismissListener
    {
        void OnDismiss();
    }

    public partial class Tooltip : Java.Lang.Object
    {
        public partial class Builder : Java.Lang.Object
        {
            private readonly Java.Lang.Object mAnchor;
            private bool mCancelable;
            private bool mDismissOnClick;
            private float mCornerRadius;
            private int mGravity;
            private Color mBackgroundColor;
            private Color mTextColor;
            private float mTextSize;
            private string mText;
            private IOnDismissListener mDismissListener;

            public Builder(View anchor)
            {
                mAnchor = anchor;
            }

            public Builder(IMenuItem anchor)
            {
                mAnchor = anchor as Java.Lang.Object;
            }

            public Builder SetCancelable(bool cancelable)
            {
                mCancelable = cancelable;
                return this;
            }

            public Builder SetDismissOnClick(bool dismissOnClick)
            {
                mDismissOnClick = dismissOnClick;
                return this;
            }

            public Builder SetCornerRadius(float radius)
            {
                mCornerRadius = radius;
                return this;
            }

            public Builder SetGravity(int gravity)
            {
                mGravity = gravity;
                return this;
            }

            public Builder SetBackgroundColor(Color color)
            {
                mBackgroundColor = color;
                return this;
            }

            public Builder SetTextColor(Color color)
            {
                mTextColor = color;
                return this;
            }

            public Builder SetTextSize(float size)
            {
                mTextSize = size;
                return this;
            }

            public Builder SetText(string text)
            {
                mText = text;
                return this;
            }

            public Builder SetOnDismissListener(IOnDismissListener listener)
            {
                mDismissListener = listener;
                return this;
            }

            /// <summary>
            /// Only logs the text. Nothing is displayed, the anchor and styling set above are
            /// unused, and the dismiss listener is never called, because nothing is ever dismissed.
            /// </summary>
            public void Show()
            {
                Console.WriteLine("Tooltip shown: " + mText);
            }
        }
    }

    // The view a menu item carries so that a tooltip can point at it.
    public partial class TooltipActionView : View
    {
        public TooltipActionView(Context context) : base(context)
        {
        }
    }
}

namespace Com.Tomergoldst.Tooltips
{
    public partial class ToolTip : Java.Lang.Object
    {
        public const int PositionAbove = 0;
        public const int PositionBelow = 1;
        public const int PositionRightTo = 3;
        public const int AlignCenter = 0;
        public const int AlignLeft = 1;
        public const int AlignRight = 2;

        /// <summary>
        /// Keeps only the anchor and the message. The position, alignment, colours and text size
        /// given to the builder are dropped.
        /// </summary>
        private ToolTip(Builder builder)
        {
            Anchor = builder.Anchor;
            Message = builder.Message;
        }

        internal View Anchor { get; }

        internal string Message { get; }

        public partial class Builder : Java.Lang.Object
        {
            private readonly Context mContext;
            private readonly ViewGroup mRoot;
            private readonly int mPosition;
            private int mAlign;
            private Color mBackgroundColor;
            private Color mTextColor;
            private float mTextSize;

            public Builder(Context context, View anchorView, ViewGroup rootView, string message, int position)
            {
                mContext = context;
                Anchor = anchorView;
                mRoot = rootView;
                Message = message;
                mPosition = position;
            }

            internal View Anchor { get; }

            internal string Message { get; }

            public Builder SetAlign(int align)
            {
                mAlign = align;
                return this;
            }

            public Builder SetBackgroundColor(Color color)
            {
                mBackgroundColor = color;
                return this;
            }

            public Builder SetTextColor(Color color)
            {
                mTextColor = color;
                return this;
            }

            public Builder SetTextSize(float size)
            {
                mTextSize = size;
                return this;
            }

            public ToolTip Build()
            {
                return new ToolTip(this);
            }
        }
    }

    // Keeps the tooltips shown, one per anchor view.
    public partial class ToolTipsManager : Java.Lang.Object
    {
        private readonly List<ToolTip> mShown = new List<ToolTip>();

        /// <summary>
        /// The real manager adds a tooltip view to the root view. This one only records the tooltip
        /// in a list and logs its message, after dismissing any tooltip already recorded for the
        /// same anchor.
        /// </summary>
        public void Show(ToolTip toolTip)
        {
            FindAndDismiss(toolTip.Anchor);
            mShown.Add(toolTip);
            Console.WriteLine("ToolTip shown: " + toolTip.Message);
        }

        /// <summary>
        /// Compares anchors by reference and removes only the first match from the list. No view is
        /// taken off the screen, since none was added.
        /// </summary>
        public bool FindAndDismiss(View anchorView)
        {
            ToolTip shown = mShown.Find(t => t.Anchor == anchorView);
            if (shown == null)
            {
                return false;
            }
            mShown.Remove(shown);
            Console.WriteLine("ToolTip dismissed: " + shown.Message);
            return true;
        }
    }
}
