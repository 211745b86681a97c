// Stand-in for the chart axes of Com.Syncfusion.Charts (ChartAxis, NumericalAxis, DateTimeAxis, CategoryAxis)
// and their strip lines: plain objects keeping ranges, titles, label styles and strip lines.
using System;
using System.Collections.ObjectModel;

namespace Com.Syncfusion.Charts
{
    public abstract partial class ChartAxis
    {
        protected ChartAxis()
        {
            Title = new ChartAxisTitle();
            LabelStyle = new ChartAxisLabelStyle();
            Visibility = Visibility.Visible;
        }

        public ChartAxisTitle Title { get; set; }

        public ChartAxisLabelStyle LabelStyle { get; set; }

        public Visibility Visibility { get; set; }

        public bool ShowMajorGridLines { get; set; }

        public float LabelExtent { get; set; }

        /// <summary>
        /// Raised for each label the axis draws. The stand-in draws nothing, so it is not raised.
        /// </summary>
        public event EventHandler<LabelCreatedEventArgs> LabelCreated;

        public partial class LabelCreatedEventArgs : EventArgs
        {
            internal LabelCreatedEventArgs(ChartAxisLabel axisLabel)
            {
                AxisLabel = axisLabel;
            }

            public ChartAxisLabel AxisLabel { get; set; }
        }
    }

    public partial class ChartAxisLabel
    {
        public object LabelContent { get; set; }
    }

    public partial class ChartAxisTitle
    {
        public string Text { get; set; }

        public Android.Graphics.Color TextColor { get; set; }
    }

    public partial class ChartAxisLabelStyle
    {
        public string LabelFormat { get; set; }

        public Android.Graphics.Color TextColor { get; set; }

        public float TextSize { get; set; }
    }

    public partial class ChartStripLineCollection : ObservableCollection<ChartStripLine>
    {
    }

    public abstract partial class RangeAxisBase : ChartAxis
    {
        protected RangeAxisBase()
        {
            StripLines = new ChartStripLineCollection();
        }

        public ChartStripLineCollection StripLines { get; set; }
    }

    public partial class NumericalAxis : RangeAxisBase
    {
        public double Minimum { get; set; } = double.NaN;

        public double Maximum { get; set; } = double.NaN;

        public double Interval { get; set; } = double.NaN;
    }

    public partial class DateTimeAxis : RangeAxisBase
    {
        public Java.Util.Date Minimum { get; set; }

        public Java.Util.Date Maximum { get; set; }
    }

    public partial class CategoryAxis : ChartAxis
    {
        public LabelPlacement LabelPlacement { get; set; }
    }

    public abstract partial class ChartStripLine
    {
    }

    public partial class NumericalStripLine : ChartStripLine
    {
        public double Start { get; set; }

        public double Width { get; set; }
    }

    public partial class DateTimeStripLine : ChartStripLine
    {
        public Java.Util.Date Start { get; set; }

        public double Width { get; set; }

        public DateTimeIntervalType WidthType { get; set; }
    }
}
