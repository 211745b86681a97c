// Part of the sensor SDK stand-in (the device): one simulated wireless sensor of a SimulatedDeviceSource, with the
// samples each of its inputs streams.
using System;
using System.Collections.Generic;
using DelsysAPI.Components.TrignoBT;

namespace DelsysAPI.Simulation
{
    public partial class SimulatedSensor : ISensorSignals
    {
        private readonly object mLock = new object();
        private readonly Dictionary<SimulatedInput, double[]> mSamples = new Dictionary<SimulatedInput, double[]>();
        private bool mIsIdentifying;

        internal SimulatedSensor(Guid id, string serialNumber, string sensorType, string firmware)
        {
            Id = id;
            SensorTrignoBtProperties properties = new SensorTrignoBtProperties
            {
                SensorType = sensorType,
                SerialNumber = serialNumber,
                FirmwareRevision = firmware
            };
            BatteryLevel = 1.0f;
            Component = new SensorTrignoBt(id, properties, this);
        }

        public Guid Id { get; private set; }

        /// <summary>The sensor as the SDK's scans report it (state, properties, configuration, channels).</summary>
        public SensorTrignoBt Component { get; private set; }

        /// <summary>Battery level from 0 to 1 that a battery query reports (default 1), or null for no answer.</summary>
        public float? BatteryLevel { get; set; }

        /// <summary>True while the app has asked the sensor to identify itself and not yet to go idle.</summary>
        public bool IsIdentifying
        {
            get
            {
                lock (mLock)
                {
                    return mIsIdentifying;
                }
            }
            set
            {
                lock (mLock)
                {
                    mIsIdentifying = value;
                }
            }
        }

        /// <summary>Sets the samples an input streams (NaN marks a lost sample). Returns this sensor.</summary>
        public SimulatedSensor SetSamples(SimulatedInput input, IEnumerable<double> samples)
        {
            if (samples == null)
            {
                throw new ArgumentNullException("samples");
            }
            lock (mLock)
            {
                mSamples[input] = new List<double>(samples).ToArray();
            }
            return this;
        }

        IList<double> ISensorSignals.GetSamples(SimulatedInput input)
        {
            lock (mLock)
            {
                double[] samples;
                return mSamples.TryGetValue(input, out samples) ? samples : null;
            }
        }
    }
}
