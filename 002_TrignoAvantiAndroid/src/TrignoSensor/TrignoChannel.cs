/*
 * Describes one sensor data channel: its identity, parent sensor, sampling rate, samples per
 * frame, unit label, value range and gain, plus optional trigger and transform settings. Both
 * constructors copy their arguments into private fields that are exposed only through getters.
 * Only the two index counters and FrameInterval can be changed after construction.
 */
using System;
using DelsysAPI.Pipelines;
using DelsysAPI.Utils;

namespace TrignoAvantiAndroid.TrignoSensor
{
    public class TrignoChannel
    {
        private Guid mChannelGuid;
        private string mChannelName;
        private Guid mParentGuid;
        private string mParentName;
        private double mFrequency;
        // the lastest/realtime index of channel it will be
        private int mChannelIndex;
        private TrignoChannelTypes mChannelType;
        
        private int mSamplePerFrame;
        
        private string mUnit;
       
        private VelleRel.TrignoTrigger.TrignoTriggerType? mTriggerType;

        private double mGain;
        private double mMinValue;
        private double mMaxValue;

        private VelleRel.TrignoTrigger.TransformChannelTypes mTransformChannelType;
        private int mRefIndex;

        /// <summary>
        /// The position of each label must equal the numeric value of the matching Units member,
        /// because the constructors index this array with Convert.ToInt32(unit). A value of 12 or
        /// more throws IndexOutOfRangeException.
        /// </summary>
        public static string[] UnitStrings = new[] { "V", "G", "uT", "dps", "degrees", "Quaternion", "QuaternionAccuracy", "Orientation", "OrientationAccuracy", "Hz", "%", "Steps"};
        public static string[] TypeStrings = new[] { "EMG", "ANALOG", "EMG RMS", "ArithmeticMean", "MedianFrequency", "ACC", "GYRO", "MAG", "ORIENTATION", "ACCURACY", "Debug" };

        /// <summary>
        /// Neither constructor sets this public field, so it stays 0 until a caller assigns it.
        /// </summary>
        public double FrameInterval = 0.0f;

        /// <summary>
        /// Builds a channel without trigger data. mTriggerType stays null, mTransformChannelType
        /// keeps its default enum value, and mRefIndex stays 0.
        /// </summary>
        public TrignoChannel(Guid channelGuid,
            string channelName, Guid parentGuid, 
            string parentName, int index, 
            double freq, int samplePerFrame, 
            TrignoChannelTypes type, Units unit,
            double min, double max, double gain
            )
        {
            this.mChannelGuid = channelGuid;
            this.mChannelName = channelName;
            this.mParentGuid = parentGuid;
            this.mParentName = parentName;
            this.mChannelIndex = index;
            this.mFrequency = freq;
            this.mSamplePerFrame = samplePerFrame;
            this.mChannelType = type;
            // The unit is stored as a display string rather than as the enum. For example, a Units
            // value of 2 picks "uT".
            this.mUnit = UnitStrings[Convert.ToInt32(unit)];
            this.mMinValue = min;
            this.mMaxValue = max;
            this.mGain = gain;

            // Both counters start at 0 so every new channel begins counting from scratch.
            DataIndexCounter = 0;
            DropDataIndexCounter = 0; ;
        }

        /// <summary>
        /// Same as the first constructor, but also stores the nullable trigger type, the transform
        /// channel type and the reference index.
        /// </summary>
        public TrignoChannel(Guid channelGuid,
            string channelName, Guid parentGuid,
            string parentName, int index,
            double freq, int samplePerFrame,
            TrignoChannelTypes type, Units unit,
            double min, double max, double gain, VelleRel.TrignoTrigger.TrignoTriggerType? triggerType,
            VelleRel.TrignoTrigger.TransformChannelTypes transformchanneltype, int refIndex)
        {
            this.mChannelGuid = channelGuid;
            this.mChannelName = channelName;
            this.mParentGuid = parentGuid;
            this.mParentName = parentName;
            this.mChannelIndex = index;
            this.mFrequency = freq;
            this.mSamplePerFrame = samplePerFrame;
            this.mRefIndex = refIndex;
            this.mChannelType = type;
            this.mUnit = UnitStrings[Convert.ToInt32(unit)];
            this.mMinValue = min;
            this.mMaxValue = max;
            this.mGain = gain;

            DataIndexCounter = 0;
            DropDataIndexCounter = 0;

            this.mTriggerType = triggerType;
            this.mTransformChannelType = transformchanneltype;
        }

        // refer to IndexOfTheSensor
        public int RefIndex { get { return mRefIndex; } }

        public VelleRel.TrignoTrigger.TrignoTriggerType? TriggerType { get { return mTriggerType; } }

        public VelleRel.TrignoTrigger.TransformChannelTypes TransformChannelType { get { return mTransformChannelType; } }

        public double MinValue { get { return mMinValue; } } 

        public double MaxValue { get { return mMaxValue; } }


        public Guid ParentGuid { get { return mParentGuid; } }

        public Guid ChannelGuid { get { return mChannelGuid; } }

        public string ParentName { get { return mParentName; } }

        public string ChannelName { get { return mChannelName; } } 

        public double Frequency { get { return mFrequency; } } 

        public int ChannelIndex { get { return mChannelIndex; } }

        public string Unit { get { return mUnit; } }

        public double Gain { get { return mGain; } }

        // should be linked with actual dataIndex received in one moment
        public int DataIndexCounter
        {
            get;
            set;
        }
        // this one help out to record the bad data
        public int DropDataIndexCounter 
        {
            get;
            set;
        }

        public TrignoChannelTypes Type { get { return mChannelType; } }

        public int SamplesPerFrame { get { return mSamplePerFrame; } }
    }
}
