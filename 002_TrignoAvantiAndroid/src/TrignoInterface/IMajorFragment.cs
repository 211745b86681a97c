using System;
using TrignoAvantiAndroid.TrignoEvent;
using DelsysAPI.Transforms;

namespace TrignoAvantiAndroid.TrignoInterface
{
    /// <summary>
    /// Contract for top-level screens that the main activity shows, hides and feeds with live data.
    /// </summary>
    public interface IMajorFragment
    {
        /// <summary>
        /// Invoked whenever user wanted to go forward.
        /// </summary>
        event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;

        /// <summary>
        /// Invoked whenever user wanted to go backward.
        /// </summary>
        event EventHandler<OnShowFragmentEventArgs> ShowFragment;

        /// <summary>
        /// Raised when a screen is to be hidden.
        /// </summary>
        event EventHandler<OnHideFragmentEventArgs> HideFragment;

        /// <summary>
        /// Invalidates child for each time wireless data comes in.
        /// </summary>
        void InvalidateFragment(TransformData[] data);

        /// <summary>
        /// Updates the UI each time a sensor is connected or disconnected.
        /// </summary>
        void SelfCheck();

        /// <summary>
        /// Tag to facilitate opening a fragment from backstack.
        /// </summary>
        string MajorFragmentTag { get; }
    }
}
