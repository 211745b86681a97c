// Stand-in for the small enumerations of DelsysPlot.AndroidPlot.Global (plotter themes, axis gestures).
namespace DelsysPlot.AndroidPlot.Global
{
    public enum PlotterTheme
    {
        Light,
        DARK,
        WhiteTheme,
        WideGreen
    }

    public enum GestureMode
    {
        Init,
        Pull,
        Pitch,
        Translation
    }
}
