/*
 * Event argument types for saving or dismissing an MVC value edit. Each carries the affected
 * SensorSetting, and the save event also carries an index and the new value.
 */
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using System;
using TrignoAvantiAndroid.TrignoSensor;

namespace TrignoAvantiAndroid.TrignoLayout
{
    #region OnMVC Event
    public class OnMVCSaveEventArgs : EventArgs
    {
        /// <summary>
        /// Stays -1 unless the constructor sets it, and Index exposes it read-only.
        /// </summary>
        private int mIndex = -1;
        private SensorSetting mSensorSetting = null;
        public int Index { get { return mIndex; } }
        public SensorSetting SensorSetting { get { return mSensorSetting; } set { mSensorSetting = value; } }
        /// <summary>
        /// Set only by the constructor, so handlers can read the value but not replace it.
        /// </summary>
        public double NewMvcValue { get; private set; }
        
        public OnMVCSaveEventArgs(int index, SensorSetting sensorSettingInput, double value)
        {
            mIndex = index;
            SensorSetting = sensorSettingInput;
            NewMvcValue = value;
        }
    }
    /// <summary>
    /// Unlike the save arguments, a dismissal carries no index and no value.
    /// </summary>
    public class OnMVCDismissEventArgs : EventArgs
    {
        private SensorSetting mSensorSetting = null;
        public SensorSetting SensorSetting { get { return mSensorSetting; } set { mSensorSetting = value; } }
        public OnMVCDismissEventArgs(SensorSetting sensorSettingInput)
        {
            SensorSetting = sensorSettingInput;
        }
    }
    #endregion
}
