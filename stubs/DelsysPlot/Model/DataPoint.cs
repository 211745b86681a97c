// Stand-in for DelsysPlot.AndroidPlot.Model.DataPoint and FastDataPoint: one plotted sample (x, y).
namespace DelsysPlot.AndroidPlot.Model
{
    public partial class DataPoint
    {
        public DataPoint()
        {
        }

        public DataPoint(double x, double y)
        {
            X = (float)x;
            Y = (float)y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    /// <summary>
    /// A sample with the XValue/YValue names a chart binds to.
    /// </summary>
    public partial class FastDataPoint
    {
        public FastDataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        public double XValue { get; set; }

        public double YValue { get; set; }
    }
}
