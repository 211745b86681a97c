using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// Peak and mean of one streamed channel, after gain: over everything received (PeakValue,
    /// MeanValue) and over the last few seconds (LatestPeak, LatestMean). BarData holds the peak and
    /// mean as two bars that notify their chart when they change.
    /// </summary>
    public class PeakMeanChannel
    {
        private readonly Queue<double> _Window = new Queue<double>();
        private readonly int _WindowSize;
        private readonly float _GainFactor;
        private double _Sum;
        private long _Count;

        public Guid ChannelID { get; private set; }

        public string ChannelName { get; private set; }

        public double PeakValue { get; private set; }

        public double MeanValue { get; private set; }

        public double LatestPeak { get; private set; }

        public double LatestMean { get; private set; }

        public ObservableCollection<PieDataPoint> BarData { get; private set; }

        /// <summary>
        /// windowSeconds is the span LatestPeak and LatestMean cover, e.g. 2 seconds at 148 Hz is the
        /// last 296 samples.
        /// </summary>
        public PeakMeanChannel(Guid channelID, Guid parentID, string channelName, double frequency, float gainFactor, int windowSeconds)
        {
            ChannelID = channelID;
            ChannelName = channelName;
            _GainFactor = gainFactor;
            _WindowSize = Math.Max(1, (int)Math.Round(frequency * windowSeconds));
            BarData = new ObservableCollection<PieDataPoint>
            {
                new PieDataPoint("Peak EMG RMS", 0),
                new PieDataPoint("MEAN EMG RMS", 0)
            };
        }

        public void ReadData(List<double> data)
        {
            if (data == null || data.Count == 0)
            {
                return;
            }

            foreach (var raw in data)
            {
                double value = raw * _GainFactor;
                if (_Count == 0 || value > PeakValue)
                {
                    PeakValue = value;
                }
                _Sum += value;
                _Count++;
                _Window.Enqueue(value);
                while (_Window.Count > _WindowSize)
                {
                    _Window.Dequeue();
                }
            }

            MeanValue = _Sum / _Count;
            LatestPeak = _Window.Max();
            LatestMean = _Window.Average();
            BarData[0].YValue = PeakValue;
            BarData[1].YValue = MeanValue;
        }
    }
}
