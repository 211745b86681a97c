// Stand-in for the sensor SDK's DelsysAPI.Components.TrignoBT: a wireless sensor found by a scan, its properties
// (type code, serial number, firmware, ...), its sample configuration and the data channels that configuration lays out.
using System;
using System.Collections.Generic;
using DelsysAPI.Channels.BT;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Simulation;
using DelsysAPI.Utils;

namespace DelsysAPI.Components.TrignoBT
{
    public partial class SensorTrignoBtProperties
    {
        /// <summary>Sensor type code, e.g. "14".</summary>
        public string SensorType { get; set; }

        /// <summary>Serial number as the sensor reports it (hexadecimal text).</summary>
        public string SerialNumber { get; set; }

        public string FirmwareRevision { get; set; }

        public string ManuName { get; set; }

        public string ModelName { get; set; }

        /// <summary>Battery voltage.</summary>
        public float Vbatt { get; set; }

        public int PowerOnCount { get; set; }

        public int PowerOnTimeSeconds { get; set; }
    }

    /// <summary>What a sensor measures: the samples each of its inputs streams.</summary>
    internal interface ISensorSignals
    {
        /// <summary>The samples given for an input, or null when none were given (the input then reads 0).</summary>
        IList<double> GetSamples(SimulatedInput input);

        /// <summary>Battery level from 0 to 1, or null when unknown.</summary>
        float? BatteryLevel { get; }

        /// <summary>Set while the sensor is asked to identify itself.</summary>
        bool IsIdentifying { get; set; }
    }

    public partial class SensorTrignoBt : Component
    {
        private readonly object mLock = new object();
        private List<ChannelBt> mChannels = new List<ChannelBt>();
        private int mChannelsVersion = -1;

        internal SensorTrignoBt(Guid id, SensorTrignoBtProperties properties, ISensorSignals signals)
            : base(id, "Sensor type " + properties.SensorType)
        {
            Properties = properties;
            Signals = signals;
            SensorConfiguration = new BTCompConfig(properties.SensorType);
        }

        public SensorTrignoBtProperties Properties { get; private set; }

        public BTCompConfig SensorConfiguration { get; private set; }

        /// <summary>The same configuration as SensorConfiguration.</summary>
        public BTCompConfig Configuration
        {
            get { return SensorConfiguration; }
        }

        internal ISensorSignals Signals { get; private set; }

        /// <summary>
        /// The data channels of the current configuration, in the order: enabled analog channels, then accelerometer X/Y/Z,
        /// gyroscope X/Y/Z, magnetometer X/Y/Z and orientation W/X/Y/Z/accuracy when enabled. The same channel objects
        /// are given back until the configuration changes.
        /// </summary>
        public List<ChannelBt> BtChannels
        {
            get
            {
                lock (mLock)
                {
                    if (mChannelsVersion != SensorConfiguration.Version)
                    {
                        mChannels = BuildChannels();
                        mChannelsVersion = SensorConfiguration.Version;
                    }
                    return new List<ChannelBt>(mChannels);
                }
            }
        }

        private List<ChannelBt> BuildChannels()
        {
            BTCompConfig config = SensorConfiguration;
            List<ChannelBt> channels = new List<ChannelBt>();
            double frame = config.FrameInterval;
            double emgRange = config.IsLowRange ? 0.0055 : 0.012;
            for (int i = 0; i < config.NumChannels; i++)
            {
                if (!config.IsChannelAvailable(i))
                {
                    continue;
                }
                BTCompConfig.AnalogSetting analog = config.GetAnalog(i);
                bool isRms = analog.Operation == BTCompConfig.OperationType.RawAndRms;
                ChannelBtType type = isRms ? ChannelBtType.EmgRms : (analog.Mux == BTCompConfig.Multiplex.EMG ? ChannelBtType.Emg : ChannelBtType.Analog);
                double min = isRms ? 0 : -emgRange;
                double max = emgRange;
                if (type == ChannelBtType.Analog)
                {
                    min = -5;
                    max = 5;
                }
                int window = analog.RmsWindow > 0 ? analog.RmsWindow : Math.Max(1, (int)Math.Round(0.1 * analog.SamplesPerFrame / frame));
                channels.Add(new ChannelBt(this, type, (SimulatedInput)((int)SimulatedInput.AnalogA + i), isRms, window,
                    frame, analog.SamplesPerFrame, Units.Volts, min, max));
            }
            if (config.IsAccEnabled)
            {
                AddAxes(channels, ChannelBtType.Acc, SimulatedInput.AccX, frame, config.AccSamplesPerFrame, Units.G, config.AccRange);
            }
            if (config.IsGyroEnabled)
            {
                AddAxes(channels, ChannelBtType.Gyro, SimulatedInput.GyroX, frame, config.GyroSamplesPerFrame, Units.DegreesPerSecond, config.GyroRange);
            }
            if (config.IsMagEnabled)
            {
                AddAxes(channels, ChannelBtType.Mag, SimulatedInput.MagX, frame, config.MagSamplesPerFrame, Units.MicroTesla, 4900);
            }
            if (config.IsOrientationEnabled)
            {
                int spf = config.OrientationSamplesPerFrame;
                for (int i = 0; i < 4; i++)
                {
                    channels.Add(new ChannelBt(this, ChannelBtType.Orientation, (SimulatedInput)((int)SimulatedInput.QuatW + i), false, 1,
                        frame, spf, Units.Quaternion, -1, 1));
                }
                channels.Add(new ChannelBt(this, ChannelBtType.OrientationAccuracy, SimulatedInput.QuatAccuracy, false, 1,
                    frame, spf, Units.QuaternionAccuracy, 0, 3));
            }
            return channels;
        }

        private void AddAxes(List<ChannelBt> channels, ChannelBtType type, SimulatedInput first, double frame, int samplesPerFrame, Units unit, double range)
        {
            for (int i = 0; i < 3; i++)
            {
                channels.Add(new ChannelBt(this, type, (SimulatedInput)((int)first + i), false, 1,
                    frame, samplesPerFrame, unit, -range, range));
            }
        }
    }
}
