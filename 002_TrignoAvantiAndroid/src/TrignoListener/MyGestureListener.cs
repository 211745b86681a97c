/*
 * Gesture listener that reports each single-tap-up to the ITouchListener given at construction,
 * then returns the base result, which for SimpleOnGestureListener is false.
 */
using Android.Views;
using System;
using TrignoAvantiAndroid.TrignoInterface;

namespace TrignoAvantiAndroid.TrignoListener
{
    public class MyGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private ITouchListener mTouchListener;
        public MyGestureListener(ITouchListener listener)
        {
            mTouchListener = listener;
        }

        // Override this method to take control when the user
        // lifts the finger:
        public override bool OnSingleTapUp(MotionEvent e)
        {
            Console.WriteLine("Single Tap in Listener");
            mTouchListener.OnSingleTap(e);
            return base.OnSingleTapUp(e);

        }
    }
}
