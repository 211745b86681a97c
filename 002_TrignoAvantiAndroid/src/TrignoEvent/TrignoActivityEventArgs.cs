/*
 * Defines the EventArgs types passed with the app's events, covering trigger-card navigation,
 * fragment switching, scanning, recording and settings saves. Seven of them carry no data and only
 * mark that something happened. The rest take their values in the constructor and expose them
 * without public setters, except OnSettingSaveEventArgs, whose properties all have public setters.
 */
using System;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoSensor;
using VelleRel.TrignoTrigger;
using TrignoAvantiAndroid.TrignoInterface;

namespace TrignoAvantiAndroid.TrignoEvent
{
    // 代表 Trigger Settings 中的 Card UnInstall target_sensor 而產生之事件
    public class CardCloseEventArgs : EventArgs
    {
        public CardCloseEventArgs()
        {

        }        
    }

    // 代表 Trigger Settings 中尋找後一個 Card             
    public class CardNextEventArgs : EventArgs
    {
        public int Position { get; protected set; }
        /// <summary>
        /// pos is stored as given, with no range check against any card list.
        /// </summary>
        public CardNextEventArgs(int pos)
        {
            Position = pos;
        }
    }

    // 代表 Trigger Settings 中尋找前一個 Card                      
    public class CardPrevEventArgs : EventArgs
    {
        public int Position { get; protected set; }
        /// <summary>
        /// As with the next-card event, the position can only be replaced from this class or its
        /// subclasses.
        /// </summary>
        public CardPrevEventArgs(int pos)
        {
            Position = pos;
        }
    }

    // 代表 Trigger Settings 中資料變動的 Card TriggerInfo 更新
    public class CardUpdateEventArgs : EventArgs
    {
        public int Position { get; protected set; }
        public TrignoTriggerInfo UpdateTriggerInfo { get; protected set; }
        /// <summary>
        /// Neither value is checked, so ti may be null when it reaches handlers.
        /// </summary>
        public CardUpdateEventArgs(int pos, TrignoTriggerInfo ti)
        {
            UpdateTriggerInfo = ti;
            Position = pos;
        }
    }

    // 代表 工作開始 
    public class TaskStartEventArgs : EventArgs
    {
        public TaskStartEventArgs()
        {
        }
    }

    // 代表 工作結束 
    public class TaskCompleteEventArgs : EventArgs
    {
        public TaskCompleteEventArgs()
        {

        }
    }
    
    // 代表隱藏主畫面 
    public class OnHideFragmentEventArgs : EventArgs
    {
        private IMajorFragment currentFragment;
        public OnHideFragmentEventArgs(IMajorFragment frag)
        {
            currentFragment = frag;
        }

        /// <summary>
        /// Returns the fragment given to the constructor; with no setter it cannot change
        /// afterwards.
        /// </summary>
        public IMajorFragment HideMajorFragment {
            get { return this.currentFragment; }
        }
    }

    // 代表顯示主畫面
    public class OnShowFragmentEventArgs : EventArgs
    {
        private IMajorFragment currentFragment;
        public OnShowFragmentEventArgs(IMajorFragment frag)
        {
            currentFragment = frag;
        }

        public IMajorFragment ShowMajorFragment
        {
            get { return this.currentFragment; }
        }
    }

    // 代表切換主畫面
    public class OnSwitchFragmentEventArgs : EventArgs
    {
        private string destinationTag;
        private string sourceTag;

        /// <summary>
        /// Parameter order is source then destination; both tags are stored as given and exposed
        /// read-only.
        /// </summary>
        public OnSwitchFragmentEventArgs(string source, string dest)
        {
            sourceTag = source;
            destinationTag = dest;
        }

        public string SourceFragmentTag {
            get { return sourceTag; }
        }

        public string DestinationFragmentTag {
            get { return destinationTag; }
        }
    }
    
    // 代表掃描完成
    public class OnSensorScanCompleteEventArgs : EventArgs
    {
        public OnSensorScanCompleteEventArgs()
        {

        }
    }

    // 代表左拉抽屜關閉
    public class OnDrawerCloseEventArgs : EventArgs
    {
        public OnDrawerCloseEventArgs()
        {

        }
    }

    // 代表變動存檔變數
    public class OnSaveDataChangeEventArgs : EventArgs
    {
        // 存檔狀態變數
        private bool mIsDataSaved;

        /// <summary>
        /// isSave is the new saved state, which handlers read back through IsDataSaved.
        /// </summary>
        public OnSaveDataChangeEventArgs(bool isSave)
        {
            mIsDataSaved = isSave;
        }

        public bool IsDataSaved
        {
            get { return mIsDataSaved; }
        }
    }

