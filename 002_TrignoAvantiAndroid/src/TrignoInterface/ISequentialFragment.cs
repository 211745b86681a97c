using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.RealTimeFragments;
using Android.Content;
using Android.Widget;

namespace TrignoAvantiAndroid.TrignoInterface
{
    /// <summary>
    /// Navigation contract for screens shown in a fixed forward and back order.
    /// </summary>
    internal interface ISequentialFragment
    {
        /// <summary>
        /// This automatically enables the gotoNextJob button on the main activity.
        /// </summary>
        bool GoNextFlag { set; get; }
        /// <summary>
        /// This automatically enables the backOneStep button on the main activity.
        /// </summary>
        bool GoPreviousFlag { set; get; }

        /// <summary>
        /// Always leave it opened.
        /// </summary>
        bool GoHomeFlag { set; get; }

        /// <summary>
        /// Attached fragment to the main container then remove old one.
        /// </summary>
        /// <param name="imf"></param>
        void GotoNextFragment(IMajorFragment imf);

        /// <summary>
        /// Moves one step back.
        /// </summary>
        void GotoPreviousFragment(IMajorFragment imf);

        /// <summary>
        /// Returns to the first screen on the back stack.
        /// </summary>
        void GotoHomePage();
    }
}
