// Stand-in for the Android host's Android.Views window types (Window, its flags and attributes), MotionEvent,
// GravityFlags and GestureDetector. A window keeps what it is given; the stand-in has no screen to draw on.
using System;
using Android.Content;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 0x2,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum GravityFlags
    {
        Top = 0x30,
        Bottom = 0x50,
        Left = 0x3,
        Right = 0x5,
        Center = 0x11
    }

    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }

        public int WindowAnimations { get; set; }
    }

    public partial class Window : Java.Lang.Object
    {
        private readonly WindowManagerLayoutParams mAttributes = new WindowManagerLayoutParams();
        private readonly Context mContext;
        private ViewGroup mContent;

        internal Window(Context context)
        {
            mContext = context;
        }

        // The window's top view; the content set on the window hangs under it.
        public View DecorView
        {
            get { return Content; }
        }

        internal ViewGroup Content
        {
            get
            {
                if (mContent == null)
                {
                    mContent = new ViewGroup(mContext);
                }
                return mContent;
            }
        }

        public WindowManagerLayoutParams Attributes
        {
            get { return mAttributes; }
        }

        internal WindowManagerFlags Flags { get; private set; }

        internal global::Android.Graphics.Color StatusBarColor { get; private set; }

        internal global::Android.Graphics.Drawables.Drawable Background { get; private set; }

        internal WindowFeatures Features { get; private set; }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }

        public void SetStatusBarColor(global::Android.Graphics.Color color)
        {
            StatusBarColor = color;
        }

        public void SetBackgroundDrawable(global::Android.Graphics.Drawables.Drawable drawable)
        {
            Background = drawable;
        }

        public bool RequestFeature(WindowFeatures featureId)
        {
            // Always true here, unlike Android, which throws when a feature is requested after
            // content has been set.
            Features |= featureId;
            return true;
        }

        public void SetLayout(int width, int height)
        {
            mAttributes.Width = width;
            mAttributes.Height = height;
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2
    }

    public sealed partial class MotionEvent : Java.Lang.Object
    {
        private readonly float mX;
        private readonly float mY;

        private MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            mX = x;
            mY = y;
        }

        public MotionEventActions Action { get; }

        public float RawX
        {
            get { return mX; }
        }

        public float RawY
        {
            get { return mY; }
        }

        public float GetX()
        {
            return mX;
        }

        public float GetY()
        {
            return mY;
        }
    }

    // Reports a tap (a down followed by an up) to its listener.
    public partial class GestureDetector : Java.Lang.Object
    {
        private readonly IOnGestureListener mListener;
        private bool mDown;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            mListener = listener;
        }

        public bool OnTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    mDown = true;
                    return false;
                case MotionEventActions.Up:
                    bool tap = mDown;
                    mDown = false;
                    return tap && mListener.OnSingleTapUp(ev);
                default:
                    return false;
            }
        }

        public partial interface IOnGestureListener
        {
            bool OnSingleTapUp(MotionEvent e);
        }

        public partial class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
        {
            public virtual bool OnSingleTapUp(MotionEvent e)
            {
                return false;
            }
        }
    }
}
