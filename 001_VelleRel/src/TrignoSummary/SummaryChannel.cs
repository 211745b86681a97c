/*
 * Holds one recorded channel for a summary. LoadData stores either all of its points or those
 * inside a time window, along with a down-sampled copy for charts and the peak and mean.
 * GetBarData turns that peak and mean into two labelled bar points. Until LoadData runs, both bar
 * values are 0.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VelleRel.Util;

namespace VelleRel.TrignoSummary
{
    public class SummaryChannel
    {
        private List<SummaryDataPoint> _DataList;
        private List<SummaryDataPoint> _DownSampleList;
        private double _PeakValue;
        private double _MeanValue;

        public int ChannelIndex { get; }
        public string ChannelName { get; }
        public double RangeMax { get; }
        public double RangeMin { get; }
        public List<SummaryDataPoint> DataList { get => _DataList; }
        public List<SummaryDataPoint> DownSampleList { get => _DownSampleList; }
        public double PeakValue { get => _PeakValue; }
        public double MeanValue { get => _MeanValue; }

        public SummaryChannel(int index, string name, double rangemin, double rangemax)
        {
            _DataList = new List<SummaryDataPoint>();
            _DownSampleList = new List<SummaryDataPoint>();
            ChannelIndex = index;
            ChannelName = name;
            RangeMin = rangemin;
            RangeMax = rangemax;
        }

        /// <summary>
        /// Any other range type leaves the earlier data, peak and mean as they were.
        /// </summary>
        public void LoadData(List<SummaryDataPoint> data, DateTime startdate, DateTime enddate, TimeRangeType type)
        {
            if (type == TimeRangeType.Absolute)
            {
                // X values must be DateTimes for this cast, and both ends of the window are
                // inclusive.
                _DataList = data.Where(t => (DateTime)t.XValue >= startdate && (DateTime)t.XValue <= enddate).ToList();
                _DownSampleList = FileUtils.DownSampleList(_DataList, 1000);
                // Max and Average throw on an empty sequence, so a window holding no samples makes
                // LoadData fail here.
                _PeakValue = _DataList.Select(t => t.YValue).Max();
                _MeanValue = _DataList.Select(t => t.YValue).Average();
            }
            else if (type == TimeRangeType.Relative)
            {
                // The caller's list itself is kept, not a copy, so later changes to it show here.
                _DataList = data;
                _DownSampleList = FileUtils.DownSampleList(_DataList, 1000);
                _PeakValue = _DataList.Select(t => t.YValue).Max();
                _MeanValue = _DataList.Select(t => t.YValue).Average();
            }
        }

        public List<SummaryDataPoint> GetBarData()
        {
            List<SummaryDataPoint> list = new List<SummaryDataPoint>();
            // The labels become the X values, giving one category bar each.
            list.Add(new SummaryDataPoint("Peak EMG RMS", _PeakValue));
            list.Add(new SummaryDataPoint("MEAN EMG RMS", _MeanValue));
            return list;
        }

    }
}
