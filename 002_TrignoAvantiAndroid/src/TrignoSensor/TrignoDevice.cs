/*
 * Holds one Trigno device's list-display name, ID, detail and status text together with its
 * SensorTrignoBt object, as plain settable properties with no logic.
 */
using DelsysAPI.Components.TrignoBT;
using System;

namespace TrignoAvantiAndroid.TrignoSensor
{
    public class TrignoDevice
    {
        public TrignoDevice() { }
        /// <summary>
        /// Used for list diplay
        /// </summary>
        public string Name { get; set; }
        public Guid ID { get; set; }
        public string Detail { get; set; }
        public string Status { get; set; }
        public SensorTrignoBt Sensor { get; set; }
    }
}
