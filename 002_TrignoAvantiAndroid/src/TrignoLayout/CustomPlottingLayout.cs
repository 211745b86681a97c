/*
 * Frame layout for the plotting area that takes touches away from its children while the activity
 * reports its drawer open. The base interception still runs in that case so its own state keeps
 * up, but true is returned regardless.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoActivity;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class CustomPlottingLayout : FrameLayout
    {

        TopActivity mMainActivity;
        public CustomPlottingLayout(Context context) : base(context)
        {
            // Each constructor casts the context, so the layout must be created by a TopActivity;
            // any other context throws InvalidCastException.
            mMainActivity = (TopActivity)context;

        }

        public CustomPlottingLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            mMainActivity = (TopActivity)context;
        }

        public CustomPlottingLayout(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            mMainActivity = (TopActivity)context;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (mMainActivity.IsDrawerOpenFlag)
            {
                base.OnInterceptTouchEvent(ev);
                return true;
            }
            else
            {
                return base.OnInterceptTouchEvent(ev);
            }
        }
    }
}
