/*
 * Cuts a gained source signal into cycles that run from one rising edge of a reference signal to
 * the next. Each cycle is resampled to a fixed number of points, and the class keeps both the
 * per-cycle curves and their running average. ReadData filters and scales the source and appends
 * it to a buffer that lives until Reset. It then walks the reference signs and hands each complete
 * edge-to-edge span to ProcessData. Edge state (_Sign, _Start, _Stop) also survives between
 * ReadData calls, so a cycle can close on a later call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelleRel.Util;
using VelleRel.TrignoSummary;

namespace VelleRel.TrignoSummary
{
    public class SummaryCyclicOnsetChannel : SummaryCyclicChannel
    {
        /// <summary>
        /// Number of points each cycle is resampled to; a cycle is used only if the resampler
        /// returns exactly this many.
        /// </summary>
        private int _NormWindowSize;
        private int _Offset;
        private bool _SignSeeded;

        public SummaryCyclicOnsetChannel(Guid id, int sourceid, int refid, double sourcefreq, double reffreq,
                            string modelName, float min, float max, float normalMin, float normalMax, float gain,int normSize, string axislabel)
            : base(id, sourceid, refid, sourcefreq, reffreq, modelName, min, max, normalMin, normalMax,gain,axislabel)
        {
            _NormWindowSize = normSize;
            Reset();
        }

        public override void ReadData(List<SummaryDataPoint> sourcelist, List<SummaryDataPoint> reflist,
                                        DateTime startdate, DateTime enddate)
        {

            // The Select scales each kept point in place, so the caller's SummaryDataPoint objects
            // carry the gain afterwards.
            _DataList = sourcelist.Where(t => ((DateTime)t.XValue >= startdate && (DateTime)t.XValue <= enddate))
                .Select(point => { point.YValue = point.YValue * _Gain; return point; }).ToList();
            _DownSampleList = FileUtils.DownSampleList(_DataList, 1000);
            _DataBuffer.AddRange(_DataList);

            for (var index = 0; index < reflist.Count; index++)
            {
                if (_Sign == 0 && !_SignSeeded)
                    _Sign = Math.Sign(reflist[index].YValue);
                else
                {
                    var curSign = Math.Sign(reflist[index].YValue);
                    // A rising edge is a move to a positive sign from 0 or negative. Example:
                    // signs -1, -1, +1 at t=2, -1, +1 at t=5. The edge at t=2 only opens a cycle
                    // because _Start is still MaxValue; the edge at t=5 closes [2, 5] and opens
                    // the next cycle.
                    if (_Sign != curSign && curSign > 0)
                    {
                        _Stop = (DateTime)reflist[index].XValue;
                        if (_Start > _Stop)
                        {
                            _Start = _Stop;
                            _Offset = 0;
                            _Start = (DateTime)reflist[index].XValue;
                            _Stop = (DateTime)reflist[index].XValue;
                        }
                        else
                        {
                            var onCycleList = FileUtils.DownSampleListFixedSize(_DataBuffer.Where(t => ((DateTime)t.XValue >= _Start && (DateTime)t.XValue <= _Stop)).ToList(), _NormWindowSize);
                            if (onCycleList.Count() == _NormWindowSize)
                            {
                                ProcessData(onCycleList);
                            }
                            _Start = _Stop;
                        }
                    }
                    _Offset++;
                    _Sign = curSign;
                    _SignSeeded = true;
                }
            }
            DeviationData();
        }

        protected override void ProcessData(List<SummaryDataPoint> list)
        {
            _CycleRangeList.Add(new OnCycleRange(_Start, _Stop));
            var maxValue = list.Select(t => t.YValue).Max();

            // X spacing for the normalized curve: with _NormalMin 0, _NormalMax 100 and 50 points
            // the step is 2, giving X values 0 to 98.
            float miniSeq = (_NormalMax - _NormalMin) / list.Count();
            List<SummaryDataPoint> newestList = new List<SummaryDataPoint>();
            for (int iIndex = 0; iIndex < list.Count; iIndex++)
            {
                newestList.Add(new SummaryDataPoint(iIndex * miniSeq, list[iIndex].YValue));
            }

            if (_RepeatIndex == 1)
            {
                _AverageData.Clear();
                for (int iIndex = 0; iIndex < list.Count; iIndex++)
                {
                    _AverageData.Add(new SummaryDataPoint(iIndex * miniSeq, list[iIndex].YValue));
                }
            }
            else
            {
                for (int iIndex = 0; iIndex < list.Count; iIndex++)
                {
                    // Running mean over cycles: with _RepeatIndex 2, a stored 4 and a new 6 give
                    // 5. It works index by index, so every cycle must have the same length, which
                    // the count check in ReadData ensures.
                    _AverageData[iIndex] = new SummaryDataPoint(iIndex * miniSeq, (_AverageData[iIndex].YValue * (_RepeatIndex - 1) + list[iIndex].YValue) / _RepeatIndex);
                }
            }
            _PlotQueue.Add(newestList);
            _RepeatIndex++;
        }

        public override void Reset()
        {
            _AverageData = new List<SummaryDataPoint>();
            _PlotQueue = new List<List<SummaryDataPoint>>();
            _RepeatIndex = 1;
            _CycleRangeList = new List<OnCycleRange>();
            _DataBuffer = new List<SummaryDataPoint>();

            // MaxValue makes the first rising edge only open a cycle, because _Start > _Stop then
            // holds.
            _Start = DateTime.MaxValue;
            _Stop = DateTime.MinValue;
            _Sign = 0;
            _SignSeeded = false;
        }
    }
}
