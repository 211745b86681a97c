// Part of the sensor SDK stand-in: the sample modes each sensor type (by type code) offers and the channel layout each
// mode sets. Every mode uses one 15 ms frame, so a batch holds the same number of frames of every channel: raw EMG at
// 1 kHz carries 15 samples a frame, the 400 Hz modes 6; in the other modes RMS, accelerometer and gyroscope channels
// carry 2 (about 133 Hz), raw EMG 29 (about 1933 Hz) and orientation 1.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DelsysAPI.Configurations.Component
{
    internal static class SampleModeCatalog
    {
        private const int Frame = 15000;

        private static readonly string[] SingleEmgModes =
        {
            "EMG RMS",
            "EMG, 1KHz",
            "EMG (1000 Hz)",
            "EMG+IMU,ACC:+/-16g,GYRO:+/-2000dps",
            "EMG RMS+IMU,ACC:+/-16g,GYRO:+/-2000dps",
            "EMG+ACC,ACC:+/-16g",
            "EMG RMS+ACC,ACC:+/-16g",
            "EMG+GYRO,GYRO:+/-2000dps",
            "EMG RMS+GYRO,GYRO:+/-2000dps",
            "EMG RMS+ORIENTATION",
            "IMU,ACC:+/-16g,GYRO:+/-2000dps"
        };

        internal static List<string> ModesFor(string sensorType)
        {
            switch (sensorType)
            {
                case null:
                    return new List<string>();
                case "14":
                case "18":
                case "19":
                case "24":
                    return new List<string>(SingleEmgModes);
                case "16":
                case "17":
                    return FourChannelModes("EMG RMS x4", "2000dps");
                case "20":
                    return FourChannelModes("FSR RMS x4", "2000dps");
                case "25":
                    return FourChannelModes("Analog RMS x4", "2000dps");
                case "27":
                case "28":
                    return FourChannelModes("EMG RMS x2", "1000dps");
                case "21":
                    return new List<string> { "EKG RMS" };
                case "23":
                    return new List<string> { "Goni x2 (400Hz)" };
                case "26":
                    return new List<string> { "Trigger Input (400Hz)" };
                default:
                    return new List<string> { "EMG RMS" };
            }
        }

        private static List<string> FourChannelModes(string baseName, string gyroRange)
        {
            return new List<string>
            {
                baseName,
                baseName + " plus IMU,ACC:+/-16g,GYRO:+/-" + gyroRange,
                baseName + " plus ACC,ACC:+/-16g",
                baseName + " plus Gyro,GYRO:+/-" + gyroRange
            };
        }

        /// <summary>True when the mode streams an EMG input (raw or RMS).</summary>
        internal static bool HasEmgInput(string mode)
        {
            string key = mode.Split(',')[0];
            return key.StartsWith("EMG", StringComparison.Ordinal) || key.StartsWith("EKG", StringComparison.Ordinal);
        }

        /// <summary>Sets the channel layout of a mode (the configuration has been cleared before).</summary>
        internal static void Apply(string mode, BTCompConfig config)
        {
            string key = mode.Split(',')[0];
            double accRange = Range(mode, @"ACC:\+/-(\d+)g", 16);
            double gyroRange = Range(mode, @"GYRO:\+/-(\d+)dps", 2000);
            config.SetMotionRanges(accRange, gyroRange);

            if (key == "Goni x2 (400Hz)")
            {
                config.SetFrameInterval(Frame);
                SetAnalog(config, 2, 6, BTCompConfig.Multiplex.ExtraSensor, BTCompConfig.OperationType.None);
                return;
            }
            if (key == "Trigger Input (400Hz)")
            {
                config.SetFrameInterval(Frame);
                SetAnalog(config, 1, 6, BTCompConfig.Multiplex.ExtraSensor, BTCompConfig.OperationType.None);
                return;
            }
            if (mode == "EMG, 1KHz" || key == "EMG (1000 Hz)")
            {
                config.SetFrameInterval(Frame);
                SetAnalog(config, 1, 15, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None);
                return;
            }

            config.SetFrameInterval(Frame);
            int analogCount = 1;
            if (key.Contains("x4"))
            {
                analogCount = 4;
            }
            else if (key.Contains("x2"))
            {
                analogCount = 2;
            }
            if (key.StartsWith("IMU", StringComparison.Ordinal))
            {
                analogCount = 0;
            }
            else if (key.StartsWith("EMG RMS", StringComparison.Ordinal) || key.StartsWith("EKG RMS", StringComparison.Ordinal)
                || key.StartsWith("FSR RMS", StringComparison.Ordinal) || key.StartsWith("Analog RMS", StringComparison.Ordinal))
            {
                BTCompConfig.Multiplex mux = key.StartsWith("FSR", StringComparison.Ordinal) || key.StartsWith("Analog", StringComparison.Ordinal)
                    ? BTCompConfig.Multiplex.ExtraSensor
                    : BTCompConfig.Multiplex.EMG;
                SetAnalog(config, analogCount, 2, mux, BTCompConfig.OperationType.RawAndRms);
            }
            else
            {
                SetAnalog(config, analogCount, 29, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None);
            }

            bool imu = key.Contains("IMU");
            if (imu || key.Contains("ACC"))
            {
                config.SetAccConfiguration(2, 16, 0, 0, 0, 0);
            }
            if (imu || key.Contains("GYRO") || key.Contains("Gyro"))
            {
                config.SetGyroConfiguration(2, 16, 0, 0, 0, 0);
            }
            if (key.Contains("ORIENTATION"))
            {
                config.SetOrientationConfiguration(1, 32, 0);
            }
            config.SetMotionRanges(accRange, gyroRange);
        }

        private static void SetAnalog(BTCompConfig config, int count, int samplesPerFrame, BTCompConfig.Multiplex mux, BTCompConfig.OperationType operation)
        {
            for (int i = 0; i < count; i++)
            {
                config.SetAnalogChanConfiguration((BTCompConfig.AnalogChannel)i, samplesPerFrame, 16, mux, operation, 0, 0);
            }
        }

        private static double Range(string mode, string pattern, double fallback)
        {
            Match match = Regex.Match(mode, pattern);
            return match.Success ? double.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : fallback;
        }
    }
}
