/*
 * Holds process-wide shared state: the pipeline, the component and transform managers, the file
 * handle, the sensor lists, per-sensor settings, user settings and the file browser's filter. The
 * one instance is created on the first read of Instance and lives for the process. Fragments such
 * as BarPlotFragment look up SensorItems here by SensorID and write changes, such as MVCRatio,
 * straight back into these shared objects.
 */
using System.Collections.Generic;
using DelsysAPI.Contracts;
using DelsysAPI.DelsysDevices;
using DelsysAPI.Pipelines;
using VelleRel.TrignoTransform;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoTrigger;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoGlobal
{
    public class Singleton
    {
        private static Singleton instance;
        private Pipeline mPipeline;
        ITrignoBtManager mCompManager;
        ITransformManager mTransManager;
        IFileThing mFileHandle;
        /// <summary>
        /// Starts empty rather than null, so lookups made before any assignment find nothing
        /// instead of throwing.
        /// </summary>
        List<SensorItem> mSensorList = new List<SensorItem>();
        /// <summary>
        /// Enumerates settings in the key order of the default string comparer.
        /// </summary>
        SortedDictionary<string, SensorSetting> mSensorDictionary = new SortedDictionary<string, SensorSetting>();
        UserSettings mUserSetting;
        /// <summary>
        /// The default filter lists only files matching "*.shpf".
        /// </summary>
        string mCurrentFileFilter = "*.shpf";

        /// <summary>
        /// Starts at 3 unless changed.
        /// </summary>
        public int CountDownSeconds { get; set; } = 3;

        /// <summary>
        /// Whether the file browser lists PDF reports; toggled by its PDF button.
        /// </summary>
        public bool IsShowPDF { get; set; }

        /// <summary>
        /// Private, so Instance is the only way to obtain the object.
        /// </summary>
        private Singleton()
        { }

        public static Singleton Instance
        {
            // Creates the instance on the first read and returns the same one afterwards.
            get { if (instance == null) { instance = new Singleton(); } return instance; }
        }

        public string CurrentFileFilter
        {
            get { return mCurrentFileFilter; }
            set { mCurrentFileFilter = value; }
        }

        public SummaryTemplate _SummaryTemplate { get; set; }

        public Pipeline _Pipeline
        {
            get
            {
                return mPipeline;
            }
            set
            {
                this.mPipeline = value;
            }
        }

        public ITrignoBtManager _ComponentManager
        {
            get
            {
                return mCompManager;
            }
            set
            {
                mCompManager = value;
            }
        }

        public ITransformManager _TransformManager
        {
            get
            {
                return mTransManager;
            }
            set
            {
                mTransManager = value;
            }
        }

        public IFileThing _FileHandle
        {
            get
            {
                return mFileHandle;
            }
            set
            {
                mFileHandle = value;
            }
        }

        public List<SensorItem> SensorList
        {
            get
            {
                return mSensorList;
            }
            set
            {
                // Replaces the list outright; code still holding the old list reference keeps
                // reading the old contents.
                mSensorList = value;
            }
        }
        /// <summary>
        /// Has no initializer, so it is null until something assigns it.
        /// </summary>
        public Dictionary<string, TransformInfo> TransformInfoDict{get;set;}

        /// <summary>
        /// The motion sensors shown by SensorCustomAdapterMotion.
        /// </summary>
        public List<SensorItem> SensorMotionList { get; set; } = new List<SensorItem>();

        public SortedDictionary<string, SensorSetting> SensorDictionary
        {
            get
            {
                return mSensorDictionary;
            }
            set
            {
                // Replaces the dictionary outright, the same way the SensorList setter does.
                mSensorDictionary = value;
            }
        }

        public string DelsysAPIVersion { get; set; }
        public string AvantiAppVersion { get; set; }

        public UserSettings AppSetting
        {
            get
            {
                return mUserSetting;
            }
            set
            {
                mUserSetting = value;
            }
        }

    }
}
