// Stand-in for the recording-file library's Shpf.ShpfHeader: the file header (source, channel count, values per frame, frame count).
using Shpf.Global;

namespace Shpf
{
    public partial class ShpfHeader
    {
        public ShpfHeader(ShpfProcessorType processorType, ShpfDataSource dataSource, int channelNum, int sampleNumPerFrame)
        {
            ProcessorType = processorType;
            DataSource = dataSource;
            ChannelNum = channelNum;
            SampleNumPerFrame = sampleNumPerFrame;
            TotalFrames = 0;
        }

        public ShpfProcessorType ProcessorType { get; set; }

        public ShpfDataSource DataSource { get; set; }

        /// <summary>Number of channel parameter entries that follow the header.</summary>
        public int ChannelNum { get; set; }

        /// <summary>Values in one data frame: the sum of the channels' widths.</summary>
        public int SampleNumPerFrame { get; set; }

        /// <summary>Frames held by the file (set when the file is finished or loaded).</summary>
        public int TotalFrames { get; set; }
    }
}
