// Stand-in for the sensor SDK's DelsysAPI.Utils.TrignoBt.TrignoBTConfig and EmgOrSimulate: the manager-wide setting
// saying whether sensors stream their measured signals or a simulated test signal.
namespace DelsysAPI.Utils.TrignoBt
{
    public enum EmgOrSimulate
    {
        Emg = 0,
        EMG = Emg,
        emg = Emg
    }

    public partial class TrignoBTConfig
    {
        public EmgOrSimulate EOS { get; set; }
    }
}
