// Stand-in for the sensor SDK's DelsysAPI.Channels.Transform.ChannelTransform: an output channel of a transform.
using DelsysAPI.Utils;

namespace DelsysAPI.Channels.Transform
{
    public partial class ChannelTransform : ChannelBase
    {
        public ChannelTransform(double frameInterval, int samplesPerFrame, Units unit)
            : base(frameInterval, samplesPerFrame, unit)
        {
        }
    }
}
