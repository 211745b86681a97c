using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Shpf;
using Shpf.Exceptions;
using VelleRel.TrignoTrigger;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// Reads a recording and cuts each source channel into onset cycles at the rising edges of its
    /// trigger channel (one SummaryCyclicOnsetChannel each). Trigger channels are those whose own
    /// name (after "sensor: ") contains "Trigger". Each cycle is resampled to 80 points over
    /// 0..100 % of the cycle.
    /// </summary>
    public class SummaryCyclicModel
    {
        private const int NormalSize = 80;
        private const float NormalMin = 0f;
        private const float NormalMax = 100f;
        private const string TriggerText = "Trigger";

        private DateTime _StartDateTime;
        private DateTime _EndDateTime;
        private List<SummaryCyclicChannel> _ChannelModelList = new List<SummaryCyclicChannel>();
        private List<ShpfChannelParameter> _Parameters;
        private List<List<SummaryDataPoint>> _Data;

        public DateTime StartDateTime
        {
            get
            {
                return _StartDateTime;
            }
        }

        public List<SummaryCyclicChannel> ChannelModelList
        {
            get
            {
                return _ChannelModelList;
            }
        }

        /// <summary>
        /// False when no source channel could be paired with a trigger channel.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return _ChannelModelList.Count > 0;
            }
        }

        /// <summary>
        /// Highest display maximum of the channels (0 when there are none).
        /// </summary>
        public float Line_Y_Max { get; private set; }

        /// <summary>
        /// Lowest display minimum of the channels (0 when there are none).
        /// </summary>
        public float Line_Y_Min { get; private set; }

        /// <summary>
        /// Every channel whose name contains sourcegroup (and is no trigger) is a source; it is cut by
        /// the trigger whose reference index it shares, else by a trigger of the same sensor, else by
        /// the first trigger. Values and ranges are multiplied by gain.
        /// </summary>
        public SummaryCyclicModel(string filename, bool isMVC, float gain, string sourcegroup, string refgroup)
        {
            ReadFile(filename);
            var triggers = Enumerable.Range(0, _Parameters.Count)
                .Where(i => OwnName(_Parameters[i].Name).IndexOf(refgroup, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            if (triggers.Count > 0)
            {
                for (int i = 0; i < _Parameters.Count; i++)
                {
                    if (triggers.Contains(i) || OwnName(_Parameters[i].Name).IndexOf(sourcegroup, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        continue;
                    }
                    int reference = triggers.Where(t => _Parameters[t].FirstContinuousAverageSampleSet == _Parameters[i].FirstContinuousAverageSampleSet
                                                        && _Parameters[i].FirstContinuousAverageSampleSet > 0)
                        .Concat(triggers.Where(t => SensorName(_Parameters[t].Name) == SensorName(_Parameters[i].Name)))
                        .Concat(triggers).First();
                    AddChannel(i, reference, gain, isMVC ? "EMG RMS(%MVC)" : AxisLabel(i, gain));
                }
            }
            UpdateRange();
        }

        /// <summary>
        /// Pairs channels by the trigger rules of the recording's ".config": for each rule the source
        /// channel recorded with its SourceIndex is cut by the trigger channel recorded with its
        /// TriggerIndex. EMG and RMS channels are shown in mV (gain 1000), the others as recorded.
        /// </summary>
        public SummaryCyclicModel(string filename, TriggerManager manager)
        {
            ReadFile(filename);
            foreach (var rule in manager.TriggerMap)
            {
                int source = Enumerable.Range(0, _Parameters.Count)
                    .Where(i => !IsTrigger(i) && _Parameters[i].FirstContinuousAverageSampleSet == rule.SourceIndex)
                    .DefaultIfEmpty(-1).First();
                int reference = Enumerable.Range(0, _Parameters.Count)
                    .Where(i => IsTrigger(i) && _Parameters[i].FirstContinuousAverageSampleSet == rule.TriggerIndex)
                    .DefaultIfEmpty(-1).First();
                if (source < 0 || reference < 0)
                {
                    continue;
                }
                string name = OwnName(_Parameters[source].Name);
                float gain = name.IndexOf("EMG", StringComparison.OrdinalIgnoreCase) >= 0
                             || name.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0 ? 1000f : 1f;
                AddChannel(source, reference, gain, AxisLabel(source, gain));
            }
            UpdateRange();
        }

        /// <summary>
        /// Loads every channel of the file; X values are DateTimes from the file's start time.
        /// </summary>
        private void ReadFile(string filename)
        {
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                ShpfFile shpfFile = new ShpfFile();
                shpfFile.LoadShpfFile(fs);
                var header = shpfFile.ReadHeader();
                _Parameters = shpfFile.ReadParameterList();
                if (header.ChannelNum != _Parameters.Count)
                {
                    throw new ShpfException("Shpf file invalid");
                }

                DateTime.TryParse(_Parameters[0].StartTime, out _StartDateTime);
                _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);

                // Maps each value of a frame to its channel, channel widths back to back.
                var slots = new List<int>();
                _Data = new List<List<SummaryDataPoint>>();
                for (int i = 0; i < _Parameters.Count; i++)
                {
                    _Data.Add(new List<SummaryDataPoint>());
                    slots.AddRange(Enumerable.Repeat(i, _Parameters[i].ChannelWidth));
                }

                int[] counts = new int[_Parameters.Count];
                for (int frame = 0; frame < shpfFile.TotalFrames; frame++)
                {
                    float[] values = shpfFile.ReadDataFrame();
                    for (int j = 0; j < values.Length && j < slots.Count; j++)
                    {
                        int channel = slots[j];
                        _Data[channel].Add(new SummaryDataPoint(
                            _StartDateTime.AddSeconds((double)counts[channel] / _Parameters[channel].PerChannelSampleRate), values[j]));
                        counts[channel]++;
                    }
                }

                double seconds = Enumerable.Range(0, _Parameters.Count)
                    .Select(i => (double)counts[i] / _Parameters[i].PerChannelSampleRate).DefaultIfEmpty(0).Max();
                _EndDateTime = DateTime.SpecifyKind(_StartDateTime.AddSeconds(seconds), DateTimeKind.Utc);
            }
        }

        private void AddChannel(int source, int reference, float gain, string axislabel)
        {
            var channel = new SummaryCyclicOnsetChannel(Guid.NewGuid(), source, reference,
                _Parameters[source].PerChannelSampleRate, _Parameters[reference].PerChannelSampleRate, _Parameters[source].Name,
                (float)(_Parameters[source].RangeMin * gain), (float)(_Parameters[source].RangeMax * gain),
                NormalMin, NormalMax, gain, NormalSize, axislabel);
            // The channel scales the points it is given, so it gets its own copies.
            channel.ReadData(_Data[source].Select(t => new SummaryDataPoint(t.XValue, t.YValue)).ToList(), _Data[reference],
                _StartDateTime, _EndDateTime);
            _ChannelModelList.Add(channel);
        }

        private void UpdateRange()
        {
            Line_Y_Max = _ChannelModelList.Select(t => t.Max).DefaultIfEmpty(0).Max();
            Line_Y_Min = _ChannelModelList.Select(t => t.Min).DefaultIfEmpty(0).Min();
        }

        private bool IsTrigger(int index)
        {
            return OwnName(_Parameters[index].Name).IndexOf(TriggerText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Recorded names read "sensor: channel".
        /// </summary>
        private static string OwnName(string name)
        {
            int split = name.LastIndexOf(": ");
            return split < 0 ? name : name.Substring(split + 2);
        }

        private static string SensorName(string name)
        {
            int split = name.LastIndexOf(": ");
            return split < 0 ? string.Empty : name.Substring(0, split);
        }

        private string AxisLabel(int index, float gain)
        {
            string name = OwnName(_Parameters[index].Name);
            if (gain != 1000f)
            {
                return _Parameters[index].Unit;
            }
            string kind = name.IndexOf("FSR", StringComparison.OrdinalIgnoreCase) >= 0 ? "FSR"
                : name.IndexOf("Analog", StringComparison.OrdinalIgnoreCase) >= 0 ? "Analog" : "EMG";
            return name.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0 ? kind + " RMS(mV)" : kind + "(mV)";
        }
    }
}
