// Stand-in for the Android host's Android.Widget layouts: LinearLayout, RelativeLayout, FrameLayout, TableLayout,
// TableRow, ScrollView and their layout parameters. Placing children on screen is a renderer's job: they keep
// what they are given.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum LayoutRules
    {
        AlignParentRight = 11,
        AlignParentTop = 10,
        CenterHorizontal = 14,
        CenterVertical = 15
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Orientation Orientation { get; set; }

        /// <summary>
        /// This starts at 0 here, while in Android an unset weight sum reads as -1, meaning the sum
        /// of the children's weights.
        /// </summary>
        public float WeightSum { get; set; }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; set; }
        }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new partial class LayoutParams : MarginLayoutParams
        {
            private readonly System.Collections.Generic.List<LayoutRules> mRules = new System.Collections.Generic.List<LayoutRules>();

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public void AddRule(LayoutRules verb)
            {
                // Rules are kept but never applied, since no child is placed here.
                mRules.Add(verb);
            }
        }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            /// <summary>
            /// This defaults to 0 here, while in Android an unset gravity is -1, meaning
            /// unspecified.
            /// </summary>
            public GravityFlags Gravity { get; set; }
        }
    }

    public partial class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
        }

        private readonly System.Collections.Generic.HashSet<int> mStretchable = new System.Collections.Generic.HashSet<int>();

        public void SetColumnStretchable(int columnIndex, bool isStretchable)
        {
            if (isStretchable)
            {
                mStretchable.Add(columnIndex);
            }
            else
            {
                mStretchable.Remove(columnIndex);
            }
        }

        public new partial class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public partial class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }

        public new partial class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }
}
