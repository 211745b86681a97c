/*
 * Configuration screen for cyclic mode that uses the base layout, sensor check and navigation
 * unchanged, supplying only its bounds and next target. When attached through the Activity
 * overload it creates a new OnoffCyclicDataFragment as NextFragment and allows one to four
 * selected sensors. The base SelfCheck then enables moving on only inside that range; for example,
 * five selected sensors make the next button show "Inappropriate Mode". UpdateUI draws nothing
 * extra.
 */
using System;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.RealTimeFragments;
using Android.Widget;
using Android.Graphics;
using Newtonsoft.Json;
using DelsysAPI.Transforms;
using TrignoAvantiAndroid.TrignoSensor;
using Android.App;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Util;
using Android.Views;
using TrignoAvantiAndroid.TrignoInterface;

namespace TrignoAvantiAndroid.ConfigurationFragments
{
    public class CyclicConfigFragment : BaseConfigFragment
    {
        private BaseRealTimeDataFragment _NextFragment;

        #region Overriden abstract properties
        public override int MaximumAllowed { get; set; }
        public override int MinimumAllowed { get; set; }
        public override BaseRealTimeDataFragment NextFragment { get => _NextFragment; set => _NextFragment = value; }
        #endregion

        #region Overriden abstract events
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        #endregion
        /// <summary>
        /// Also assigned by the base OnAttach; both cast the host to TopActivity.
        /// </summary>
        protected override TopActivity mActivity { get; set; }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity)activity;
            // A fresh data fragment is created on every attach, so a reattached screen never
            // pushes a fragment reused from before.
            _NextFragment = new OnoffCyclicDataFragment();
            MinimumAllowed = 1;
            MaximumAllowed = 4;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater,container,savedInstanceState);
        }

        protected override void UpdateUI()
        {

        }
    }
}
