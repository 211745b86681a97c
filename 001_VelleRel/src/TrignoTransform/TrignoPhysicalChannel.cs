using VelleRel.TrignoTrigger;

namespace VelleRel.TrignoTransform
{
    /// <summary>
    /// One channel a sensor streams, as configured: its place in the sensor's channel list, the
    /// label shown for it and what kind of data it carries.
    /// </summary>
    public class TrignoPhysicalChannel
    {
        public int ChannelIndex { get; private set; }

        public string ChannelName { get; private set; }

        public TransformChannelTypes ChannelType { get; private set; }

        public TrignoPhysicalChannel(int index, string name, TransformChannelTypes type)
        {
            ChannelIndex = index;
            ChannelName = name;
            ChannelType = type;
        }
    }
}
