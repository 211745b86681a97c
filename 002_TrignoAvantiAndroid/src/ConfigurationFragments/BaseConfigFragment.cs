/*
 * Base class for configuration screens that decide whether the user may move on to a real-time
 * data fragment, based on how many sensors are selected. OnAttach stores the hosting TopActivity
 * and subscribes to its scan-complete and drawer-close events, and each of those events reruns
 * SelfCheck. OnCreateView inflates the shared layout, then runs SelfCheck and after it the
 * subclass's UpdateUI. SelfCheck sets GoNextFlag by comparing the count of selected components in
 * the first pipeline's Bluetooth manager with the subclass's MinimumAllowed and MaximumAllowed.
 * The next button then adds NextFragment on top, and home or previous navigation pops the whole
 * back stack.
 */
using System;
using Android.Support.V4.App;
using Android.Widget;
using Android.Views;
using TrignoAvantiAndroid.TrignoActivity;
using Android.App;
using Android.Content;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.RealTimeFragments;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Graphics.Drawables;
using Android.Util;
using Android.OS;
using Android.Support.V4.Content;
using System.Linq;
using Newtonsoft.Json;
using Syncfusion.SfRadialMenu.Android;

namespace TrignoAvantiAndroid.ConfigurationFragments 
{
    /// <summary>
    /// Implements View.IOnTouchListener so the root layout can consume touches; see OnTouch.
    /// </summary>
    public abstract class BaseConfigFragment : Android.Support.V4.App.Fragment, ISequentialFragment, IMajorFragment, View.IOnTouchListener
    {
        /// <summary>
        /// These three views are set in OnCreateView and stay null until then, so UpdateUI is the
        /// earliest point where they can be used.
        /// </summary>
        public RelativeLayout _ConfigContainer;

        public RelativeLayout _RootLayout;
        public ImageButton _NextBtn;

        #region Abstract members
        /// <summary>
        /// GotoNextFragment casts this with "as", so it must be a BaseRealTimeDataFragment; any
        /// other type turns into null before the Add.
        /// </summary>
        public abstract TrignoAvantiAndroid.RealTimeFragments.BaseRealTimeDataFragment NextFragment { get; set; }
        /// <summary>
        /// Inclusive bounds on the count of selected components; SelfCheck allows moving on only
        /// inside this range.
        /// </summary>
        public abstract int MinimumAllowed { get; set; }
        public abstract int MaximumAllowed { get; set; }
        #endregion

        #region IMajorFragment interface
        public abstract event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public abstract event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public abstract event EventHandler<OnHideFragmentEventArgs> HideFragment;
        protected abstract TopActivity mActivity { get; set; }
        #endregion

        #region ISequentialFragment interface
        public bool GoHomeFlag { get; set; }
        
        public bool GoNextFlag { get; set; }
        
        public bool GoPreviousFlag { get; set; }
        #endregion

        #region ITagFacilitator implementation
        /// <summary>
        /// The fragment's own tag, which GotoNextFragment uses as the back stack entry name.
        /// </summary>
        public string MajorFragmentTag => Tag;
        #endregion  

        public virtual void GotoHomePage()
        {
            ClearBackstack();
        }

        private void ClearBackstack()
        {
            // GetBackStackEntryAt(0) needs at least one back stack entry.
            Android.Support.V4.App.FragmentManager.IBackStackEntry firstEntry = FragmentManager.GetBackStackEntryAt(0);
            // Flag 1 is POP_BACK_STACK_INCLUSIVE, so the first entry is popped along with
            // everything above it.
            FragmentManager.PopBackStack(firstEntry.Id, 1);
            // Runs the pop at once, so callers see the emptied stack when this returns.
            FragmentManager.ExecutePendingTransactions();
        }

        public virtual void GotoNextFragment(IMajorFragment imf)
        {
            BaseRealTimeDataFragment brtdf = imf as BaseRealTimeDataFragment;
            Android.Support.V4.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
            // Add rather than Replace keeps this fragment alive underneath the new one.
            transaction.Add(Resource.Id.FragmContainer, brtdf).AddToBackStack(imf.MajorFragmentTag);
            transaction.Commit();
        }

