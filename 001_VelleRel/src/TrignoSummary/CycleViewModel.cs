using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VelleRel.TrignoInterface;
using VelleRel.TrignoSummaryEvent;
using VelleRel.Util;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// Live cycle analysis of one streamed channel (the source) against a trigger channel (the
    /// reference): X values are seconds, a reference value above 0 means the trigger is on (the
    /// first reference sample only sets that state). The source points are shown as they come
    /// (ObservableDataSeries); a subclass decides where a cycle starts and ends. Each finished cycle
    /// is resampled to a fixed number of points over NormalMin..NormalMax, queued for the screen to
    /// draw, taken into the running average, and its peak added to the peak bars. DataMarkerStart is
    /// raised when a cycle starts and DataMarkerStop once a finished cycle has been queued; a cycle
    /// with fewer samples than that number is dropped.
    /// </summary>
    public abstract class CycleViewModel : ICycleViewDataMarker
    {
        public event EventHandler<DataMarkerStopEventArgs> DataMarkerStop;
        public event EventHandler<DataMarkerStartEventArgs> DataMarkerStart;

        private readonly int _NormSize;
        private readonly int _QueueSize;
        /// <summary>
        /// Display factor of every source value, e.g. 1000 for V to mV; a screen gives a target
        /// channel as volts over a target in mV, so the factor makes that the share of the target.
        /// </summary>
        private readonly float _Gain;
        private readonly List<SummaryDataPoint> _Buffer = new List<SummaryDataPoint>();
        private int _CycleCount;
        private bool _IsOpen;
        private double _CycleStart;
        private bool _LastOn;
        private bool _Seeded;

        /// <summary>
        /// The mean of all finished cycles, point by point.
        /// </summary>
        public List<SummaryDataPoint> _AverageData;

        /// <summary>
        /// Finished cycles not yet drawn; only the newest QueueSize are kept.
        /// </summary>
        public Queue<List<SummaryDataPoint>> _PlotQueue;

        /// <summary>
        /// One bar per finished cycle: X the cycle number from 1, Y its peak.
        /// </summary>
        public ObservableCollection<SummaryDataPoint> _PeakData;

        public Guid ID { get; private set; }

        public Guid SourceID { get; private set; }

        public Guid RefID { get; private set; }

        public double SourceFrequency { get; private set; }

        public double RefFrequency { get; private set; }

        /// <summary>
        /// Source samples received so far; the screen turns it into the time of the next sample.
        /// </summary>
        public long SourceIndex { get; set; }

        /// <summary>
        /// Reference samples received so far.
        /// </summary>
        public long RefIndex { get; set; }

        public string ModelName { get; private set; }

        public string SecondAxisName { get; set; }

        public float Min { get; private set; }

        public float Max { get; private set; }

        public float NormalMin { get; private set; }

        public float NormalMax { get; private set; }

        /// <summary>
        /// Colour as "#AARRGGBB".
        /// </summary>
        public string ModelColor { get; private set; }

        public bool IsTarget { get; private set; }

        public float Target { get; private set; }

        public ObservableSummarySeries ObservableDataSeries { get; set; }

        /// <summary>
        /// normSize is the number of points a cycle is resampled to; queueSize how many finished
        /// cycles wait for drawing at most.
        /// </summary>
        protected CycleViewModel(Guid id, Guid sourceID, Guid refID, double sourceFreq, double refFreq, string modelName,
            int normSize, float min, float max, int queueSize, float normalMin, float normalMax, float gain,
            string color, bool isTarget, float target)
        {
            ID = id;
            SourceID = sourceID;
            RefID = refID;
            SourceFrequency = sourceFreq;
            RefFrequency = refFreq;
            ModelName = modelName;
            SecondAxisName = string.Empty;
            _NormSize = normSize;
            Min = min;
            Max = max;
            _QueueSize = Math.Max(1, queueSize);
            NormalMin = normalMin;
            NormalMax = normalMax;
            _Gain = gain;
            ModelColor = color;
            IsTarget = isTarget;
            Target = target;
            _AverageData = new List<SummaryDataPoint>();
            _PlotQueue = new Queue<List<SummaryDataPoint>>();
            _PeakData = new ObservableCollection<SummaryDataPoint>();
            ObservableDataSeries = new ObservableSummarySeries(sourceID, modelName, modelName, sourceFreq, isTarget, target, 1f, gain);
        }

        /// <summary>
        /// True when the reference going from previousOn to on starts a cycle.
        /// </summary>
        protected abstract bool IsCycleStart(bool previousOn, bool on);

        /// <summary>
        /// True when the reference going from previousOn to on ends the open cycle.
        /// </summary>
        protected abstract bool IsCycleEnd(bool previousOn, bool on);

        /// <summary>
        /// Takes the next source and reference points (X in seconds, in time order).
        /// </summary>
        public void ReadData(List<SummaryDataPoint> source, List<SummaryDataPoint> reference)
        {
            foreach (var point in source)
            {
                var shown = new SummaryDataPoint(point.XValue, point.YValue * _Gain);
                ObservableDataSeries.Add(shown);
                ObservableDataSeries.Index++;
                _Buffer.Add(shown);
            }

            foreach (var point in reference)
            {
                bool on = point.YValue > 0;
                double time = Convert.ToDouble(point.XValue);
                // The first reference sample only sets the state, so a trigger already on at the
                // start is not taken as an edge.
                if (!_Seeded)
                {
                    _Seeded = true;
                    _LastOn = on;
                    continue;
                }
                if (_IsOpen && IsCycleEnd(_LastOn, on))
                {
                    CloseCycle(time);
                }
                if (!_IsOpen && IsCycleStart(_LastOn, on))
                {
                    _IsOpen = true;
                    _CycleStart = time;
                    DataMarkerStart?.Invoke(this, new DataMarkerStartEventArgs(ID, SourceID, time));
                }
                _LastOn = on;
            }

            // Only the samples of the open cycle are needed later.
            if (_IsOpen)
            {
                _Buffer.RemoveAll(t => Convert.ToDouble(t.XValue) < _CycleStart);
            }
            else if (reference.Count > 0)
            {
                double last = Convert.ToDouble(reference[reference.Count - 1].XValue);
                _Buffer.RemoveAll(t => Convert.ToDouble(t.XValue) < last);
            }
        }

        private void CloseCycle(double end)
        {
            _IsOpen = false;
            var cycle = _Buffer.Where(t => Convert.ToDouble(t.XValue) >= _CycleStart && Convert.ToDouble(t.XValue) <= end).ToList();
            var sampled = FileUtils.DownSampleListFixedSize(cycle, _NormSize);
            if (sampled.Count != _NormSize)
            {
                return;
            }

            _CycleCount++;
            float step = _NormSize > 1 ? (NormalMax - NormalMin) / (_NormSize - 1) : 0f;
            var normalised = new List<SummaryDataPoint>();
            for (int i = 0; i < _NormSize; i++)
            {
                normalised.Add(new SummaryDataPoint(NormalMin + i * step, sampled[i].YValue));
            }

            if (_AverageData.Count != _NormSize)
            {
                _AverageData.Clear();
                _AverageData.AddRange(normalised.Select(t => new SummaryDataPoint(t.XValue, t.YValue)));
            }
            else
            {
                for (int i = 0; i < _NormSize; i++)
                {
                    _AverageData[i] = new SummaryDataPoint(normalised[i].XValue,
                        (_AverageData[i].YValue * (_CycleCount - 1) + normalised[i].YValue) / _CycleCount);
                }
            }

            _PlotQueue.Enqueue(normalised);
            while (_PlotQueue.Count > _QueueSize)
            {
                _PlotQueue.Dequeue();
            }
            _PeakData.Add(new SummaryDataPoint(_CycleCount, normalised.Max(t => t.YValue)));

            DataMarkerStop?.Invoke(this, new DataMarkerStopEventArgs(ID, SourceID, _CycleStart, end, _AverageData));
        }

        public override string ToString()
        {
            return ModelName;
        }
    }
}
