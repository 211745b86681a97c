using System;
using System.Collections.ObjectModel;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// The live points of one channel, bound to a chart; adding a point notifies the chart. The
    /// settings are kept so a screen can start a fresh, empty series with the same ones, and Index
    /// (points received so far) can be carried over so time keeps running.
    /// </summary>
    public class ObservableSummarySeries : ObservableCollection<SummaryDataPoint>
    {
        public Guid SeriesKey { get; private set; }

        public string SeriesTag { get; private set; }

        public string ParentModelName { get; private set; }

        public double SeriesFrequency { get; private set; }

        public bool IsTarget { get; private set; }

        public float Target { get; private set; }

        public float TargetRatio { get; private set; }

        public float GainFactor { get; private set; }

        public int Index { get; set; }

        public ObservableSummarySeries(Guid seriesKey, string seriesTag, string parentModelName, double seriesFrequency,
            bool isTarget, float target, float targetRatio, float gainFactor)
        {
            SeriesKey = seriesKey;
            SeriesTag = seriesTag;
            ParentModelName = parentModelName;
            SeriesFrequency = seriesFrequency;
            IsTarget = isTarget;
            Target = target;
            TargetRatio = targetRatio;
            GainFactor = gainFactor;
        }
    }
}
