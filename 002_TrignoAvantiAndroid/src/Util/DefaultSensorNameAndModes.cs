/*
 * Pairs a default display name with a default mode string for each of fourteen sensor or adapter
 * kinds. Several kinds share the same mode text, such as EMG RMS or EMG RMS x4.
 */
using System;

namespace TrignoAvantiAndroid.Util
{
    public static class DefaultSensorNameAndModes
    {
        /// <summary>
        /// These are plain static fields, not const or readonly, so any code may reassign one and
        /// every later reader sees the new text.
        /// </summary>
        public static  string DefaultAvantiName = "Avanti Sensor";
        public  static  string DefaultAvantiMode = "EMG RMS";
        public  static  string DefaultQuattroName = "Quattro Sensor";
        public  static  string DefaultQuattroMode = "EMG RMS x4";
        public  static  string DefaultGalileoName = "Galileo Sensor";
        public  static  string DefaultGalileoMode = "EMG RMS x4";
        public  static  string DefaultSnapLeadName = "Snap-Lead Sensor";
        public  static  string DefaultSnapLeadMode= "EMG RMS";
        public  static  string DefaultSpringName = "Spring Contact Sensor";
        public  static  string DefaultSpringMode = "EMG RMS";
        public  static  string DefaultFSRName = "FSR Adapter";
        public  static  string DefaultFSRMode = "FSR RMS x4";
        public  static  string DefaultEKGName = "EKG Sensor";
        public  static  string DefaultEKGMode = "EKG RMS";
        public  static  string DefaultLoadCellName = "Load Cell Adapter";
        public  static  string DefaultLoadCellMode = "EMG RMS";
        public  static  string DefaultGoniName = "Goniometer Adapter";
        public  static  string DefaultGoniMode = "Goni x2 (400Hz)";
        public  static  string DefaultSingleMiniHeadName = "Single Mini Head Sensor";
        public  static  string DefaultSingleMiniHeadMode = "EMG RMS";
        public  static  string DefaultAnalogInputName = "Analog Input Adapter";
        public  static  string DefaultAnalogInputMode = "Analog RMS x4";
        public  static  string DefaultTriggerName = "Trigger Adapter";
        public  static  string DefaultTriggerMode = "Trigger Input (400Hz)";
        public  static  string DefaultDoubleMiniName = "Dual-Mini Sensor";
        public  static  string DefaultDoubleMiniMode = "EMG RMS x2";
        /// <summary>
        /// The dual snap-lead and dual-mini entries share the mode EMG RMS x2, so a mode string
        /// alone does not tell which of the two kinds it belongs to.
        /// </summary>
        public static string DefaultDoubleSnapName = "Dual Snap-Lead Sensor";
        public static string DefaultDoubleSnapMode = "EMG RMS x2";
    }
}
