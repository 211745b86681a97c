// Stand-in for the sensor SDK's DelsysAPI.Channels.BT: one data channel of a wireless sensor, as its current sample
// mode lays it out.
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Simulation;
using DelsysAPI.Utils;

namespace DelsysAPI.Channels.BT
{
    /// <summary>Kind of sensor channel; the order is the SDK's channel-type order.</summary>
    public enum ChannelBtType
    {
        Emg = 0,
        Analog = 1,
        EmgRms = 2,
        Acc = 5,
        Gyro = 6,
        Mag = 7,
        Orientation = 8,
        OrientationAccuracy = 9
    }

    public partial class ChannelBt : ChannelBase
    {
        internal ChannelBt(SensorTrignoBt owner, ChannelBtType type, SimulatedInput input, bool isRms, int rmsWindow,
            double frameInterval, int samplesPerFrame, Units unit, double minValue, double maxValue)
            : base(frameInterval, samplesPerFrame, unit)
        {
            Owner = owner;
            Type = type;
            Input = input;
            IsRms = isRms;
            RmsWindow = rmsWindow;
            MinValue = minValue;
            MaxValue = maxValue;
            Gain = 1.0;
        }

        public ChannelBtType Type { get; private set; }

        public double MinValue { get; private set; }

        public double MaxValue { get; private set; }

        /// <summary>Values are already in the channel's unit, so the gain is 1.</summary>
        public double Gain { get; private set; }

        internal SensorTrignoBt Owner { get; private set; }

        /// <summary>The sensor input this channel reads.</summary>
        internal SimulatedInput Input { get; private set; }

        /// <summary>True when the sensor streams the moving RMS of the input rather than the input itself.</summary>
        internal bool IsRms { get; private set; }

        /// <summary>Samples in the moving RMS window.</summary>
        internal int RmsWindow { get; private set; }
    }
}
