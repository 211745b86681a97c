using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// Peak and mean of every streamed RMS channel of the live screen, with one pie slice per
    /// channel for the peaks (_PeakValue) and for the means (_MeanValue). Min and Max are the bar
    /// axis range in display units: the values given (in V) times the gain.
    /// </summary>
    public class PeakMeanViewModel
    {
        public readonly string _Peak_EMG_Ratio_Pie_Title = "Peak EMG Ratio";
        public readonly string _Mean_EMG_Ratio_Pie_Title = "Mean EMG Ratio";

        private readonly Dictionary<Guid, PieDataPoint> _PeakSlices = new Dictionary<Guid, PieDataPoint>();
        private readonly Dictionary<Guid, PieDataPoint> _MeanSlices = new Dictionary<Guid, PieDataPoint>();
        private readonly bool _IsMVC;
        private readonly float _Gain;

        public Dictionary<Guid, PeakMeanChannel> _ChannelDict;

        public ObservableCollection<PieDataPoint> _PeakValue;

        public ObservableCollection<PieDataPoint> _MeanValue;

        public float Min { get; private set; }

        public float Max { get; private set; }

        public string _Bar_Title
        {
            get
            {
                return _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)";
            }
        }

        public PeakMeanViewModel(Guid id, string modelName, float min, float max, int gain, bool isMVC)
        {
            _Gain = gain;
            _IsMVC = isMVC;
            SetMin(min);
            SetMax(max);
            _ChannelDict = new Dictionary<Guid, PeakMeanChannel>();
            _PeakValue = new ObservableCollection<PieDataPoint>();
            _MeanValue = new ObservableCollection<PieDataPoint>();
        }

        public void SetMin(float min)
        {
            Min = min * _Gain;
        }

        public void SetMax(float max)
        {
            Max = max * _Gain;
        }

        /// <summary>
        /// A key already added is replaced.
        /// </summary>
        public void AddSeries(Guid key, PeakMeanChannel channel)
        {
            _ChannelDict[key] = channel;
            if (!_PeakSlices.ContainsKey(key))
            {
                _PeakSlices[key] = new PieDataPoint(channel.ChannelName, 0);
                _PeakValue.Add(_PeakSlices[key]);
                _MeanSlices[key] = new PieDataPoint(channel.ChannelName, 0);
                _MeanValue.Add(_MeanSlices[key]);
            }
            _PeakSlices[key].XValue = channel.ChannelName;
            _MeanSlices[key].XValue = channel.ChannelName;
        }

        /// <summary>
        /// Data of a channel that was not added is ignored.
        /// </summary>
        public void ReadData(Guid key, List<double> data)
        {
            PeakMeanChannel channel;
            if (!_ChannelDict.TryGetValue(key, out channel))
            {
                return;
            }
            channel.ReadData(data);
            _PeakSlices[key].YValue = channel.PeakValue;
            _MeanSlices[key].YValue = channel.MeanValue;
        }
    }
}
