// Stand-in for DelsysPlot.AndroidPlot.Abstraction.IPlotDataSeries: one channel's data series in a plot model.
// A series keeps the points it is given; enumerating it gives them as chart points (XValue, YValue).
using System;
using System.Collections.Generic;
using Android.Graphics;
using DelsysPlot.AndroidPlot.Model;

namespace DelsysPlot.AndroidPlot.Abstraction
{
    public partial interface IPlotDataSeries : IEnumerable<FastDataPoint>
    {
        Guid SeriesKey { get; }

        string SeriesTag { get; }

        float SeriesFrequency { get; }

        bool IsTarget { get; }

        float Target { get; }

        float GainFactor { get; }

        /// <summary>
        /// Count of samples taken so far; the caller turns it into time (Index / SeriesFrequency).
        /// </summary>
        int Index { get; set; }

        double RMS { get; set; }

        Paint SeriesPaint { get; }

        void ReadData(DataPoint[] points);

        void ReadFastData(FastDataPoint[] points);

        void Reset();
    }
}
