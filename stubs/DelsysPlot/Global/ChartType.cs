// Stand-in for DelsysPlot.AndroidPlot.Global.ChartType: the kinds of plot the app asks for, in each spelling it uses.
namespace DelsysPlot.AndroidPlot.Global
{
    public enum ChartType
    {
        Line,
        LineChart,
        LinePlot,
        Bar,
        PlotAlone,
        BODYMAP,
        ChartView,
        Kinetics,
        MVC,
        NonHardware,
        NotContinuousLog,
        Site,
        Updateable,
        X_Circle,
        X_Line_FLY
    }
}
