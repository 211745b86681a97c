// Part of the sensor SDK stand-in (the device): a simulated, already-licensed source of wireless sensors, built by a
// test from what the test gives it, and registered by the test with PipelineController.Instance.AddPipeline(...)
// before the app starts. Nothing in the app, a setting or an example creates it.
//
//     var source = new SimulatedDeviceSource();
//     source.AddSensor(id, "1A2B3C", "14", "1.2.3")
//           .SetSamples(SimulatedInput.AnalogA, emgVolts)       // EMG (or the adapter's analog input) A
//           .SetSamples(SimulatedInput.AccX, accG);
//     PipelineController.Instance.AddPipeline(source);
//
// Each input streams the samples given for it, one sample per sample of the channel that reads it, from the start of
// every collection; an input given nothing reads 0. An analog channel in an RMS sample mode streams the moving RMS of
// its input over the channel's RMS window (a tenth of a second of samples unless the configuration sets it). A NaN
// sample streams as lost data. A collection completes when an input that was given samples runs out.
using System;
using System.Collections.Generic;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.DelsysDevices;

namespace DelsysAPI.Simulation
{
    /// <summary>The inputs a simulated sensor measures.</summary>
    public enum SimulatedInput
    {
        AnalogA = 0,
        AnalogB = 1,
        AnalogC = 2,
        AnalogD = 3,
        AccX = 4,
        AccY = 5,
        AccZ = 6,
        GyroX = 7,
        GyroY = 8,
        GyroZ = 9,
        MagX = 10,
        MagY = 11,
        MagZ = 12,
        QuatW = 13,
        QuatX = 14,
        QuatY = 15,
        QuatZ = 16,
        QuatAccuracy = 17
    }

    public partial class SimulatedDeviceSource : IDelsysDevice
    {
        private readonly object mLock = new object();
        private readonly List<SimulatedSensor> mSensors = new List<SimulatedSensor>();
        private readonly List<string> mDebugLines = new List<string>();
        private double mTimeScale = 1.0;

        public SimulatedDeviceSource()
        {
            ScanDuration = TimeSpan.FromMilliseconds(200);
        }

        public SourceType SourceType
        {
            get { return SourceType.Trigno; }
        }

        /// <summary>The simulated source stands behind the licence check: it is already licensed.</summary>
        public bool IsLicensed
        {
            get { return true; }
        }

        /// <summary>How long one scan takes (default 0.2 s).</summary>
        public TimeSpan ScanDuration { get; set; }

        /// <summary>Pace of collection: 1 (default) is real time, 10 ten times as fast.</summary>
        public double TimeScale
        {
            get { return mTimeScale; }
            set
            {
                if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value))
                {
                    throw new ArgumentOutOfRangeException("value", "TimeScale must be positive");
                }
                mTimeScale = value;
            }
        }

        /// <summary>The sensors, in the order they were added.</summary>
        public IList<SimulatedSensor> Sensors
        {
            get
            {
                lock (mLock)
                {
                    return mSensors.AsReadOnly();
                }
            }
        }

        /// <summary>Debug lines the pipeline wrote through this source.</summary>
        public IList<string> DebugLines
        {
            get
            {
                lock (mLock)
                {
                    return new List<string>(mDebugLines);
                }
            }
        }

        /// <summary>Adds a sensor that every scan finds: its id, serial number (hexadecimal text), type code (e.g. "14") and firmware.</summary>
        public SimulatedSensor AddSensor(Guid id, string serialNumber, string sensorType, string firmware)
        {
            if (string.IsNullOrEmpty(sensorType))
            {
                throw new ArgumentException("A sensor needs a type code", "sensorType");
            }
            lock (mLock)
            {
                foreach (SimulatedSensor existing in mSensors)
                {
                    if (existing.Id == id)
                    {
                        throw new ArgumentException("A sensor with this id was added already", "id");
                    }
                }
                SimulatedSensor sensor = new SimulatedSensor(id, serialNumber, sensorType, firmware);
                mSensors.Add(sensor);
                return sensor;
            }
        }

        public IList<SensorTrignoBt> FindSensors()
        {
            List<SensorTrignoBt> found = new List<SensorTrignoBt>();
            lock (mLock)
            {
                foreach (SimulatedSensor sensor in mSensors)
                {
                    found.Add(sensor.Component);
                }
            }
            return found;
        }

        public void WriteDebug(string line)
        {
            lock (mLock)
            {
                mDebugLines.Add(line);
            }
        }
    }
}
