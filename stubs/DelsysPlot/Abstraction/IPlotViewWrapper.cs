// Stand-in for DelsysPlot.AndroidPlot.Abstraction.IPlotViewWrapper: one row of a plot container.
namespace DelsysPlot.AndroidPlot.Abstraction
{
    public partial interface IPlotViewWrapper
    {
        void InvalidatePlotViewWrapperWholeView(float x_min, float x_max);

        void InvalidatePlotViewWrapperOnlyData(float currentPivot);

        void Reset();
    }
}
