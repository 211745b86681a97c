/*
 * Drawer layout that decides for itself whether a touch is consumed, after the base DrawerLayout
 * has processed each event. While the left drawer is open or visible it consumes every touch.
 * Otherwise a press that starts 30 pixels or more from the left edge is refused, so only presses
 * near the edge and the events that follow them are taken. Each call writes messages to the
 * console.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class CustomDrawerLayout : DrawerLayout
    {

        public CustomDrawerLayout(Context context) : base(context)
        {
        }

        public CustomDrawerLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomDrawerLayout(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            System.Console.WriteLine(" Touch detect in CustomDrawerLayout");

            base.OnTouchEvent(e);

            var touchSize = 30;
            if (IsDrawerOpen((int)GravityFlags.Left) || IsDrawerVisible((int)GravityFlags.Left))
            {
                System.Console.WriteLine("visible now  ");
                return true;
            }
            else if (e.Action == MotionEventActions.Down && e.GetX() >= touchSize)
            {
                System.Console.WriteLine("edge works here ");
                return false;
            }
            return true;

        }
    }
}
