/*
 * Packaging dialog that shows progress while files are packaged, then lets the user upload the
 * result under a chosen name. It reuses the export_setting_dialog layout. Progress arrives through
 * UpdateProgress and FinishPackage, which post to the UI thread so background work may call them.
 * Upload raises OnFilePackaingUpload with the typed name, or the hint when the field is empty, and
 * Cancel raises OnFilePackaingCancel; both then dismiss the dialog.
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
    public class OnFilePackaingCancelEventArgs : EventArgs
    {
        public OnFilePackaingCancelEventArgs()
        {
        }
    }

    public class OnFilePackaingUploadEventArgs : EventArgs
    {
        private String filename;
        /// <summary>
        /// Carries only the output name picked in the dialog.
        /// </summary>
        public OnFilePackaingUploadEventArgs(String name)
        {
            this.filename = name;
        }

        public String OutputFileName
        {
            get { return filename; }
        }
    }

    class FilePackagingDialog : DialogFragment
    {
        private Button mUploadButton;
        private Button mCancelButton;
        private TextView mProgressText;
        private TextView mFileNameEditText;
        private ProgressBar mProgressBar;
        private String mFileName;
        private Activity mMainActivity;
        private string mUUID;
        private Guid mSensorID;

        private static string PACKAGE_NAME;

        public event EventHandler<OnFilePackaingCancelEventArgs> OnFilePackaingCancel;

        public event EventHandler<OnFilePackaingUploadEventArgs> OnFilePackaingUpload;

        /// <summary>
        /// Used when Android recreates the fragment; with no activity set, OnCreateView dismisses
        /// the dialog at once.
        /// </summary>
        public FilePackagingDialog()
        {
        }

        public FilePackagingDialog(Activity context, string inputfilename)
        {
            this.mMainActivity = context;
            // Static field, overwritten by each new dialog with its activity's package name.
            FilePackagingDialog.PACKAGE_NAME = mMainActivity.PackageName;
            this.mFileName = inputfilename;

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


            mCancelButton = view.FindViewById<Button>(Resource.Id.export_cancel_button);
            mCancelButton.Click += MCancelSettingButton_Click;


            // Starts at 0/0; later UpdateProgress calls replace everything after the first line
            // with the caller's text.
            mProgressText.Text = "Packaging...\n0/0";

            mFileNameEditText = view.FindViewById<TextView>(Resource.Id.outputFilename);
            mFileNameEditText.Hint = mFileName;

            mUploadButton = view.FindViewById<Button>(Resource.Id.export_button);
            // The button's enabled state comes from the layout here; FinishPackage enables it and
            // colours it BlueDL.
            mUploadButton.Click += MUploadButton_Click;
            return view;
        }

        private void MUploadButton_Click(object sender, EventArgs e)
        {

            // The typed name wins; an empty field falls back to the name passed to the
            // constructor, which is held as the hint.
            var tmpName = string.IsNullOrEmpty(mFileNameEditText.Text) ? mFileNameEditText.Hint : mFileNameEditText.Text;
            OnFilePackaingUpload?.Invoke(this, new OnFilePackaingUploadEventArgs(tmpName));

            // Dismissed right after the event is raised, so the upload itself runs outside this
            // dialog.
            this.Dismiss();
        }


        public void UpdateProgress(String st)
        {
            mMainActivity.RunOnUiThread(() =>
            {
                mProgressText.Text = "Packaging...\n" + st;
            });
        }

        public void FinishPackage()
        {
            mMainActivity.RunOnUiThread(() =>
            {

                mProgressText.Text = "Ready";
                mUploadButton.Enabled = true;
                mUploadButton.SetTextColor(Resources.GetColor(Resource.Color.BlueDL));


            });
        }

        #region MainSetting  and  PackManager
        /// <summary>
        /// Cancel setting so this will just close the dialog.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">E.</param>
        private void MCancelSettingButton_Click(object sender, EventArgs e)
        {

            // The cancel event is raised before Dismiss, so handlers run while the dialog is still
            // shown.
            this.OnFilePackaingCancel?.Invoke(this, new OnFilePackaingCancelEventArgs());

            this.Dismiss();
        }

        #endregion


        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Removing the title must come before base.OnActivityCreated, which sets the dialog's
            // content.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.Theme_Dialog_Animations;
        }

    }
}
