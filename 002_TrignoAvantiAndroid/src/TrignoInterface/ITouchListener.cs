/*
 * Callback contract for receiving a single-tap motion event from a view.
 */
using Android.Views;

namespace TrignoAvantiAndroid.TrignoInterface
{
    public interface ITouchListener
    {
        void OnSingleTap(MotionEvent e);
    }
}
