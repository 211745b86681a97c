// Stand-in for the sensor SDK's DelsysAPI.Configurations.OutputConfig: which transform output channels a pipeline
// delivers, at which index of the data it hands out.
using System;
using System.Collections.Generic;
using DelsysAPI.Channels.Transform;

namespace DelsysAPI.Configurations
{
    public partial class OutputConfig
    {
        private readonly SortedDictionary<int, ChannelTransform> mChannels = new SortedDictionary<int, ChannelTransform>();

        /// <summary>Number of output channels the pipeline delivers.</summary>
        public int NumChannels { get; set; }

        /// <summary>Delivers the channel at the given index; gives back the channel's id (the Id of its data).</summary>
        public Guid MapOutputChannel(int index, ChannelTransform channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            mChannels[index] = channel;
            return channel.Id;
        }

        internal IDictionary<int, ChannelTransform> MappedChannels
        {
            get { return mChannels; }
        }
    }
}
