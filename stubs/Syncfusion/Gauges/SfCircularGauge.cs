// Stand-in for Com.Syncfusion.Gauges.SfCircularGauge: a plain gauge view keeping its scales, pointers and headers.
// Nothing is drawn.
using System.Collections.ObjectModel;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Com.Syncfusion.Gauges.SfCircularGauge.Enums;

namespace Com.Syncfusion.Gauges.SfCircularGauge
{
    public partial class SfCircularGauge : View
    {
        public SfCircularGauge(Context context) : base(context)
        {
            CircularScales = new ObservableCollection<CircularScale>();
            Headers = new ObservableCollection<Header>();
        }

        public ObservableCollection<CircularScale> CircularScales { get; set; }

        public ObservableCollection<Header> Headers { get; set; }
    }

    public partial class Header
    {
    }

    public partial class CircularScale
    {
        public CircularScale()
        {
            CircularPointers = new ObservableCollection<CircularPointer>();
            CircularRanges = new ObservableCollection<CircularRange>();
        }

        public double StartValue { get; set; }

        public double EndValue { get; set; }

        public double StartAngle { get; set; }

        public double SweepAngle { get; set; }

        public double Interval { get; set; }

        public int MinorTicksPerInterval { get; set; }

        public double RimWidth { get; set; }

        public Color RimColor { get; set; }

        public double LabelOffset { get; set; }

        public double LabelTextSize { get; set; }

        public TickSetting MajorTickSettings { get; set; }

        public TickSetting MinorTickSettings { get; set; }

        public ObservableCollection<CircularPointer> CircularPointers { get; set; }

        public ObservableCollection<CircularRange> CircularRanges { get; set; }
    }

    /// <summary>
    /// A coloured band of the scale from StartValue to EndValue.
    /// </summary>
    public partial class CircularRange
    {
        public double StartValue { get; set; }

        public double EndValue { get; set; }

        public double Width { get; set; }

        public double Offset { get; set; }

        public Color Color { get; set; }
    }

    public partial class TickSetting
    {
        public Color Color { get; set; }

        public double Size { get; set; }

        public double Offset { get; set; }
    }

    public abstract partial class CircularPointer
    {
        public double Value { get; set; }

        public Color Color { get; set; }

        public bool EnableAnimation { get; set; }
    }

    public partial class NeedlePointer : CircularPointer
    {
        public NeedleType Type { get; set; }

        public double LengthFactor { get; set; }

        public double Width { get; set; }

        public Color KnobColor { get; set; }

        public double KnobRadius { get; set; }
    }

    public partial class RangePointer : CircularPointer
    {
        public double Offset { get; set; }

        public double Width { get; set; }
    }
}

namespace Com.Syncfusion.Gauges.SfCircularGauge.Enums
{
    /// <summary>
    /// Only Triangle exists in this stub; the library also defines other needle shapes, such as
    /// Bar.
    /// </summary>
    public enum NeedleType
    {
        Triangle
    }
}
