// Stand-in for the sensor SDK's DelsysAPI.Channels: the common part of a data channel (its id, frame layout, rate
// and unit). Sensor channels and transform output channels derive from it.
using System;
using DelsysAPI.Utils;

namespace DelsysAPI.Channels
{
    public abstract partial class ChannelBase
    {
        protected ChannelBase(double frameInterval, int samplesPerFrame, Units unit)
        {
            Id = Guid.NewGuid();
            FrameInterval = frameInterval;
            SamplesPerFrame = samplesPerFrame;
            Unit = unit;
        }

        internal Guid Id { get; private set; }

        /// <summary>Length of one frame in seconds.</summary>
        public double FrameInterval { get; private set; }

        /// <summary>Samples this channel carries in each frame.</summary>
        public int SamplesPerFrame { get; private set; }

        public Units Unit { get; private set; }

        /// <summary>Samples per second: SamplesPerFrame / FrameInterval.</summary>
        public double SampleRate
        {
            get { return FrameInterval > 0 ? SamplesPerFrame / FrameInterval : 0; }
        }
    }
}
