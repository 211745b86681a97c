// Stand-in for the chart series of Com.Syncfusion.Charts (FastLineSeries, LineSeries, ColumnSeries,
// RangeAreaSeries, PieSeries): plain objects keeping their items source, binding paths, colours and labels.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Syncfusion.Charts
{
    public abstract partial class ChartSeries
    {
        protected ChartSeries()
        {
            DataMarker = new ChartDataMarker();
            ColorModel = new ChartColorModel();
        }

        /// <summary>
        /// The points the series shows, kept as given (the list is not copied).
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        public string XBindingPath { get; set; }

        public string YBindingPath { get; set; }

        public string Label { get; set; }

        public ChartLegendIcon LegendIcon { get; set; }

        public bool TooltipEnabled { get; set; }

        public bool EnableAnimation { get; set; }

        public bool ListenPropertyChange { get; set; }

        public Android.Graphics.Color Color { get; set; }

        public Android.Graphics.Color StrokeColor { get; set; }

        public float StrokeWidth { get; set; }

        public float Alpha { get; set; } = 1f;

        public ChartDataMarker DataMarker { get; set; }

        public ChartColorModel ColorModel { get; set; }

        /// <summary>
        /// Raised for each data marker label the series draws. The stand-in draws nothing, so it is not raised.
        /// </summary>
        public event EventHandler<DataMarkerLabelCreatedEventArgs> DataMarkerLabelCreated;

        public partial class DataMarkerLabelCreatedEventArgs : EventArgs
        {
        }
    }

    public abstract partial class CartesianSeries : ChartSeries
    {
    }

    public partial class FastLineSeries : CartesianSeries
    {
    }

    public partial class LineSeries : CartesianSeries
    {
    }

    public partial class ColumnSeries : CartesianSeries
    {
    }

    public partial class RangeAreaSeries : CartesianSeries
    {
        public string High { get; set; }

        public string Low { get; set; }
    }

    public abstract partial class CircularSeries : ChartSeries
    {
        public CircularSeriesDataMarkerPosition DataMarkerPosition { get; set; }

        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        public bool SmartLabelsEnabled { get; set; }

        public ConnectorType ConnectorType { get; set; }

        public double CircularCoefficient { get; set; }
    }

    public partial class PieSeries : CircularSeries
    {
    }

    public partial class ChartDataMarker
    {
        public bool ShowLabel { get; set; }

        public LabelContent LabelContent { get; set; }
    }
}
