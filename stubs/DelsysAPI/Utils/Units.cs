// Stand-in for the sensor SDK's DelsysAPI.Utils.Units: the unit of a channel's values.
namespace DelsysAPI.Utils
{
    public enum Units
    {
        Volts = 0,
        G = 1,
        MicroTesla = 2,
        DegreesPerSecond = 3,
        Quaternion = 5,
        QuaternionAccuracy = 6,
        Percentage = 10,
        Steps = 11
    }
}
