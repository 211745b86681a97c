using TrignoAvantiAndroid.TrignoSensor;
using System.Collections.Generic;
using System;

namespace TrignoAvantiAndroid.Util
{
    /// <summary>
    /// All settings which should save after app closed
    /// </summary>
    public class UserSettings
    {   
        //default sensor setting
        public string _DefaultCyclicLocation { get; }
        /// <summary>
        /// Folder paths are read-only and set only in the constructor, so Reset leaves them
        /// unchanged.
        /// </summary>
        public string _DefaultCustomziedLocation { get; }
        public string _DefaultEMGRMSLocation { get; }
        public Dictionary<Guid, SensorSetting> _SensorItemDictionary { get; set; }
        public DateTime LastUpdateTime { get; set; }

        public FileRecord CurrentFileRecord //Current file user is selected
        {
            get;
            set;
        }
        // All file location and number of file exists at current directory
        public Dictionary<string, FileRecord> _FileRecordDictionary { get; set; }
        //if user should save data, default is true
        public bool IsSaveData { get; set; }
        // display pitch roll yaw in sensor browser, default is true
        public bool IsPitchRollYawDisplay { get; set; }
        // shwo Summary next to sensor setting, this is a press button, default is false
        public bool IsShowSummary { get; set; }

        public float CyclicThresholdRMS { get; set; }
        public float CyclicThresholdAcc { get; set; }
        public float CyclicThresholdGyro { get; set; }
        //rename session will make unwilling rename session when starting a new session, default is true.
        public bool IsRenameEnable { get; set; }
        // default is true
        public bool IsCountdownEnabled { get; set; }
        // light or dark display theme, default is light
        public bool IsLightTheme { get; set; } = true;
        // show EMG graphs as a share of the target, default is false
        public bool IsNormalizeEMGGraph { get; set; }
        // session folder the file browser opens, default is the EMG RMS folder
        public string _FavouriteDataLocation { get; set; } = AppGlobal.APP_DEFAULT_SESSION;
      
        public string language { get; set; }
        //Constructor
        public UserSettings()
        {
            // The default is overwritten at once, so LastUpdateTime always starts at the local
            // time of creation.
            LastUpdateTime = default(DateTime);
            LastUpdateTime = DateTime.Now;


            _DefaultEMGRMSLocation = AppGlobal.APP_RMS_FOLDER;
            _DefaultCyclicLocation = AppGlobal.APP_CYCLIC_FOLDER;
            _DefaultCustomziedLocation = AppGlobal.APP_CUSTOMIZED_FOLDER;

            CyclicThresholdRMS = AppGlobal.APP_THRESHOLD_RMS;
            CyclicThresholdAcc = AppGlobal.APP_THRESHOLD_ACC;
            CyclicThresholdGyro = AppGlobal.APP_THRESHOLD_GYRO;
            // A null language means no language has been chosen.
            language = null;
            IsSaveData = true;
            IsRenameEnable = true;
            IsPitchRollYawDisplay = true;
            IsShowSummary = false;
            IsCountdownEnabled = true;
            //set sensor default setting 
            _SensorItemDictionary = new Dictionary<Guid, SensorSetting>();


            // Session names are dictionary keys, so the three folder constants must differ or Add
            // throws.
            _FileRecordDictionary = new Dictionary<string, FileRecord>();
            FileRecord customziedRecord = new FileRecord(AppGlobal.APP_CUSTOMIZED_FOLDER);
            _FileRecordDictionary.Add(customziedRecord.SessionName, customziedRecord);
            FileRecord rmsRecord = new FileRecord(AppGlobal.APP_RMS_FOLDER);
            _FileRecordDictionary.Add(rmsRecord.SessionName, rmsRecord);
            FileRecord cyclicRecord = new FileRecord(AppGlobal.APP_CYCLIC_FOLDER);
            _FileRecordDictionary.Add(cyclicRecord.SessionName, cyclicRecord);
        }
        // This is going to happen when app open for first time, it will reset stored User Setting soul
        // This can happens when a update is add to current release version
        public void Reset()
        {
            // Reset restores thresholds and flags but leaves language, IsShowSummary, the file
            // records and CurrentFileRecord as they are, and drops every sensor setting.
            LastUpdateTime = default(DateTime);
            LastUpdateTime = DateTime.Now;
            CyclicThresholdRMS = AppGlobal.APP_THRESHOLD_RMS;
            CyclicThresholdAcc = AppGlobal.APP_THRESHOLD_ACC;
            CyclicThresholdGyro = AppGlobal.APP_THRESHOLD_GYRO;
            IsSaveData = true;
            IsRenameEnable = true;
            IsPitchRollYawDisplay = true;
            _SensorItemDictionary = new Dictionary<Guid, SensorSetting>();
            IsCountdownEnabled = true;
        }

    }
    //This class let user save the target save file location and save file name in settings.
    public class FileRecord
    {
        public string SessionName;
        /// <summary>
        /// Run numbering starts at 1 for a new session name.
        /// </summary>
        public int RunIndex = 1;
        public FileRecord(string name)
        {
            this.SessionName = name;
            this.RunIndex = 1;

        }

    }
}
