// Stand-in for the Android host's Android.Views.View and ViewGroup: a tree of views that keeps what it is
// given. A user's tap is PerformClick, which raises the Click the app handles. Sizes follow the layout
// parameters down from the stand-in's screen; drawing is a renderer's job and is not rebuilt.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum TextAlignment
    {
        Inherit = 0,
        TextStart = 2
    }

    public enum SoundEffects
    {
        Click = 0
    }

    public partial interface IViewParent
    {
    }

    public partial class View : Java.Lang.Object
    {
        private static int sNextGeneratedId = 1;
        private IOnTouchListener mOnTouchListener;
        private global::Android.Graphics.Drawables.Drawable mBackground;
        private int mBackgroundResource;
        private int[] mPadding = new int[4];
        private global::Android.Views.Animations.Animation mAnimation;

        public View(Context context)
        {
            Context = context;
            Id = -1;
            Enabled = true;
            SoundEffectsEnabled = true;
            Alpha = 1f;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public Context Context { get; }

        public global::Android.Content.Res.Resources Resources
        {
            get { return Context.Resources; }
        }

        public virtual int Id { get; set; }

        public virtual Java.Lang.Object Tag { get; set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; }

        public bool Clickable { get; set; }

        public bool Focusable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        public bool SoundEffectsEnabled { get; set; }

        public bool DrawingCacheEnabled { get; set; }

        public float Alpha { get; set; }

        public float TranslationY { get; set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public IViewParent Parent { get; internal set; }

        // The size the stand-in gives a view: fixed sizes as given, match_parent takes the parent's
        // (the screen's at the top), wrap_content none.
        public int Width
        {
            get { return Measure(true); }
        }

        public int Height
        {
            get { return Measure(false); }
        }

        // The position in the parent, as Layout(...) sets it (the stand-in has no layout pass).
        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Right - Left;
            int oldHeight = Bottom - Top;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (r - l != oldWidth || b - t != oldHeight)
            {
                OnSizeChanged(r - l, b - t, oldWidth, oldHeight);
            }
        }

        public TextAlignment TextAlignment { get; set; }

        private int Measure(bool width)
        {
            // A view with no layout parameters counts as match_parent here, so on its own it is as
            // wide and tall as the screen, while Android gives a view no size until a layout pass
            // places it.
            int size = LayoutParameters == null ? ViewGroup.LayoutParams.MatchParent : (width ? LayoutParameters.Width : LayoutParameters.Height);
            if (size >= 0)
            {
                return size;
            }
            if (size == ViewGroup.LayoutParams.WrapContent)
            {
                return 0;
            }
            View parent = Parent as View;
            return parent != null ? parent.Measure(width) : (width ? Screen.WidthPixels : Screen.HeightPixels);
        }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        public void SetOnTouchListener(IOnTouchListener listener)
        {
            mOnTouchListener = listener;
        }

        // A user's tap: raises Click. False when nothing handles it.
        public virtual bool PerformClick()
        {
            EventHandler click = Click;
            if (click == null)
            {
                return false;
            }
            click(this, EventArgs.Empty);
            return true;
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public virtual void SetBackgroundColor(global::Android.Graphics.Color color)
        {
            // The colour is not kept; only the background resource is cleared, unlike Android,
            // which makes a colour drawable of it the view's background.
            mBackgroundResource = 0;
        }

        public virtual void SetBackgroundResource(int resid)
        {
            mBackgroundResource = resid;
        }

        public virtual void SetBackgroundDrawable(global::Android.Graphics.Drawables.Drawable background)
        {
            mBackground = background;
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            mPadding = new[] { left, top, right, bottom };
        }

        // The stand-in draws nothing, so there is nothing to redraw.
        public void PostInvalidate()
        {
        }

        public void RefreshDrawableState()
        {
        }

        /// <summary>
        /// Plays nothing, unlike Android, which plays the sound when SoundEffectsEnabled is set and
        /// the view is attached.
        /// </summary>
        public void PlaySoundEffect(SoundEffects soundConstant)
        {
        }

        public bool RequestFocus()
        {
            // Only Focusable decides the answer and no focus moves, unlike Android, which also
            // checks visibility, enablement and touch mode and then gives the view focus.
            return Focusable;
        }

        public void BuildDrawingCache(bool autoScale)
        {
        }

        // The stand-in draws nothing, so a view has no drawing cache.
        public global::Android.Graphics.Bitmap GetDrawingCache(bool autoScale)
        {
            return null;
        }

        public bool GetGlobalVisibleRect(global::Android.Graphics.Rect r)
        {
            // The rectangle is left as it was and only the view's own Visibility counts, unlike
            // Android, which fills r with the visible area and answers whether any of it shows on
            // screen.
            return Visibility == ViewStates.Visible;
        }

        protected virtual void OnDraw(global::Android.Graphics.Canvas canvas)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal void DetachedFromWindow()
        {
            OnDetachedFromWindow();
        }

        // The animation's end state is applied at once.
        public ViewPropertyAnimator Animate()
        {
            return new ViewPropertyAnimator(this);
        }

        public void StartAnimation(global::Android.Views.Animations.Animation animation)
        {
            mAnimation = animation;
        }

        public void ClearAnimation()
        {
            mAnimation = null;
        }

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            return LayoutBuilder.Inflate(context, resource, root, root != null);
        }

        public static int GenerateViewId()
        {
            // The counter starts at 1 and the incremented value is returned, so the first id
            // handed out is 2, while Android hands out 1 first.
            return System.Threading.Interlocked.Increment(ref sNextGeneratedId);
        }

        // This view or the first view below it with the id, or null.
        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public partial interface IOnClickListener
        {
            void OnClick(View v);
        }

        public partial interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(MotionEvent e)
            {
                Event = e;
            }

            public MotionEvent Event { get; }
        }
    }

    public partial class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View mView;

        internal ViewPropertyAnimator(View view)
        {
            mView = view;
        }

        public ViewPropertyAnimator SetInterpolator(Java.Lang.Object interpolator)
        {
            return this;
        }

        public ViewPropertyAnimator SetDuration(long duration)
        {
            return this;
        }

        public ViewPropertyAnimator TranslationYBy(float value)
        {
            mView.TranslationY += value;
            return this;
        }
    }

    public partial class ViewGroup : View, IViewParent
    {
        private readonly List<View> mChildren = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public int ChildCount
        {
            get { return mChildren.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < mChildren.Count ? mChildren[index] : null;
        }

        public virtual void AddView(View child)
        {
            if (child.Parent != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.Parent = this;
            mChildren.Add(child);
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        public virtual void RemoveView(View view)
        {
            if (mChildren.Remove(view))
            {
                view.Parent = null;
                view.DetachedFromWindow();
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (View child in mChildren.ToArray())
            {
                RemoveView(child);
            }
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        public virtual bool ShouldDelayChildPressedState()
        {
            return true;
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (View child in mChildren)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            private int[] mMargins = new int[4];

            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                mMargins = new[] { left, top, right, bottom };
            }
        }
    }
}
