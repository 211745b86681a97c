/*
 * Runs the app settings screen. Each switch reads and writes a flag on the shared
 * Singleton.Instance.AppSetting object, and its label is updated to match. UpdateUI copies those
 * flags back into the controls. It runs when the view is created and again each time the fragment
 * is un-hidden, so changes made elsewhere show up. Wiping app data and resetting settings are both
 * gated behind confirmation dialogs. The language spinner stores the picked locale and asks for a
 * restart. The fragment talks to the host activity through its public events and subscribes to the
 * activity's task and scan events while attached.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoAdapter;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.Util;
using static TrignoAvantiAndroid.Util.AppGlobal;
using Android.Database;
using Android.Content.PM;
using System.Linq;
using DelsysAPI.Pipelines;
using DelsysAPI.Channels;
using System.Text;
using System.IO;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using Java.IO;
using Android.Net;
using static TrignoAvantiAndroid.Util.DeviceInformation;

namespace TrignoAvantiAndroid.TrignoFragment
{

    /// <summary>
    /// Settings page hosted by TopActivity. As an IMajorFragment it is identified by its fragment
    /// Tag and reports hide, show, save-data and navigation changes through events rather than by
    /// calling the activity directly.
    /// </summary>
    public class AppSettingFragment : Android.Support.V4.App.Fragment, IMajorFragment
    {
        private readonly object DataTransmitLock = new object();
        private TopActivity mActivity;
        /// <summary>
        /// Static, so it holds the package name of the most recently attached host and is shared by
        /// every instance of this fragment.
        /// </summary>
        private static String PACKAGE_NAME;

        // This fragment manages the following controls
        private Button mHomeButton;
        private Button mCleanDataButton;
        private Button mCleanCacheButton;
        private TextView mEnableSaveData;
        private Switch mSaveDataSwitch;
        private TextView mTxtAvailableStorage;
        private TextView mtxtdisplayNormalization;
        private Switch mNormalizeEMGgraph;
        private Switch mRenameDataSwitch;
        private TextView mTxtRenameFile;
        private TextView mTxtDisplayOrientation;
        private Switch mDisplayOrientationSwitch;
        private TextView mTxtShowData;
        private Switch mShowDataSwitch;
        private TextView mTxtShowsTheme;
        private Switch mChangeThemeSwitch;
        private TextView mTxtAppVersion;
        private TextView mTxtDelsysAPIVersion;
        private DeviceInformation mDeviceInformation;
        private ListView mSettingListView;
        private List<SettingOption> mSettingOptionList;
        /// <summary>
        /// Resolved once, when the type is first used, to the public Downloads directory; OnResume
        /// copies its path into _RootPath.
        /// </summary>
        private static readonly Java.IO.File _pathFile = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
        /// <summary>
        /// Set from _pathFile on every OnResume.
        /// </summary>
        private string _RootPath;
        private string _CurrentPath;
        /// <summary>
        /// Request code passed to StartActivityForResult in ShareFile; OnActivityResult only reacts
        /// to results that carry this code.
        /// </summary>
        private readonly int SEND_REQUEST_CODE = 2;
        /// <summary>
        /// Checked by MHomeButton_Click: when true, leaving the page is refused with a toast.
        /// </summary>
        private bool mStartFlag = false;
        private bool mAvailableFlag; // valid SD card available
        private Spinner mLanguageSpinner;
        /// <summary>
        /// Counts spinner selection events so that MLanguageSpinner_ItemSelected can ignore the
        /// first one.
        /// </summary>
        private int flag = 0;
        private TextView title;
        private TextView helpMessage;
        private ImageView image;
        /// <summary>
        /// Position of the saved language in Languages.locale, applied to the spinner in
        /// OnCreateView.
        /// </summary>
        private int index;

        /* For communicate with main activity */
        public event EventHandler<OnSaveDataChangeEventArgs> SaveDataChange;
        /// <summary>
        /// Raised by MHomeButton_Click to ask the host to replace this page with the home page.
        /// </summary>
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        /// <summary>
        /// Raised from OnHiddenChanged when the fragment becomes visible again, after UpdateUI has
        /// refreshed the controls.
        /// </summary>
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;

        /// <summary>
        /// Uses the Android fragment Tag as the identity the host needs for IMajorFragment.
        /// </summary>
        public String MajorFragmentTag { get { return this.Tag; } }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);

            // The host must be a TopActivity; any other activity makes this cast throw
            // InvalidCastException.
            this.mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;

            // These handlers are added on every attach and removed in OnDetach, so the activity
            // does not keep a reference to this fragment.
            mActivity.TaskStart += MActivity_TaskStart;
            mActivity.TaskComplete += MActivity_TaskComplete;
            mActivity.ScanComplete += MActivity_ScanComplete;

        }

        public override void OnDetach()
        {
            if (mActivity != null)
            {
                mActivity.TaskStart -= MActivity_TaskStart;
                mActivity.TaskComplete -= MActivity_TaskComplete;
                mActivity.ScanComplete -= MActivity_ScanComplete;
            }
            base.OnDetach();
        }

        /// <summary>
        /// These three handlers do nothing yet, but they are the targets that OnAttach subscribes
        /// and OnDetach unsubscribes, so they must stay in step with those calls.
        /// </summary>
        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e) { }

        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e) { }

        private void MActivity_TaskStart(object sender, TaskStartEventArgs e) { }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false for attachToRoot returns the inflated view unattached, because the
            // fragment manager adds it to the container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_appsetting, container, false);

            // Binding
            mTxtAppVersion = view.FindViewById<TextView>(Resource.Id.txtAppVersion);
            mTxtDelsysAPIVersion = view.FindViewById<TextView>(Resource.Id.txtDelsysAPIVersion);


            mCleanDataButton = view.FindViewById<Button>(Resource.Id.CleanDataButton);
            mCleanDataButton.Click += MCleanDataButton_Click;

            mCleanCacheButton = view.FindViewById<Button>(Resource.Id.CleanCacheButton);
            mCleanCacheButton.Click += MCleanCacheButton_Click;


            mEnableSaveData = view.FindViewById<TextView>(Resource.Id.EnableSaveData);
            mSaveDataSwitch = view.FindViewById<Switch>(Resource.Id.SaveDataSwitch);
            mSaveDataSwitch.CheckedChange += MSaveDataSwitch_CheckedChange;

            mRenameDataSwitch = view.FindViewById<Switch>(Resource.Id.RenameDataSwitch);
            mRenameDataSwitch.CheckedChange += MRenameDataSwitch_CheckedChange;
            mTxtRenameFile = view.FindViewById<TextView>(Resource.Id.RenameData);


            mTxtDisplayOrientation = view.FindViewById<TextView>(Resource.Id.DisplayOrientation);
            mDisplayOrientationSwitch = view.FindViewById<Switch>(Resource.Id.DisplayOrientationSwitch);
            mDisplayOrientationSwitch.CheckedChange += MDisplayOrientationSwitch_CheckedChange;


            mShowDataSwitch = view.FindViewById<Switch>(Resource.Id.ShowDataSwitch);
            mTxtShowData = view.FindViewById<TextView>(Resource.Id.ShowData);
            mShowDataSwitch.CheckedChange += mShowDataSwitch_CheckedChange;

            mChangeThemeSwitch = view.FindViewById<Switch>(Resource.Id.ChangeThemeSwitch);
            mTxtShowsTheme = view.FindViewById<TextView>(Resource.Id.ShowThemes);
            mChangeThemeSwitch.CheckedChange += MChangeThemeSwitch_CheckedChange;
            mTxtAvailableStorage = view.FindViewById<TextView>(Resource.Id.SystemStorage);

            // Normalize
            mtxtdisplayNormalization = view.FindViewById<TextView>(Resource.Id.DisplayNormalization);
            mNormalizeEMGgraph = view.FindViewById<Switch>(Resource.Id.NormalizeEMGgraph);
            mNormalizeEMGgraph.CheckedChange += MNormalizeEMGgraph_CheckedChange;

            // Language setting
            mLanguageSpinner = view.FindViewById<Spinner>(Resource.Id.languageSpinner);
            // The dropdown shows the raw strings in Languages.locale, so a spinner position maps
            // directly to an index in that array.
            var adapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerDropDownItem, Languages.locale);
            mLanguageSpinner.ItemSelected += MLanguageSpinner_ItemSelected;
            mLanguageSpinner.Adapter = adapter;
          
            string[] arrLocale = TrignoGlobal.Languages.locale;

            try
            {
                // Picks the first locale entry containing the saved language string. For example,
                // a saved "en" matches any entry that contains "en". If the saved language is
                // null, Contains throws and the catch falls back to position 0.
                index = Array.FindIndex(arrLocale, x => x.Contains(TrignoGlobal.Singleton.Instance.AppSetting.language));
            }
            catch
            {
                index = 0;
            }
            // SetSelection raises ItemSelected, which is why MLanguageSpinner_ItemSelected skips
            // its first call.
            mLanguageSpinner.SetSelection(index);



            // Must run after every control above is bound, because UpdateUI writes to all of them.
            this.UpdateUI();
            return view;
        }

        private void MLanguageSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            // The first event comes from the spinner being filled and set to the stored language,
            // not from the user. Skipping it stops that event from rewriting the setting and
            // showing the restart toast. Every later call is treated as a user choice.
            if (flag == 0)
            {
                this.flag += 1;
                return;
            }

            {
         
                // The stored value is the full locale string shown in the spinner, which is the
                // same text that OnCreateView searches for with Contains.
                string item = ((sender as Spinner).GetItemAtPosition(e.Position)).ToString();
                Singleton.Instance.AppSetting.language = item;

                // The new language is only saved here and not applied, so the user is told to
                // restart the app.
                Toast.MakeText(mActivity, GetString(Resource.String.restart), ToastLength.Long).Show();
            }

        }

        /// <summary>
        /// Builds a non-cancelable dialog with a single confirm button that relaunches the app
        /// through its launch intent. It reuses the telling_message layout and strips out the image
        /// and the second text view.
        /// </summary>
        private void DisplayRestartDialogBox()
        {
            View view = LayoutInflater.From(mActivity).Inflate(Resource.Layout.telling_message, null);

            title = view.FindViewById<TextView>(Resource.Id.text1);
            helpMessage = view.FindViewById<TextView>(Resource.Id.text2);
            image = view.FindViewById<ImageView>(Resource.Id.imageView1);

            LinearLayout.LayoutParams titleLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                                                     ViewGroup.LayoutParams.WrapContent);
            titleLayout.SetMargins(20, 35, 0, 0);

            // A negative size is passed through unchanged to the platform text-size call.
            title.SetTextSize(Android.Util.ComplexUnitType.Dip, -1);
            helpMessage.SetTextSize(Android.Util.ComplexUnitType.Dip, 20);
            Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(mActivity);
            alert.SetView(view);
            title.SetText(mActivity.GetString(Resource.String.restart), TextView.BufferType.Normal);
            title.LayoutParameters = titleLayout;
            ((ViewGroup)image.Parent).RemoveView(image);
            ((ViewGroup)helpMessage.Parent).RemoveView(helpMessage);

            alert.SetCancelable(false).SetPositiveButton(GetString(Resource.String.confirm), delegate
            {
                // Gets the package's own launcher intent. NewTask and SingleTop are set so the
                // launch starts a task for the app and reuses an existing top instance.
                Android.Content.Intent i = mActivity.BaseContext.PackageManager.GetLaunchIntentForPackage(mActivity.BaseContext.PackageName);
                i.AddFlags(Android.Content.ActivityFlags.NewTask | Android.Content.ActivityFlags.SingleTop);
                StartActivity(i);
            });

            alert.Create().Show();
        }

        private void MChangeThemeSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Only the theme flag is stored here; this handler leaves any restyling of screens to
            // the code that reads IsLightTheme.
            Singleton.Instance.AppSetting.IsLightTheme = e.IsChecked;
            mTxtShowsTheme.Text = Singleton.Instance.AppSetting.IsLightTheme ? GetString(Resource.String.db_luminance_light) : GetString(Resource.String.db_luminance_dark);
        }

        private void mShowDataSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            Singleton.Instance.AppSetting.IsShowSummary = e.IsChecked;
            mTxtShowData.Text = Singleton.Instance.AppSetting.IsShowSummary ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);
        }

        private void MDisplayOrientationSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            Singleton.Instance.AppSetting.IsPitchRollYawDisplay = e.IsChecked;
            // These labels are fixed strings, unlike the other switches, which use string
            // resources.
            mTxtDisplayOrientation.Text = Singleton.Instance.AppSetting.IsPitchRollYawDisplay ? "Pitch/Roll/Yaw" : "Quaternion";
        }

        private void MNotificationButton_Click(object sender, EventArgs e)
        {
        }

        private void MRenameDataSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The log text reads "Data Save" even though this handler stores the rename flag.
            System.Console.WriteLine("Data Save ? :{0}", e.IsChecked);
            Singleton.Instance.AppSetting.IsRenameEnable = e.IsChecked;
            mTxtRenameFile.Text = Singleton.Instance.AppSetting.IsRenameEnable ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);
        }



        private void MSaveDataSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            System.Console.WriteLine("Data Save ? :{0}", e.IsChecked);
            Singleton.Instance.AppSetting.IsSaveData = e.IsChecked;

            mEnableSaveData.Text = Singleton.Instance.AppSetting.IsSaveData ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);

            // Only this switch notifies the host, so code tied to saving data can react at once
            // instead of waiting to read the setting later.
            SaveDataChange?.Invoke(this, new OnSaveDataChangeEventArgs(e.IsChecked));
        }

        private void MCleanDataButton_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mActivity);
            builder.SetTitle(GetString(Resource.String.warning));
            builder.SetMessage(GetString(Resource.String.beforeDeleteTxt));
            builder.SetPositiveButton(GetString(Resource.String.ok),
                                        (senderAlert, args) =>
                                        {
                                            // Deletes everything under AppGlobal.APP_ROOT_FOLDER,
                                            // including the folder itself, but only after the user
                                            // presses OK in the warning dialog.
                                            Java.IO.File aRoot = new Java.IO.File(AppGlobal.APP_ROOT_FOLDER);
                                            DeleteRecursive(aRoot);
                                        });
            builder.SetNegativeButton(GetString(Resource.String.cancel),
                                        (senderAlert, args) =>
                                        {
                                            //Nothing
                                        });
            builder.Create().Show();
        }

        private void MCleanCacheButton_Click(object sender, EventArgs e)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mActivity);
            builder.SetTitle(GetString(Resource.String.warning));
            builder.SetMessage(GetString(Resource.String.beforeCacheTxt));
            builder.SetPositiveButton(GetString(Resource.String.ok),
                                        (senderAlert, args) =>
                                        {
                                            // Resets the shared settings object. The switches on
                                            // this page show the new values the next time UpdateUI
                                            // runs, for example when the fragment is shown again.
                                            Singleton.Instance.AppSetting.Reset();
                                        });
            builder.SetNegativeButton(GetString(Resource.String.cancel),
                                     (senderAlert, args) =>
                                     {
                                         //Nothing
                                     });
            builder.Create().Show();

        }

        private async void MStorageButton_Click(object sender, EventArgs e)
        {
            // Awaits the full device information report; the result is stored only in a local
            // variable.
            DeviceInformation info = await DeviceInformation.GetDeviceInformation(mActivity);
        }

        private void UpdateUI()
        {
            // The lite query is used here for the available internal storage figure, which
            // FileUtils.SystemStorage then turns into display text.
            mDeviceInformation = DeviceInformation.GetLiteDeviceInformation(mActivity);

            mEnableSaveData.Text = Singleton.Instance.AppSetting.IsSaveData ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);

            mTxtAvailableStorage.Text = FileUtils.SystemStorage(mDeviceInformation.AvailableInternalStorage);

            mTxtRenameFile.Text = Singleton.Instance.AppSetting.IsRenameEnable ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);

            // Setting Checked to a value that differs from the switch's current state raises its
            // CheckedChange handler. That handler writes the same value back to the setting and
            // updates the label. For the save-data switch it also raises SaveDataChange.
            mDisplayOrientationSwitch.Checked = Singleton.Instance.AppSetting.IsPitchRollYawDisplay;

            mTxtDisplayOrientation.Text = Singleton.Instance.AppSetting.IsPitchRollYawDisplay ? "Pitch/Roll/Yaw" : "Quaternion";

            mRenameDataSwitch.Checked = Singleton.Instance.AppSetting.IsRenameEnable;

            mSaveDataSwitch.Checked = Singleton.Instance.AppSetting.IsSaveData;

            mTxtAppVersion.Text = "App Version: " + Singleton.Instance.AvantiAppVersion;

            mTxtDelsysAPIVersion.Text = "DelsysAPI Version: " + Singleton.Instance.DelsysAPIVersion;

            mShowDataSwitch.Checked = Singleton.Instance.AppSetting.IsShowSummary;

            mTxtShowData.Text = Singleton.Instance.AppSetting.IsShowSummary ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);

            mNormalizeEMGgraph.Checked = Singleton.Instance.AppSetting.IsNormalizeEMGGraph;

            mtxtdisplayNormalization.Text = Singleton.Instance.AppSetting.IsNormalizeEMGGraph ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);

            mChangeThemeSwitch.Checked = Singleton.Instance.AppSetting.IsLightTheme;

            mTxtShowsTheme.Text = Singleton.Instance.AppSetting.IsLightTheme ? GetString(Resource.String.db_luminance_light) : GetString(Resource.String.db_luminance_dark);
        }

        private void MNormalizeEMGgraph_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            Singleton.Instance.AppSetting.IsNormalizeEMGGraph = e.IsChecked;
            mtxtdisplayNormalization.Text = Singleton.Instance.AppSetting.IsNormalizeEMGGraph ? GetString(Resource.String.turn_on) : GetString(Resource.String.turn_off);
        }

        private void BacktoAppNotification()
        {
            Android.Content.Intent mainActvity = new Android.Content.Intent(mActivity, typeof(MainActivity));

            // OneShot means the pending intent can be used only once; tapping the notification
            // opens MainActivity.
            PendingIntent pendingIntent = PendingIntent.GetActivity(mActivity, 0, mainActvity, PendingIntentFlags.OneShot);

            // Instantiate the builder and set notification elements, including pending intent:
            Android.App.Notification notification = new Notification.Builder(mActivity)
                    .SetContentIntent(pendingIntent)
                    .SetContentTitle("Sample Notification")
                    .SetContentText("Hello World! This is my first notification!")
                    .SetSmallIcon(Resource.Drawable.icon_notification).Build();

            NotificationManager notificationManager = mActivity.GetSystemService(Context.NotificationService) as NotificationManager;

            // Both notification helpers post with id 0, so each new notification replaces the one
            // shown before it rather than adding another.
            notificationManager.Notify(0, notification);
        }



        private void TriggerNotification()
        {
            // Instantiate the builder and set notification elements:

            Android.App.Notification notification = new Notification.Builder(mActivity)
                    .SetContentTitle("Sample Notification")
                    .SetContentText("Hello World! This is my first notification!")
                    .SetSmallIcon(Resource.Drawable.icon_notification).Build();


            NotificationManager notificationManager = mActivity.GetSystemService(Context.NotificationService) as NotificationManager;

            notificationManager.Notify(0, notification);
        }

        /// <summary>
        /// Depth-first: a directory's children are deleted before the directory itself, because
        /// java.io.File.Delete does not remove a directory that still has entries.
        /// </summary>
        private void DeleteRecursive(Java.IO.File fileOrDirectory)
        {

            if (fileOrDirectory.IsDirectory)
            {
                Java.IO.File[] aFilesList = fileOrDirectory.ListFiles();
                foreach (Java.IO.File aChild in aFilesList)
                {
                    DeleteRecursive(aChild);
                }
            }
            // Runs for plain files and, once emptied, for directories too; a failed delete returns
            // false and is not checked.
            fileOrDirectory.Delete();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Refreshes _RootPath from the Downloads directory each time the fragment resumes.
            var path = _pathFile.AbsolutePath;
            _RootPath = path;
        }

        private void ShareFile()
        {
            // Opens a chooser for any openable content of any MIME type. The result comes back
            // through OnActivityResult under SEND_REQUEST_CODE.
            var shareIntent = new Android.Content.Intent(Android.Content.Intent.ActionGetContent);
            shareIntent.AddCategory(Android.Content.Intent.CategoryOpenable);
            shareIntent.SetType("*/*");
            this.StartActivityForResult(Android.Content.Intent.CreateChooser(shareIntent, "Sending files..."), SEND_REQUEST_CODE);
        }


        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == SEND_REQUEST_CODE)
            {
                // A result code of 0 equals Result.Canceled, which Android returns when the picker
                // is closed without a choice.
                if (resultCode == 0)
                {
                    System.Console.WriteLine("cancelled,  no folder selected");

                }
                else if (resultCode == (int)Result.Ok)
                {
                    System.Console.WriteLine("folder selected");
                }
            }

        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            // Hiding happens when the host switches to another page with hide/show rather than
            // replace. The host is told in both directions so it can track which page is visible.
            if (hidden)
            {
                System.Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                // Refreshes the controls before ShowFragment is raised, so listeners see the page
                // with current settings.
                this.UpdateUI();
                System.Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
            }
        }

        private void DisplayInfoMessage(string s)
        {
            // Builds a centered 40-unit black TextView with the given text; the view is not added
            // to any layout here.
            TextView message = new TextView(mActivity)
            {
                TextSize = 40
            };
            message.SetTextColor(Android.Graphics.Color.Black);

            RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams(
                RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);

            // This will provide offset to x and y coordinates of Button 
            lp.AddRule(LayoutRules.CenterHorizontal);
            lp.AddRule(LayoutRules.CenterVertical);
            message.LayoutParameters = lp;
            message.Text = s;
        }

        public void InvalidateFragment(TransformData[] someData)
        {

        }

        private void MHomeButton_Click(object sender, EventArgs e)
        {
            System.Console.WriteLine("home Button in AppSetting Fragment clicked");
            // mStartFlag blocks navigation away while it is set and shows the "please stop first"
            // message instead.
            if (this.mStartFlag)
            {
                Toast.MakeText(global::Android.App.Application.Context, mActivity.GetString(Resource.String.pleaseStopFirstTxt), ToastLength.Long).Show();
            }
            else
            {
                // Sends this fragment's Tag as the source and HomepageTag as the destination, so
                // the host knows which page to swap out and which to show.
                SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(this.Tag, FragmentTag.HomepageTag));
            }
        }

        public void SelfCheck()
        {

        }


    }
}
