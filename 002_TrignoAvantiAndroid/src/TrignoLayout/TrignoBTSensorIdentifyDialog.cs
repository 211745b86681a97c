/*
 * Lets the user edit one sensor's alias name. Each keystroke is written straight into the shared
 * SensorItem, and the alias captured at construction is restored on Cancel. Save raises
 * OnSaveIdentify, refreshes the stored settings of every sensor in the global list, and writes
 * them to Setting.json in the app's files directory. Both buttons dismiss the dialog. A dialog
 * built without an activity dismisses itself as soon as its view is requested.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using static Android.Views.View;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoSensor;
using Android.Text;
using TrignoAvantiAndroid.Util;
using System.IO;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// Passed to OnSaveIdentify: the index given to the dialog, the sensor's alias at that moment
    /// (null when blank), and the sensor's ID.
    /// </summary>
    public class OnIdentifySaveEventArgs : EventArgs
    {
        private string mAliasName = null;
        private int mIndex;
        private Guid mID;

        public Guid ID
        {
            get { return mID; }
        }

        public string AliasName
        {
            get { return mAliasName; }
        }

        public int Index
        {
            get { return mIndex; }
        }

        public OnIdentifySaveEventArgs(int index, string name, Guid id)
        {
            mAliasName = name;
            mIndex = index;
            mID = id;
        }
    }

    class TrignoBTSensorIdentifyDialog : DialogFragment
    {
        //Layout        
        private Button mSaveSettingButton;
        private Button mCancelSettingButton;
        private Activity mMainActivity;
        private string mUUID;
        private Guid mSensorID;
        private static string PACKAGE_NAME;
        private SensorItem mSensorItem;
        private int mIndex;
        /// <summary>
        /// Snapshot of the alias before editing. Cancel needs it because TextChanged has already
        /// overwritten the live value.
        /// </summary>
        private string mAliasNameBefore;
        public EditText mAliasNameEditText;

        public event EventHandler<OnIdentifySaveEventArgs> OnSaveIdentify;

        protected string AliasNameString
        {
            get { return mAliasNameEditText.Text; }
        }

        /// <summary>
        /// Android uses this constructor when it re-creates a fragment. It leaves mMainActivity
        /// null, which OnCreateView checks.
        /// </summary>
        public TrignoBTSensorIdentifyDialog()
        {
        }

        public TrignoBTSensorIdentifyDialog(Activity context, SensorItem sensorItem, int index)
        {
            mSensorItem = sensorItem;
            mAliasNameBefore = sensorItem.AliasName;
            mMainActivity = context;
            PACKAGE_NAME = mMainActivity.PackageName;
            mIndex = index;
            mSensorID = sensorItem.SensorID;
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

            // Replaces the dialog window's default background with a transparent one, so only the
            // inflated layout draws.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));

            View view = inflater.Inflate(Resource.Layout.BluetoothSensorIdentifyDialog, container, false);

            mAliasNameEditText = view.FindViewById<EditText>(Resource.Id.AliasNameEditText);
            mAliasNameEditText.TextChanged += MAliasNameEditText_TextChanged;

            mSaveSettingButton = view.FindViewById<Button>(Resource.Id.SaveSettingButton);
            mSaveSettingButton.Click += MSaveSettingButton_Click;

            mCancelSettingButton = view.FindViewById<Button>(Resource.Id.CancelSettingButton);
            mCancelSettingButton.Click += MCancelSettingButton_Click;

            // Setting Text here fires TextChanged, which writes the same alias back. A null alias
            // leaves the box empty.
            if (mSensorItem.AliasName != null)
            {
                mAliasNameEditText.Text = mSensorItem.AliasName;

            }

            return view;
        }

        private void MAliasNameEditText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank input is stored as null, never as an empty string. For example, typing "   "
            // sets AliasName to null.
            if (string.IsNullOrEmpty(e.Text.ToString()) || string.IsNullOrWhiteSpace(e.Text.ToString()))
            {
                mSensorItem.AliasName = null;
                return;
            }
            mSensorItem.AliasName = e.Text.ToString();
        }

        /// <summary>
        /// Drops the edit: the alias goes back to what it was, nothing is written, and listeners
        /// still hear of the close, so the sensor leaves identify mode.
        /// </summary>
        private void MCancelSettingButton_Click(object sender, EventArgs e)
        {
            mSensorItem.AliasName = mAliasNameBefore;
            OnSaveIdentify?.Invoke(this, new OnIdentifySaveEventArgs(mIndex, mSensorItem.AliasName, mSensorID));
            Dismiss();
        }

        private void MSaveSettingButton_Click(object sender, EventArgs e)
        {
            // The event fires before the file is written. If SaveSetting throws, listeners have
            // still been told, but Dismiss is not reached.
            OnSaveIdentify?.Invoke(this, new OnIdentifySaveEventArgs(mIndex, mSensorItem.AliasName, mSensorID));

            SaveSetting();
            Dismiss();
        }

        private void SaveSetting()
        {
            string fileDir = Android.App.Application.Context.FilesDir.AbsolutePath;
            string filePath = System.IO.Path.Combine(fileDir, "Setting.json");
            AppSettingWritter mAppSettingWritter = new AppSettingWritter(filePath);

            // This check runs after the event has fired. A missing AppSetting throws, and the
            // dialog stays open.
            if (TrignoGlobal.Singleton.Instance.AppSetting == null)
            {
                throw new System.Exception("Invalid app setting");
            }
            // Every sensor in SensorList is re-snapshotted into a new SensorSetting, not just the
            // edited one. Dictionary entries for sensors absent from the list are kept.
            foreach (SensorItem sensorItem in TrignoGlobal.Singleton.Instance.SensorList)
            {
                if (TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary.ContainsKey(sensorItem.SensorID))
                {
                    TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary[sensorItem.SensorID] = new SensorSetting(sensorItem);
                }
                else
                {
                    TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary.Add(sensorItem.SensorID, new SensorSetting(sensorItem));
                }
            }

            // Stamps the settings with the local time before they are written.
            TrignoGlobal.Singleton.Instance.AppSetting.LastUpdateTime = DateTime.Now;
            mAppSettingWritter.SaveSetting(TrignoGlobal.Singleton.Instance.AppSetting);
            // Close is only reached when SaveSetting returns without throwing.
            mAppSettingWritter.Close();           
        }

        #region FragmentProperties
        /// <summary>
        ///  Fragment properties
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Android requires window features to be requested before content is set. That is why
            // this call comes before base.OnActivityCreated.
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            this.Dialog.Window.Attributes.WindowAnimations = Resource.Style.EMGDetail_DialogFragment_Style;
        }
        #endregion
    }
}
