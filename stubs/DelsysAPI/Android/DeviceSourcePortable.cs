// Stand-in for the sensor SDK's DelsysAPI.Android.DeviceSourcePortable: the device source the app opens with its
// licence key and licence text. No licence is accepted here: the check refuses every key, says so in the debug
// output, and the data sources it gives back find no sensors.
using System;
using System.Collections.Generic;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.DelsysDevices;

namespace DelsysAPI.Android
{
    public partial class DeviceSourcePortable : DeviceSource
    {
        private readonly string mRefusal;

        public DeviceSourcePortable(string key, string license)
        {
            mRefusal = CheckLicence(key, license);
        }

        public override IDelsysDevice GetDataSource(SourceType type)
        {
            WriteDebug("Data source " + type + " opened without a valid licence (" + mRefusal + "): it finds no sensors.");
            return new UnlicensedSource(type, this);
        }

        protected override void OnDebugOutputSet()
        {
            WriteDebug("Licence refused: " + mRefusal + ".");
        }

        // The licence check stays in force: nothing passes it.
        private static string CheckLicence(string key, string license)
        {
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(license))
            {
                return "no licence key or licence text was given";
            }
            return "the licence could not be verified";
        }

        private sealed class UnlicensedSource : IDelsysDevice
        {
            private readonly SourceType mType;
            private readonly DeviceSourcePortable mOwner;

            public UnlicensedSource(SourceType type, DeviceSourcePortable owner)
            {
                mType = type;
                mOwner = owner;
            }

            public SourceType SourceType
            {
                get { return mType; }
            }

            public bool IsLicensed
            {
                get { return false; }
            }

            public TimeSpan ScanDuration
            {
                get { return TimeSpan.FromMilliseconds(200); }
            }

            public double TimeScale
            {
                get { return 1.0; }
            }

            public IList<SensorTrignoBt> FindSensors()
            {
                WriteDebug("Scan: no licence, no sensors found.");
                return new List<SensorTrignoBt>();
            }

            public void WriteDebug(string line)
            {
                mOwner.WriteDebug(line);
            }
        }
    }
}
