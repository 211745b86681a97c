// Stand-in for the sensor SDK's DelsysAPI.Configurations.Component.BTCompConfig: a wireless sensor's sample
// configuration (its analog channels, motion channels, frame interval and GPIO setting), set either by choosing one
// of the sensor's named sample modes or channel by channel. The app spells some enum values several ways; each
// spelling names the same value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DelsysAPI.Configurations.Component
{
    public partial class BTCompConfig
    {
        public enum AnalogChannel
        {
            Ch0 = 0,
            Ch1 = 1,
            Ch2 = 2,
            Ch3 = 3,
            ChOne = Ch0,
            ChTwo = Ch1,
            ChThree = Ch2,
            ChFour = Ch3
        }

        public enum Multiplex
        {
            /// <summary>The channel is the sensor's EMG (or other biopotential/analog front-end) input.</summary>
            Emg = 0,
            EMG = Emg,
            /// <summary>The channel carries an attached adapter's signal.</summary>
            ExtraSensor = 1,
            /// <summary>The channel carries sensor housekeeping data.</summary>
            ExtraData = 2
        }

        public enum OperationType
        {
            /// <summary>The channel streams its input as sampled.</summary>
            None = 0,
            Emg = None,
            Enabled = None,
            /// <summary>The channel streams the moving RMS of its input.</summary>
            RawAndRms = 2,
            EnumIntVal = 4,
            Rssi = 5,
            RF = 6
        }

        /// <summary>Number of analog channels a sensor configuration has.</summary>
        private const int AnalogChannelCount = 4;

        internal sealed class AnalogSetting
        {
            public int SamplesPerFrame;
            public int Bits;
            public Multiplex Mux;
            public OperationType Operation;
            public int RmsWindow;
            public int Extra;

            public AnalogSetting Copy()
            {
                return (AnalogSetting)MemberwiseClone();
            }
        }

        private AnalogSetting[] mAnalog;
        private int mAccSamplesPerFrame;
        private double mAccRange = 16;
        private int mGyroSamplesPerFrame;
        private double mGyroRange = 2000;
        private int mMagSamplesPerFrame;
        private int mOrientationSamplesPerFrame;
        private int mFrameIntervalMicroseconds = 15000;
        private int mConnectionSupervisionTimeout = 5000;
        private int mGpio = 3;
        private string mSampleKey = string.Empty;
        private string mSensorType;
        private int mVersion;

        public BTCompConfig()
        {
            mAnalog = new AnalogSetting[AnalogChannelCount];
            for (int i = 0; i < AnalogChannelCount; i++)
            {
                mAnalog[i] = new AnalogSetting();
            }
        }

        /// <summary>A sensor's own configuration: its sample modes are the ones of its type code.</summary>
        internal BTCompConfig(string sensorType) : this()
        {
            mSensorType = sensorType;
            List<string> modes = SampleModeCatalog.ModesFor(sensorType);
            if (modes.Count > 0)
            {
                SelectSampleMode(modes[0]);
            }
        }

        /// <summary>Changes each time the channel layout or ranges change.</summary>
        internal int Version
        {
            get { return mVersion; }
        }

        /// <summary>The sample modes this sensor offers ("name" or "name,option,option").</summary>
        public List<string> SampleModes
        {
            get { return SampleModeCatalog.ModesFor(mSensorType); }
        }

        /// <summary>The selected sample mode, or empty for a configuration set channel by channel.</summary>
        public string SampleKeyString
        {
            get { return mSampleKey; }
        }

        public int GPIO
        {
            get { return mGpio; }
        }

        /// <summary>True when the GPIO setting selects the wide EMG bandwidth (odd settings).</summary>
        public bool WideBW
        {
            get { return (mGpio & 1) == 1; }
        }

        /// <summary>True when the GPIO setting selects the low EMG input range (settings 2 and 3).</summary>
        internal bool IsLowRange
        {
            get { return (mGpio & 2) == 2; }
        }

        public int NumChannels
        {
            get { return AnalogChannelCount; }
        }

        public bool IsAccEnabled
        {
            get { return mAccSamplesPerFrame > 0; }
        }

        public bool IsGyroEnabled
        {
            get { return mGyroSamplesPerFrame > 0; }
        }

        public bool IsMagEnabled
        {
            get { return mMagSamplesPerFrame > 0; }
        }

        public bool IsOrientationEnabled
        {
            get { return mOrientationSamplesPerFrame > 0; }
        }

        internal double FrameInterval
        {
            get { return mFrameIntervalMicroseconds / 1000000.0; }
        }

        internal int AccSamplesPerFrame
        {
            get { return mAccSamplesPerFrame; }
        }

        internal double AccRange
        {
            get { return mAccRange; }
        }

        internal int GyroSamplesPerFrame
        {
            get { return mGyroSamplesPerFrame; }
        }

        internal double GyroRange
        {
            get { return mGyroRange; }
        }

        internal int MagSamplesPerFrame
        {
            get { return mMagSamplesPerFrame; }
        }

        internal int OrientationSamplesPerFrame
        {
            get { return mOrientationSamplesPerFrame; }
        }

        internal AnalogSetting GetAnalog(int channel)
        {
            return mAnalog[channel];
        }

        /// <summary>Chooses one of the sensor's sample modes; false (and no change) for a mode it does not offer.</summary>
        public bool SelectSampleMode(string mode)
        {
            if (string.IsNullOrEmpty(mode) || !SampleModes.Contains(mode))
            {
                return false;
            }
            int gpio = mGpio;
            Clear();
            SampleModeCatalog.Apply(mode, this);
            mGpio = gpio;
            mSampleKey = mode;
            mVersion++;
            return true;
        }

        /// <summary>Takes over a configuration set channel by channel.</summary>
        public bool SelectSampleConfig(BTCompConfig config)
        {
            if (config == null)
            {
                return false;
            }
            for (int i = 0; i < AnalogChannelCount; i++)
            {
                mAnalog[i] = config.mAnalog[i].Copy();
            }
            mAccSamplesPerFrame = config.mAccSamplesPerFrame;
            mAccRange = config.mAccRange;
            mGyroSamplesPerFrame = config.mGyroSamplesPerFrame;
            mGyroRange = config.mGyroRange;
            mMagSamplesPerFrame = config.mMagSamplesPerFrame;
            mOrientationSamplesPerFrame = config.mOrientationSamplesPerFrame;
            mFrameIntervalMicroseconds = config.mFrameIntervalMicroseconds;
            mConnectionSupervisionTimeout = config.mConnectionSupervisionTimeout;
            mGpio = config.mGpio;
            mSampleKey = config.mSampleKey;
            mVersion++;
            return true;
        }

        public void SetGPIO(int gpio)
        {
            if (gpio < 0 || gpio > 3)
            {
                throw new ArgumentOutOfRangeException("gpio", "GPIO setting must be 0 to 3");
            }
            if (mGpio != gpio)
            {
                mGpio = gpio;
                mVersion++;
            }
        }

        /// <summary>True when the mode (or its group name, the text before the first comma) streams EMG, whose bandwidth can be chosen.</summary>
        public bool IsWideBW(string mode)
        {
            if (string.IsNullOrEmpty(mode))
            {
                return false;
            }
            string key = mode.Split(',')[0];
            return SampleModes.Any(m => m.Split(',')[0] == key && SampleModeCatalog.HasEmgInput(m));
        }

        public void SetAnalogChanConfiguration(AnalogChannel channel, int samplesPerFrame, int bits, Multiplex multiplex, OperationType operation)
        {
            SetAnalogChanConfiguration(channel, samplesPerFrame, bits, multiplex, operation, 0, 0);
        }

        /// <summary>Sets one analog channel: samples per frame (0 switches it off), bits, what it carries, what it streams,
        /// the RMS window in samples (0: a tenth of a second) and one more setting kept as given.</summary>
        public void SetAnalogChanConfiguration(AnalogChannel channel, int samplesPerFrame, int bits, Multiplex multiplex, OperationType operation, int rmsWindow, int extra)
        {
            int index = (int)channel;
            if (index < 0 || index >= AnalogChannelCount)
            {
                throw new ArgumentOutOfRangeException("channel");
            }
            if (samplesPerFrame < 0)
            {
                throw new ArgumentOutOfRangeException("samplesPerFrame");
            }
            mAnalog[index] = new AnalogSetting
            {
                SamplesPerFrame = samplesPerFrame,
                Bits = bits,
                Mux = multiplex,
                Operation = operation,
                RmsWindow = rmsWindow,
                Extra = extra
            };
            mSampleKey = string.Empty;
            mVersion++;
        }

        /// <summary>Sets the accelerometer: samples per frame (0 switches it off), then bits and four more settings kept as given.</summary>
        public void SetAccConfiguration(int samplesPerFrame, int bits, int setting1, int setting2, int setting3, int setting4)
        {
            SetAccConfiguration(samplesPerFrame, bits, setting1, setting2, setting3, setting4, 0);
        }

        public void SetAccConfiguration(int samplesPerFrame, int bits, int setting1, int setting2, int setting3, int setting4, int setting5)
        {
            mAccSamplesPerFrame = Math.Max(0, samplesPerFrame);
            mSampleKey = string.Empty;
            mVersion++;
        }

        /// <summary>Sets the gyroscope: samples per frame (0 switches it off), then bits and four more settings kept as given.</summary>
        public void SetGyroConfiguration(int samplesPerFrame, int bits, int setting1, int setting2, int setting3, int setting4)
        {
            SetGyroConfiguration(samplesPerFrame, bits, setting1, setting2, setting3, setting4, 0);
        }

        public void SetGyroConfiguration(int samplesPerFrame, int bits, int setting1, int setting2, int setting3, int setting4, int setting5)
        {
            mGyroSamplesPerFrame = Math.Max(0, samplesPerFrame);
            mSampleKey = string.Empty;
            mVersion++;
        }

        /// <summary>Sets the magnetometer: samples per frame (0 switches it off), bits and one more setting.</summary>
        public void SetMagConfiguration(int samplesPerFrame, int bits, int setting1)
        {
            mMagSamplesPerFrame = Math.Max(0, samplesPerFrame);
            mSampleKey = string.Empty;
            mVersion++;
        }

        /// <summary>Sets the orientation (quaternion) output: samples per frame (0 switches it off), bits and one more setting.</summary>
        public void SetOrientationConfiguration(int samplesPerFrame, int bits, int setting1)
        {
            mOrientationSamplesPerFrame = Math.Max(0, samplesPerFrame);
            mSampleKey = string.Empty;
            mVersion++;
        }

        public void SetConnectionSupervisionTimeout(int milliseconds)
        {
            mConnectionSupervisionTimeout = milliseconds;
        }

        /// <summary>Sets the frame interval in microseconds.</summary>
        public void SetFrameInterval(int microseconds)
        {
            if (microseconds <= 0)
            {
                throw new ArgumentOutOfRangeException("microseconds");
            }
            mFrameIntervalMicroseconds = microseconds;
            mSampleKey = string.Empty;
            mVersion++;
        }

        /// <summary>True when this is a sensor's configuration and it streams at least one channel.</summary>
        public bool IsComponentAvailable()
        {
            if (mSensorType == null)
            {
                return false;
            }
            for (int i = 0; i < AnalogChannelCount; i++)
            {
                if (IsChannelAvailable(i))
                {
                    return true;
                }
            }
            return IsAccEnabled || IsGyroEnabled || IsMagEnabled || IsOrientationEnabled;
        }

        public bool IsChannelAvailable(int channel)
        {
            return channel >= 0 && channel < AnalogChannelCount && mAnalog[channel].SamplesPerFrame > 0;
        }

        /// <summary>What an analog channel streams: 0 its input as sampled, 2 the RMS of its input.</summary>
        public int GetChanOperationType(int channel)
        {
            return (int)GetChanOperationTypeEnum(channel);
        }

        public OperationType GetChanOperationTypeEnum(int channel)
        {
            if (channel < 0 || channel >= AnalogChannelCount)
            {
                throw new ArgumentOutOfRangeException("channel");
            }
            return mAnalog[channel].Operation;
        }

        /// <summary>Number of data channels an analog channel gives (1 when it is on, 0 when it is off).</summary>
        public int GetChanMultiplex(int channel)
        {
            return IsChannelAvailable(channel) ? 1 : 0;
        }

        // Used by the sample-mode catalog.
        internal void SetMotionRanges(double accRange, double gyroRange)
        {
            mAccRange = accRange;
            mGyroRange = gyroRange;
        }

        private void Clear()
        {
            for (int i = 0; i < AnalogChannelCount; i++)
            {
                mAnalog[i] = new AnalogSetting();
            }
            mAccSamplesPerFrame = 0;
            mGyroSamplesPerFrame = 0;
            mMagSamplesPerFrame = 0;
            mOrientationSamplesPerFrame = 0;
            mAccRange = 16;
            mGyroRange = 2000;
        }
    }
}