        private void HomepageMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // When the activity does not allow going home, the stack is left unchanged and a
            // not_in_real_time toast is shown instead.
            if(mActivity.IsGoHomePageAllowed)
            {
                GotoHomePage();
                return;
            }
            Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.not_in_real_time), ToastLength.Long).Show();
        }

        private void PrevMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            if (mActivity.IsGoHomePageAllowed)
            {
                GotoHomePage();
                return;
            }
            // Same check as the home item; this handler also goes all the way home, not one step
            // back.
            Toast.MakeText(Android.App.Application.Context, Resource.String.not_in_real_time, ToastLength.Long).Show();
        }

        private void NextMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // Since mActivity is going to be used in UpdateUI, it must be attached first.
            mActivity = (TopActivity)context;

            // These handlers are removed in OnDetach, so the activity does not keep this fragment
            // alive after it detaches.
            mActivity.ScanComplete += MActivity_ScanComplete;
            mActivity.DrawerClose += MActivity_DrawerClose;
        }

        public override void OnDetach()
        {
            if (mActivity != null)
            {
                mActivity.ScanComplete -= MActivity_ScanComplete;
                mActivity.DrawerClose -= MActivity_DrawerClose;
            }
            base.OnDetach();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.BaseConfigFragment, container, false);

            _ConfigContainer = root.FindViewById<RelativeLayout>(Resource.Id.ConfigListContainer);

            _RootLayout = root.FindViewById<RelativeLayout>(Resource.Id.RootLayout);

            _NextBtn = root.FindViewById<ImageButton>(Resource.Id.nextBtn);
            _NextBtn.Click += _NextBtn_Click;

            // SelfCheck runs before UpdateUI so subclasses draw with a current GoNextFlag.
            SelfCheck();

            UpdateUI();

            _RootLayout.SetOnTouchListener(this);

            return root;
        }

        private void _NextBtn_Click(object sender, EventArgs e)
        {
            // GoNextFlag comes from the latest SelfCheck, so the count must be in range when the
            // button is tapped.
            if(!ShouldGoToNextFragment())
            {
                Toast.MakeText(Android.App.Application.Context, "Inappropriate Mode", ToastLength.Long).Show();
                return;
            }
            GotoNextFragment(NextFragment);
        }

        public virtual bool ShouldGoToNextFragment()
        {
            return GoNextFlag;
        }

        private void MActivity_DrawerClose(object sender, OnDrawerCloseEventArgs e)
        {
            SelfCheck();
        }

        protected virtual void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            SelfCheck();
        }

        public virtual void SelfCheck()
        {
            // Reads the first pipeline only; with no Bluetooth manager this throws rather than
            // keeping the previous flag.
            if(DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager == null)
                throw new Exception("No component ready yet!");
            // With bounds 1 and 4: zero or five selected components clear GoNextFlag, and one to
            // four set it.
            if (DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count < MinimumAllowed
                || DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count > MaximumAllowed)
            {
                GoNextFlag = false;
                return;
            }
            GoNextFlag = true;
        }

        /// <summary>
        /// By default, incoming data frames are ignored.
        /// </summary>
        public virtual void InvalidateFragment(DelsysAPI.Transforms.TransformData[] data)
        {
           
        }

        /// <summary>
        /// The imf argument is ignored; going back always returns to the home page.
        /// </summary>
        public void GotoPreviousFragment(IMajorFragment imf)
        {
     
            GotoHomePage();
        }

        protected abstract void UpdateUI();

        /// <summary>
        /// Returning true consumes every touch on the root layout, so taps never reach fragments
        /// lying beneath it.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            return true;
        }
        
        public override void OnDestroy()
        {
            // Requests a full collection across all generations before the base teardown runs.
            System.GC.Collect(System.GC.MaxGeneration);
            base.OnDestroy();
        }
    }
}
