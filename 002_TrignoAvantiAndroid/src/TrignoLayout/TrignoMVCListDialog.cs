/*
 * Dialog fragment that lists entries through a TrignoMVCListAdapter built from the first
 * pipeline's TrignoBtManager. The two-argument constructor supplies the activity and fragment that
 * the adapter needs. OnCreateView inflates the layout, wires the save button and attaches the
 * adapter. The save button raises OnMVCListClose and then closes the dialog. OnActivityCreated
 * strips the title bar and sets the window animation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components.TrignoBT;
using TrignoAvantiAndroid.TrignoAdapter;
using TrignoAvantiAndroid.TrignoActivity;
using DelsysAPI.Pipelines;
using Android.Support.V4.App;
using TrignoAvantiAndroid.Util;
using Android.Text;
using TrignoAvantiAndroid.TrignoEvent;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class TrignoMVCListDialog : Android.App.DialogFragment
    {
        private TopActivity mMainActivity;
        private string mUUID;
        private Android.Support.V4.App.Fragment mFragment;
        private Guid mSensorID;
        
        /// <summary>
        /// Static, so every instance shares the package name set by the most recent two-argument
        /// constructor.
        /// </summary>
        static string PACKAGE_NAME;
        Button mSaveSettingButton;
        ListView mMVCListView;

        public event EventHandler<OnMVCListCloseEventArgs> OnMVCListClose;

        /// <summary>
        /// Used when Android restores the fragment from saved state; every field stays null here.
        /// </summary>
        public TrignoMVCListDialog()
        {
        }

        public TrignoMVCListDialog(TopActivity context, Android.Support.V4.App.Fragment fragment)
        {
            this.mMainActivity = context;
            this.mFragment = fragment;
            PACKAGE_NAME = mMainActivity.PackageName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Recreated by the system without its activity and fragment references; close it.
            if (mMainActivity == null)
            {
                Dismiss();
                return null;
            }

            View view = inflater.Inflate(Resource.Layout.m_dlglayout_trigno_mvclist, container, false);

            mSaveSettingButton = view.FindViewById<Button>(Resource.Id.btn_addSensor);
            mSaveSettingButton.Click += MSaveSettingButton_Click;
            mMVCListView = view.FindViewById<ListView>(Resource.Id.list_mvc);
            // Indexes PipelineIds[0], so at least one pipeline must exist before the dialog is
            // shown, or this line throws.
            mMVCListView.Adapter = new TrignoMVCListAdapter(this.mMainActivity, this.mFragment, PipelineController.Instance.PipelineIds[0].TrignoBtManager);

            RefreshUI();

            return view;
        }

        void RefreshUI()
        {

        }

        void OperationTypeSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            Console.WriteLine("selecte item :{0}", spinner.GetItemAtPosition(e.Position));
        }

        void MSaveSettingButton_Click(object sender, EventArgs e)
        {
            // Listeners are notified before Dismiss. With no subscriber, the null-conditional call
            // does nothing.
            OnMVCListClose?.Invoke(this, new OnMVCListCloseEventArgs());

            Dismiss();
        }


        public override void OnActivityCreated(Bundle savedInstanceState)
        {

            // Must run before base.OnActivityCreated, which installs the dialog's content view,
            // because Android rejects window feature requests once content exists.
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);

            this.Dialog.Window.Attributes.WindowAnimations = Resource.Style.dialog_trigno_animation_top;
        }
    }

    /// <summary>
    /// Carries no data; raising the event is itself the signal that the list was closed.
    /// </summary>
    public class OnMVCListCloseEventArgs : EventArgs
    {
        public OnMVCListCloseEventArgs()
        {

        }
    }

}
