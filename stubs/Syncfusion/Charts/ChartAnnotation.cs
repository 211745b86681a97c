// Stand-in for the chart annotations of Com.Syncfusion.Charts (VerticalLineAnnotation): plain objects
// keeping position and style; nothing is drawn.
using Android.Graphics;

namespace Com.Syncfusion.Charts
{
    public abstract partial class ChartAnnotation
    {
    }

    public partial class VerticalLineAnnotation : ChartAnnotation
    {
        public VerticalLineAnnotation()
        {
            AxisLabelStyle = new ChartAnnotationLabelStyle();
        }

        /// <summary>
        /// The x position: a number on a numerical axis, a date/time on a date-time axis.
        /// </summary>
        public object X1 { get; set; }

        public bool ShowAxisLabel { get; set; }

        public float StrokeWidth { get; set; }

        public ChartAnnotationLabelStyle AxisLabelStyle { get; set; }

        /// <summary>
        /// Draws the annotation's label on the axis. The stand-in draws nothing.
        /// </summary>
        protected virtual void DrawAxisLabel(Canvas canvas, string label, double pointX, double pointY)
        {
        }
    }

    public partial class ChartAnnotationLabelStyle
    {
        public string LabelFormat { get; set; }
    }
}
