using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using DelsysAPI.Transforms;

using Android.Support.V4.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;


using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.Util;

/**
 * @file HomepageFragment.cs
 * @brief the default major fragment of the app. It contains four buttons that navigate to plotting real-time data, creating a body map from data, comparing raw data and kinetics
 */
namespace TrignoAvantiAndroid.TrignoFragment
{
    /// <summary>
    /// Home screen. It does no navigation itself: each button raises SwitchFragment, and the host
    /// activity performs the switch.
    /// </summary>
    public class HomepageFragment : Fragment, IMajorFragment
    {

        TopActivity mActivity;
        /// <summary>
        /// Static and shared across instances; set in OnAttach.
        /// </summary>
        static string PACKAGE_NAME;

        //! the unique fragment tag for the fragment, this tag is used in the interface IMajorFragment
        public string MajorFragmentTag { get { return this.Tag; } }

        public Button mPlotButton;
        public Button mCompareButton;
        public Button mMapButton;
        public Button mKineticsButton;

        ImageView mModeImage;
        ImageView mTrignoSettingImage;

        // the events that need to be handled by top activity
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        //! required to obtain the activity of this fragment
        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);
            // Throws InvalidCastException if any activity other than TopActivity hosts this
            // fragment.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }

        //! inflates the homepage layout and registers the button handlers
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // the HOMEPAGE page of the baseFragment
            View view = inflater.Inflate(Resource.Layout.tai_homepagefragment, container, false);

            mPlotButton = view.FindViewById<Button>(Resource.Id.plotbutton);
            mCompareButton = view.FindViewById<Button>(Resource.Id.comparebutton);
            mMapButton = view.FindViewById<Button>(Resource.Id.mapbutton);
            mKineticsButton = view.FindViewById<Button>(Resource.Id.kineticsbutton);

            mModeImage = view.FindViewById<ImageView>(Resource.Id.mapimage);
            mTrignoSettingImage = view.FindViewById<ImageView>(Resource.Id.trignosettingimage);



            // register button click event
            mPlotButton.Click += MPlotButton_Click;
            mCompareButton.Click += MCompareButton_Click;
            mMapButton.Click += MMapButton_Click;
            mKineticsButton.Click += MKineticsButton_Click;

            // Covers the first display; later reshows go through OnHiddenChanged.
            UpdateUI();


            return view;
        }

        //! stores the selected session directory as the favourite data location
        private void MSessionSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            string spinnerDirName = ((Spinner)sender).GetItemAtPosition(e.Position).ToString();
            // Registry keys are full paths under APP_ROOT_FOLDER, so the display name is joined
            // back onto the root before the lookup.
            string selectedDir = System.IO.Path.Combine(AppGlobal.APP_ROOT_FOLDER, spinnerDirName);

            // the FileRecord dictionary should contain this directory as key except at startup
            if (TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ContainsKey(selectedDir))
            {

                if (TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation.Equals(selectedDir) == false)
                {
                    TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation = selectedDir;
                }

            }
            else
            {
                // A name missing from the registry aborts here instead of being stored as the
                // favourite.
                throw new Exception("File registry error");
            }
        }

        //! switches to the kinetics fragment
        private void MKineticsButton_Click(object sender, EventArgs e)
        {
            // Every navigation button first swaps the mode image, then asks the host to switch
            // from this fragment's tag to the target tag.
            mModeImage.SetImageResource(Resource.Drawable.arm);
            SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(this.Tag, FragmentTag.KineticsTag));
        }

        /// <summary>
        /// Fires only when show or hide changes the hidden state, not when the fragment is first
        /// added.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (hidden == true) // being hidden
            {
                System.Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
                // Returns early so UpdateUI runs only when the fragment becomes visible.
                return;
            }
            System.Console.WriteLine("Visible detect*************************");

            // being shown
            ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));

            UpdateUI();
            return;
        }

        private void UpdateUI()
        {
            // collect the session names from TrignoGlobal instance
            List<string> listOfSession = new List<string>();
            // ToList takes a copy, so the loop does not enumerate the live dictionary.
            foreach (KeyValuePair<string, FileRecord> item in TrignoGlobal.Singleton.Instance.AppSetting._FileRecordDictionary.ToList())
            {
                // Skips the root plus one separator. With root "/a/b" (length 4),
                // "/a/b/Session1_2".Substring(5) gives "Session1_2". Throws if SessionName is
                // shorter than the root plus one character.
                String sessionNameForDisplay = item.Value.SessionName.Substring(AppGlobal.APP_ROOT_FOLDER.Length + 1);  // without root folder part

                // add to our list
                listOfSession.Add(sessionNameForDisplay);
            }



            // _FavouriteDataLocation must be a path under APP_ROOT_FOLDER that is longer than the
            // root plus one character, or Substring throws ArgumentOutOfRangeException.
            String favoriteSessionName = TrignoGlobal.Singleton.Instance.AppSetting._FavouriteDataLocation.Substring(AppGlobal.APP_ROOT_FOLDER.Length + 1);  // strip off the root folder path so only  SessionX_X remains
        }

       
        //! switches to the body map fragment
        private void MMapButton_Click(object sender, EventArgs e)
        {
            mModeImage.SetImageResource(Resource.Drawable.muscle);
            SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(this.Tag, FragmentTag.BodymapTag));
        }

        //! switches to the fragment for comparing data
        private void MCompareButton_Click(object sender, EventArgs e)
        {
            mModeImage.SetImageResource(Resource.Drawable.comparearrow);
            SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(this.Tag, FragmentTag.BarplotTag));
            
        }

        //! switches to the fragment for showing real-time data plot
        private void MPlotButton_Click(object sender, EventArgs e)
        {
            mModeImage.SetImageResource(Resource.Drawable.emg_heart);
            SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(this.Tag, FragmentTag.LineplotTag));
        }


        public void InvalidateFragment(TransformData[] data)
        {
        }

        public void SelfCheck()
        {
            // do nothing
        }
    }
}
