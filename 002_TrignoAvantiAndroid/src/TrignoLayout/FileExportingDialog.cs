/*
 * Export dialog plus event argument types raised by it and by other screens. FileExportingDialog
 * is built with the owning activity, a default output name shown as a hint and the path of the
 * data file. Pressing Export puts the dialog in a busy state and raises OnFileExporting with the
 * chosen name and that path. The handler does the export and reports back through UpdateProgress
 * and FinishPackage, which may be called from any thread because both post their work to the UI
 * thread. FinishPackage turns Cancel into a Dismiss button, and the button's Tag decides whether
 * closing also raises OnFileExportingCancel.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// OnSignUp event: Returns this information
    /// </summary>
    public class OnSignUpEventArgs : EventArgs
    {
        private String mFirstName;
        public String FirstName { get { return mFirstName; } set { mFirstName = value; } }

        private String mEmail;
        public String Email { get { return mEmail; } set { mEmail = value; } }

        private String mPassword;
        public String Password { get { return mPassword; } set { mPassword = value; } }
        /// <summary>
        /// Assigns through the public setters, so any holder of these arguments can change all
        /// three values afterwards.
        /// </summary>
        public OnSignUpEventArgs(String firstName, String email, String password)
        {
            this.FirstName = firstName;
            this.Email = email;
            this.Password = password;
        }
    }
    public class FileExportingDialog : DialogFragment
    {
        private Button mExportButton;
        private Button mCancelButton;
        private TextView mProgressText;
        private TextView mFileNameEditText;
        private ProgressBar mProgressBar;
        private String mFileName;
        private String mdataFile;
        private Activity mMainActivity;
        private string mUUID;
        private Guid mSensorID;

        /// <summary>
        /// Static, so it holds the package name of whichever activity most recently built a
        /// FileExportingDialog.
        /// </summary>
        private static string PACKAGE_NAME;

        public event EventHandler<OnFileExportingCancelEventArgs> OnFileExportingCancel;

        public event EventHandler<OnFileExportingEventArgs> OnFileExporting;

        public event EventHandler OnDismissed;

        /// <summary>
        /// Parameterless constructor used when Android recreates the fragment; mMainActivity then
        /// stays null and OnCreateView dismisses the dialog.
        /// </summary>
        public FileExportingDialog()
        {
        }

        public FileExportingDialog(Activity context, string inputfilename, string datafile)
        {
            this.mMainActivity = context;
            FileExportingDialog.PACKAGE_NAME = mMainActivity.PackageName;
            this.mFileName = inputfilename;
            this.mdataFile = datafile;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Recreated by the system without its activity; close it.
            if (mMainActivity == null)
            {
                Dismiss();
                return null;
            }
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            var view = inflater.Inflate(Resource.Layout.export_setting_dialog, container, false);
            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.exportprogress_bar);
            mProgressText = view.FindViewById<TextView>(Resource.Id.exportstatus_txt);
            mProgressBar.Visibility = ViewStates.Invisible;


            mCancelButton = view.FindViewById<Button>(Resource.Id.export_cancel_button);
            mCancelButton.Click += MCancelSettingButton_Click;

            // The tag marks the button's role; FinishPackage changes it to Dismiss once the export
            // is done.
            mCancelButton.Tag = "Cancel";

            mProgressText.Text = "Export file as...";

            mFileNameEditText = view.FindViewById<TextView>(Resource.Id.outputFilename);
            mFileNameEditText.Hint = mFileName;

            mExportButton = view.FindViewById<Button>(Resource.Id.export_button);
            mExportButton.Text = GetString(Resource.String.export);
            mExportButton.Enabled = true;
            mExportButton.SetTextColor(Color.DodgerBlue);
            mExportButton.Click += MExportButton_Click;



            

            return view;
        }

        private void MExportButton_Click(object sender, EventArgs e)
        {

            // Uses the typed name, or the hint given to the constructor when the field is empty.
            // The Export button is disabled here, and nothing in this class enables it again;
            // FinishPackage also leaves it disabled.
            var tmpName = string.IsNullOrEmpty(mFileNameEditText.Text) ? mFileNameEditText.Hint : mFileNameEditText.Text;


            mProgressBar.Visibility = ViewStates.Visible;
            mProgressText.Text = "Exporting...";
            mExportButton.Enabled = false;
            mExportButton.SetTextColor(Resources.GetColor(Resource.Color.transparentblue));

            // The dialog does no export work itself; progress appears only when UpdateProgress and
            // FinishPackage are called.
            OnFileExporting?.Invoke(this, new OnFileExportingEventArgs(tmpName, mdataFile));
        }

        /// <summary>
        /// Cancel setting so this will just close the dialog.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">E.</param>
        private void MCancelSettingButton_Click(object sender, EventArgs e)
        {

            Button tmpBtn = sender as Button;
            // Tag reads Cancel until FinishPackage runs; after that this button only closes the
            // dialog and raises no cancel event.
            if (tmpBtn.Tag.Equals("Cancel"))
            {
                try
                {
                    // Exceptions thrown by cancel handlers are caught and dropped, so the dialog
                    // still closes.
                    OnFileExportingCancel?.Invoke(this, new OnFileExportingCancelEventArgs());
                }
                catch (Exception ex)
                {
                    //Be careful here might be crash
                }


                Dismiss();
            }
            else
            {
                //Just close the dialog
                Dismiss();
            }

            // Raised after Dismiss on both paths, passing the click's EventArgs through.
            OnDismissed?.Invoke(this, e);
          
        }

        public void UpdateProgress(String st)
        {

            // Posts to the UI thread so background callers can report status; the text becomes
            // Exporting... followed by a new line and st.
            mMainActivity.RunOnUiThread(() =>
            {
                mProgressText.Text = "Exporting...\n" + st;
            });
        }

        public void FinishPackage()
        {
            mMainActivity.RunOnUiThread(() =>
            {
                mProgressBar.Visibility = ViewStates.Invisible;
                mProgressText.Text = "Done";
                mExportButton.Enabled = false;
                mExportButton.SetTextColor(Resources.GetColor(Resource.Color.transparentblue));
                mCancelButton.Text = GetString(Resource.String.dismiss);
                mCancelButton.Tag = "Dismiss";


            });

        }


        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // RequestFeature has to run before the dialog's content is set, which happens during
            // base.OnActivityCreated, so this order is required; the animation style is applied
            // afterwards.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.Theme_Dialog_Animations;
        }

    }

    public class OnFileExportingCancelEventArgs : EventArgs
    {
        public OnFileExportingCancelEventArgs()
        {
        }
    }

    public class OnFileExportingEventArgs : EventArgs
    {
        private String _filename;
        private String _datafilePath;
        /// <summary>
        /// Carries the name chosen in the dialog and the data file path given to its constructor.
        /// </summary>
        public OnFileExportingEventArgs(String name, string datafilePath)
        {
            this._filename = name;
            this._datafilePath = datafilePath;
        }

        public String OutputFileName
        {
            get { return _filename; }
        }

        public string DataFilePath { get => _datafilePath; }
    }

}
