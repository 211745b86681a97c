/*
 * Lists the kinds of channel a sensor can report, from raw EMG and analog through computed RMS,
 * mean and median frequency to inertial, orientation, debug and trigger channels. It also labels
 * the three accelerometer axes.
 */
using System.ComponentModel;
using Android.Graphics;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoSensor;

namespace TrignoAvantiAndroid.TrignoSensor
{
    public enum TrignoChannelTypes
    {
        EMG,

        ANALOG,

        RMS,

        ArithmeticMean,

        MedianFrequency,

        ACC,

        GYRO,

        MAG,

        ORIENTATION,

        ACCURACY,

        Debug,

        PitchRollYaw,

        Trigger


    }


    public enum TrignoAccChannels
    {
        /// <summary>
        /// Each Description attribute holds the axis label, which can be read through
        /// System.ComponentModel.
        /// </summary>
        [Description("Acc-X")]
        ACC_X,
        [Description("Acc-Y")]
        ACC_Y,
        [Description("Acc-Z")]
        ACC_Z
    }

}
