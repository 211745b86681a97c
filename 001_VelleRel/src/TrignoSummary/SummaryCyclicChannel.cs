using System;
using System.Collections.Generic;
using System.Linq;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// One source channel of a recording cut into cycles by a reference (trigger) channel. A
    /// subclass decides where cycles start and end; this class keeps the source samples, the cycles
    /// found (each resampled onto the NormalMin..NormalMax axis), their running average and the
    /// mean with a band of one standard deviation either side.
    /// </summary>
    public abstract class SummaryCyclicChannel
    {
        protected List<SummaryDataPoint> _DataList;
        protected List<SummaryDataPoint> _DownSampleList;
        /// <summary>
        /// Source samples read so far, searched for the samples of each cycle.
        /// </summary>
        protected List<SummaryDataPoint> _DataBuffer;
        /// <summary>
        /// Sign of the last reference sample; 0 until the reference has been seen away from zero.
        /// </summary>
        protected int _Sign;
        protected DateTime _Start;
        protected DateTime _Stop;
        protected float _Gain;
        protected float _NormalMin;
        protected float _NormalMax;
        protected List<SummaryDataPoint> _AverageData;
        /// <summary>
        /// Each accepted cycle, resampled, in the order found.
        /// </summary>
        protected List<List<SummaryDataPoint>> _PlotQueue;
        /// <summary>
        /// 1 before the first cycle; one more after each accepted cycle.
        /// </summary>
        protected int _RepeatIndex;
        private List<SummaryDeviationPoint> _StandardDeviationList;

        public List<OnCycleRange> _CycleRangeList;

        public string ModelName { get; private set; }

        public string AxisLabel { get; private set; }

        public float Min { get; private set; }

        public float Max { get; private set; }

        public float NormalMin
        {
            get
            {
                return _NormalMin;
            }
        }

        public float NormalMax
        {
            get
            {
                return _NormalMax;
            }
        }

        /// <summary>
        /// The source samples of the read window, at most about 1000 of them, for a chart.
        /// </summary>
        public List<SummaryDataPoint> DownSampleData
        {
            get
            {
                return _DownSampleList;
            }
        }

        /// <summary>
        /// One point per position in the cycle: the mean over the cycles found, with High and Low
        /// one standard deviation above and below it. Empty until a cycle has been found.
        /// </summary>
        public List<SummaryDeviationPoint> StandardDeviationList
        {
            get
            {
                return _StandardDeviationList;
            }
        }

        /// <summary>
        /// min and max are the display range of the source after gain; normalMin and normalMax the
        /// X range a cycle is laid out on. The id, channel indices and rates are not kept: nothing
        /// reads them back.
        /// </summary>
        protected SummaryCyclicChannel(Guid id, int sourceid, int refid, double sourcefreq, double reffreq,
                            string modelName, float min, float max, float normalMin, float normalMax, float gain, string axislabel)
        {
            ModelName = modelName;
            Min = min;
            Max = max;
            _NormalMin = normalMin;
            _NormalMax = normalMax;
            _Gain = gain;
            AxisLabel = axislabel;
            _DataList = new List<SummaryDataPoint>();
            _DownSampleList = new List<SummaryDataPoint>();
            _StandardDeviationList = new List<SummaryDeviationPoint>();
        }

        /// <summary>
        /// Reads the source samples between startdate and enddate (X values are DateTimes) and cuts
        /// them into cycles at the reference channel's events.
        /// </summary>
        public abstract void ReadData(List<SummaryDataPoint> sourcelist, List<SummaryDataPoint> reflist,
                                        DateTime startdate, DateTime enddate);

        /// <summary>
        /// Takes one resampled cycle into the cycle list and the average.
        /// </summary>
        protected abstract void ProcessData(List<SummaryDataPoint> list);

        /// <summary>
        /// Forgets all cycles and read samples.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Rebuilds StandardDeviationList from the cycles found: at each position the mean of the
        /// cycles' values and the population standard deviation around it. Cycles are as long as
        /// the first one; a position missing in a cycle is left out for that cycle.
        /// </summary>
        protected void DeviationData()
        {
            _StandardDeviationList = new List<SummaryDeviationPoint>();
            if (_PlotQueue == null || _PlotQueue.Count == 0)
            {
                return;
            }

            List<SummaryDataPoint> first = _PlotQueue[0];
            for (int index = 0; index < first.Count; index++)
            {
                List<double> values = _PlotQueue.Where(t => t.Count > index).Select(t => t[index].YValue).ToList();
                double mean = values.Average();
                double deviation = Math.Sqrt(values.Select(t => (t - mean) * (t - mean)).Average());
                _StandardDeviationList.Add(new SummaryDeviationPoint(first[index].XValue, mean, mean + deviation, mean - deviation));
            }
        }
    }
}