    // 代表開始收錄資料
    public class RecordStartEventArgs : EventArgs
    {
        public RecordStartEventArgs()
        {

        }
    }

    // 代表結束收錄資料
    public class RecordStopEventArgs : EventArgs
    {
        public RecordStopEventArgs()
        {

        }
    }

    // 代表設定主畫面的 Go Setting Button 被按壓而產生的事件
    public class OnSettingSaveEventArgs : EventArgs
    {
        #region  取得收集資料
        // 識別碼資料
        private string mFirstName;
        public string FirstName
        {
            get { return mFirstName; }
            set { mFirstName = value; }
        }
        // 信箱資料
        private string mEmail;
        public string Email
        {
            get { return mEmail; }
            set { mEmail = value; }
        }
        // 密碼資料
        private string mPassword;
        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }
        // 感應器設定
        private SensorSetting mSensorSetting = new SensorSetting();
        public SensorSetting SensorSetting
        {
            get { return mSensorSetting; }
            set { mSensorSetting = value; }
        }
        #endregion

        /// <summary>
        /// The field starts as a new SensorSetting but is replaced by sensorSettingInput here, so
        /// passing null leaves SensorSetting null. FirstName, Email and Password stay null until a
        /// caller sets them.
        /// </summary>
        public OnSettingSaveEventArgs(SensorSetting sensorSettingInput) 
        {
            SensorSetting = sensorSettingInput;
        }
    }

    // 代表 Sensor View 的 Spinner 選項產生變動而觸發的事件
    public class OnSensorSettingSaveEventArgs : EventArgs
    {
        #region  取得收集資料
        // 序號
        private int mIndex;
        /// <summary>
        /// Index, AliasName and Mode have only getters, so the values are fixed once the event is
        /// built.
        /// </summary>
        public int Index
        {
            get { return mIndex; }
        }

        // AliasName
        private string mAliasName;
        public string AliasName
        {
            get { return mAliasName; }
        }

        // 模式
        private string mMode;
        public string Mode
        {
            get { return mMode; }
        }
        #endregion

        /// <summary>
        /// Argument order is index, mode, aliasName, which differs from the order of the properties
        /// above, so callers must pass mode second.
        /// </summary>
        public OnSensorSettingSaveEventArgs(int index, string mode, string aliasName ) 
        {
            mMode = mode;
            mIndex = index;
            mAliasName = aliasName;
        }
    }

    // 代表 SensorBodymap 拉近拉遠所產生的事件
    public class OnSensorBodymapSettingSaveEventArgs : EventArgs
    {
        #region  取得收集資料
        // 序號
        private int mIndex;
        public int Index
        {
            get { return mIndex; }
        }

        // AliasName
        private string mAliasName;
        public string AliasName
        {
            get { return mAliasName; }
        }

        // 模式
        private string mMode;
        public string Mode
        {
            get { return mMode; }
        }

        // Bodymap Matrix
        private Android.Graphics.Matrix mMatrix;
        public Android.Graphics.Matrix BodymapMatrix
        {
            get { return mMatrix; }
        }

        // Bodymap Location
        private Android.Graphics.PointF mLocation;
        public Android.Graphics.PointF BodymapLocation
        {
            get { return mLocation; }
        }

        // Bodymap Tag
        private int mBodyTag;
        public int BodymapTag
        {
            get { return mBodyTag; }
        }

        #endregion

        /// <summary>
        /// Takes the same first three arguments, in the same order, as
        /// OnSensorSettingSaveEventArgs, then the bodymap Matrix, PointF location and body tag. The
        /// Matrix and PointF objects are kept by reference, so later changes made by the sender
        /// show through to handlers.
        /// </summary>
        public OnSensorBodymapSettingSaveEventArgs(int index, string mode, string aliasName, Android.Graphics.Matrix matrix, Android.Graphics.PointF point, int bodytag)
        {
            mMode = mode;
            mIndex = index;
            mAliasName = aliasName;
            mMatrix = matrix;
            mLocation = point;
            mBodyTag = bodytag;
        }
    }

    // 代表 Trigger Settings 中修改過 TriggerInfo 而產生之事件 (如:來源改變、閥值改變...)    
    public class TriggerInfoEventArgs : EventArgs
    {
        // 用來存放修改過之 TriggerInfo
        public TrignoTriggerInfo SavedTriggerInfo { get; protected set; }
        /// <summary>
        /// The setter is protected, so only this class or a subclass can replace the trigger info
        /// after construction.
        /// </summary>
        public TriggerInfoEventArgs(TrignoTriggerInfo ti)
        {
            SavedTriggerInfo = ti;
        }
    }

}
