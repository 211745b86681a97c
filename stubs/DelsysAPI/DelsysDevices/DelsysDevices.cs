// Stand-in for the sensor SDK's DelsysAPI.DelsysDevices: data sources (a licensed hardware source of sensors),
// the source kinds, the debug-output callback and the log-file handle.
using System;
using System.Collections.Generic;
using DelsysAPI.Components.TrignoBT;

namespace DelsysAPI.DelsysDevices
{
    public enum SourceType
    {
        Trigno = 0,
        BluetoothVersion2 = 2
    }

    /// <summary>Receives the SDK's debug lines (a composite format string and its arguments).</summary>
    public delegate void DebugOutputStream(string format, params object[] args);

    /// <summary>A log-file handle the app may hand to a pipeline.</summary>
    public partial interface IFileThing
    {
    }

    /// <summary>
    /// A source of sensors that a pipeline is built on. The pipeline asks it for the sensors a scan finds, for how
    /// long a scan takes and how fast collection runs, and writes its debug lines through it.
    /// </summary>
    public partial interface IDelsysDevice
    {
        /// <summary>Kind of source.</summary>
        SourceType SourceType { get; }

        /// <summary>True when the source passed its licence check; an unlicensed source finds no sensors.</summary>
        bool IsLicensed { get; }

        /// <summary>How long one scan takes.</summary>
        TimeSpan ScanDuration { get; }

        /// <summary>Pace of collection: 1 is real time, 2 twice as fast, and so on.</summary>
        double TimeScale { get; }

        /// <summary>The sensors a scan finds now.</summary>
        IList<SensorTrignoBt> FindSensors();

        /// <summary>Writes one debug line.</summary>
        void WriteDebug(string line);
    }

    /// <summary>A hardware source of data: checks the licence it is given and hands out data sources.</summary>
    public abstract partial class DeviceSource
    {
        private DebugOutputStream mDebugOutput;

        public void SetDebugOutputStream(DebugOutputStream output)
        {
            mDebugOutput = output;
            OnDebugOutputSet();
        }

        public abstract IDelsysDevice GetDataSource(SourceType type);

        protected virtual void OnDebugOutputSet()
        {
        }

        protected internal void WriteDebug(string line)
        {
            DebugOutputStream output = mDebugOutput;
            if (output != null)
            {
                output("{0}", line);
            }
        }
    }
}
