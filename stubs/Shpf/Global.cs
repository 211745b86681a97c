// Stand-in for the recording-file library's Shpf.Global enumerations (processor, data source, channel and data types).
namespace Shpf.Global
{
    public enum ShpfProcessorType
    {
        DS = 0,
        Trigno_IM_WIFI = 1
    }

    public enum ShpfDataSource
    {
        Playback = 0,
        CaptureBinary = 1
    }

    public enum HpfChannelType
    {
        Analog = 0,
        UserDefind = 1
    }

    public enum ChannelDataType
    {
        Float = 0
    }
}
