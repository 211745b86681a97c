/*
 * SensorItem is a mutable holder for one sensor's display, selection, device-info and MVC target
 * values. SensorSetting copies a subset of those values through its constructor, leaving out the
 * images, the device object, hardware info and threshold.
 */
using Android.Graphics;
using DelsysAPI.Components.TrignoBT;
using System;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoSensor
{
    public class SensorItem
    {
        public Matrix ImageMatrix { get; set; }
        public PointF ImageLocation { get; set; }
        public int SensorImageResourceId { get; set; }
        public int BatteryImageResourceId { get; set; }
        public int SignalImageResourceId { get; set; }
        public int SensorIndex { get; set; }
        public bool IsSelected { get; set; }

        public string SensorTitle { get; set; }
        public string SensorDetail { get; set; }
        public string SensorName { get; set; }
        public string AliasName { get; set; }
        public int BodymapTag { get; set; } = -1;
        public string MuscleName { get; set; } = string.Empty;
        public string ButtonText { get; set; } = "Trigno Avanti";


        public SensorTrignoBt Sensor { get; set; }
        public int SensorGPIO { get; set; }

        public Guid SensorID { get; set; }

        public double TargetMVC1 { get; set; }
        public double TargetMVC2 { get; set; }
        public double TargetMVC3 { get; set; }
        public double TargetMVC4 { get; set; }

        public bool IsTarget { get; set; }
        public bool IsPreviousSelected { get; set; }

        public string ManuName { get; set; }
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
        public string SensorType { get; set; }
        public string FirmwareVersion { get; set; }
        public float Vbatt { get; set; }
        public int PowerOnCount { get; set; }
        public int PowerOnTimeSeconds { get; set; }

        public string SensorMode { get; set; } = string.Empty;
        public float MVCRatio { get; set; } = 1f;
        public string RangeTag { get; set; }

        /// <summary>
        /// Paired by position with BandwidthTagString, the four entries give High/Low, High/High,
        /// Low/Low and Low/High range and bandwidth, each combination once.
        /// </summary>
        public static readonly string[] RangeTagString =
        {
            "High Range",
            "High Range",
            "Low Range",
            "Low Range",
        };

        public string BandwidthTag { get; set; }

        public static readonly string[] BandwidthTagString =
        {
            "Low Bandwidth",
            "High Bandwidth",
            "Low Bandwidth",
            "High Bandwidth",
        };

        public float Threshold { get; set; } 

        public TrignoAccChannels AccTriggerChannel { get; set; }

        /// <summary>
        /// Returns AliasName unless it is null or empty, in which case SensorName is returned,
        /// which may itself be null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(AliasName))
                return AliasName;
            else return SensorName;
        }
    }

    /// <summary>
    /// Subset of a SensorItem's settings, keyed by its SensorID; the parameterless constructor
    /// leaves every value at its default.
    /// </summary>
    public class SensorSetting
    {
        public Guid ID { get; set; }
        public double TargetMVC1 { get; set; }
        public double TargetMVC2 { get; set; }
        public double TargetMVC3 { get; set; }
        public double TargetMVC4 { get; set; }
        public bool IsTarget { get; set; }
        public int SensorGPIO { get; set; }
        public string SensorMode { get; set; }
        public float MVCRatio { get; set; }
        public string SensorName { get; set; }
        public string AliasName { get; set; }
        public SensorSetting() { }
        public bool IsSelected { get; set; }

        /// <summary>
        /// Copies the values once, at construction; later changes to the item are not reflected
        /// here.
        /// </summary>
        public SensorSetting(SensorItem item)
        {
            ID = item.SensorID;
            TargetMVC1 = item.TargetMVC1;
            TargetMVC2 = item.TargetMVC2;
            TargetMVC3 = item.TargetMVC3;
            TargetMVC4 = item.TargetMVC4;
            IsTarget = item.IsTarget;
            SensorMode = item.SensorMode;
            MVCRatio = item.MVCRatio;
            SensorName = item.SensorName;
            AliasName = item.AliasName;
            IsSelected = item.IsSelected; 
            SensorGPIO = item.SensorGPIO;
        }
    }
}
