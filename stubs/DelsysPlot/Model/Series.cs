// Stand-in for the data series of DelsysPlot.AndroidPlot.Model: LineSeries (a plotted line keeping its points)
// and ObservableSeries (the same, as an observable collection a chart can bind to).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Android.Graphics;
using DelsysPlot.AndroidPlot.Abstraction;

namespace DelsysPlot.AndroidPlot.Model
{
    public partial class LineSeries : IPlotDataSeries
    {
        private readonly List<FastDataPoint> mPoints = new List<FastDataPoint>();
        private readonly Guid mSensorKey;
        private readonly string mParentModelName;
        private readonly float mTargetRatio;

        public LineSeries(Guid seriesKey, Guid sensorKey, string seriesTag, string parentModelName, float seriesFrequency, bool isTarget, float target, float targetRatio, float gainFactor)
        {
            SeriesKey = seriesKey;
            mSensorKey = sensorKey;
            SeriesTag = seriesTag;
            mParentModelName = parentModelName;
            SeriesFrequency = seriesFrequency;
            IsTarget = isTarget;
            Target = target;
            mTargetRatio = targetRatio;
            GainFactor = gainFactor;
            SeriesPaint = new Paint();
        }

        public Guid SeriesKey { get; }

        public string SeriesTag { get; }

        public float SeriesFrequency { get; }

        public bool IsTarget { get; }

        public float Target { get; }

        public float GainFactor { get; }

        public int Index { get; set; }

        public double RMS { get; set; }

        public Paint SeriesPaint { get; set; }

        public void ReadData(DataPoint[] points)
        {
            SeriesPoints.AddAll(points, mPoints.Add);
        }

        public void ReadFastData(FastDataPoint[] points)
        {
            SeriesPoints.AddAll(points, mPoints.Add);
        }

        /// <summary>
        /// Drops the points and starts counting samples from 0 again.
        /// </summary>
        public void Reset()
        {
            mPoints.Clear();
            Index = 0;
        }

        public IEnumerator<FastDataPoint> GetEnumerator()
        {
            return mPoints.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class ObservableSeries : ObservableCollection<FastDataPoint>, IPlotDataSeries
    {
        public ObservableSeries(Guid seriesKey, Guid sensorKey, string seriesTag, string parentModelName, float seriesFrequency, bool isTarget, float target, float targetRatio, float gainFactor)
        {
            SeriesKey = seriesKey;
            SensorKey = sensorKey;
            SeriesTag = seriesTag;
            ParentModelName = parentModelName;
            SeriesFrequency = seriesFrequency;
            IsTarget = isTarget;
            Target = target;
            TargetRatio = targetRatio;
            GainFactor = gainFactor;
            SeriesPaint = new Paint();
        }

        public Guid SeriesKey { get; }

        public Guid SensorKey { get; }

        public string SeriesTag { get; }

        public string ParentModelName { get; }

        public float SeriesFrequency { get; }

        public bool IsTarget { get; }

        public float Target { get; }

        public float TargetRatio { get; }

        public float GainFactor { get; }

        public int Index { get; set; }

        public double RMS { get; set; }

        public Paint SeriesPaint { get; set; }

        public void ReadData(DataPoint[] points)
        {
            SeriesPoints.AddAll(points, Add);
        }

        public void ReadFastData(FastDataPoint[] points)
        {
            SeriesPoints.AddAll(points, Add);
        }

        /// <summary>
        /// Drops the points and starts counting samples from 0 again.
        /// </summary>
        public void Reset()
        {
            Clear();
            Index = 0;
        }
    }

    // What both series do with the points they read: each given point is kept, missing ones are skipped.
    internal static class SeriesPoints
    {
        internal static void AddAll(DataPoint[] points, Action<FastDataPoint> add)
        {
            foreach (DataPoint point in points)
            {
                if (point != null)
                {
                    add(new FastDataPoint(point.X, point.Y));
                }
            }
        }

        internal static void AddAll(FastDataPoint[] points, Action<FastDataPoint> add)
        {
            foreach (FastDataPoint point in points)
            {
                if (point != null)
                {
                    add(point);
                }
            }
        }
    }

    /// <summary>
    /// Points waiting to be drawn.
    /// </summary>
    public partial class DataPointPlotBuffer
    {
    }
}
