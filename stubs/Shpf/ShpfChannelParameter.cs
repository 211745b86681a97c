// Stand-in for the recording-file library's Shpf.ShpfChannelParameter: one channel's description in a recording.
using System;
using Shpf.Global;

namespace Shpf
{
    public partial class ShpfChannelParameter
    {
        public ShpfChannelParameter(int channelIndex, double gain, double centerVoltageCounts, double lsbAsVoltage,
            double voltageOffset, int activeClientPort, int referenceChannel, double rangeMin, double rangeMax,
            double sampleRate, double maxSampleRate, double channelSkip, int averagingWindowWidth,
            int firstContinuousAverageSampleSet, bool armed, bool imported, int lveParent, double frequency,
            int channelWidth, string name, string unit, string captureHardware, HpfChannelType channelType,
            ChannelDataType dataType, string startTrigger, string stopTrigger, string startTime)
        {
            ChannelIndex = channelIndex;
            Gain = gain;
            CenterVoltageCounts = centerVoltageCounts;
            LsbAsVoltage = lsbAsVoltage;
            VoltageOffset = voltageOffset;
            ActiveClientPort = activeClientPort;
            ReferenceChannel = referenceChannel;
            RangeMin = rangeMin;
            RangeMax = rangeMax;
            SampleRate = sampleRate;
            MaxSampleRate = maxSampleRate;
            ChannelSkip = channelSkip;
            AveragingWindowWidth = averagingWindowWidth;
            FirstContinuousAverageSampleSet = firstContinuousAverageSampleSet;
            Armed = armed;
            Imported = imported;
            LveParent = lveParent;
            Frequency = frequency;
            ChannelWidth = channelWidth;
            Name = name;
            Unit = unit;
            CaptureHardware = captureHardware;
            ChannelType = channelType;
            DataType = dataType;
            StartTrigger = startTrigger;
            StopTrigger = stopTrigger;
            StartTime = startTime;
        }

        public int ChannelIndex { get; set; }
        public double Gain { get; set; }
        public double CenterVoltageCounts { get; set; }
        public double LsbAsVoltage { get; set; }
        public double VoltageOffset { get; set; }
        public int ActiveClientPort { get; set; }
        public int ReferenceChannel { get; set; }
        public double RangeMin { get; set; }
        public double RangeMax { get; set; }
        public double SampleRate { get; set; }
        public double MaxSampleRate { get; set; }
        public double ChannelSkip { get; set; }
        public int AveragingWindowWidth { get; set; }
        public int FirstContinuousAverageSampleSet { get; set; }
        public bool Armed { get; set; }
        public bool Imported { get; set; }
        public int LveParent { get; set; }
        public double Frequency { get; set; }
        /// <summary>Values this channel holds in each data frame.</summary>
        public int ChannelWidth { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string CaptureHardware { get; set; }
        public HpfChannelType ChannelType { get; set; }
        public ChannelDataType DataType { get; set; }
        public string StartTrigger { get; set; }
        public string StopTrigger { get; set; }
        public string StartTime { get; set; }

        /// <summary>The channel's sample rate in samples per second.</summary>
        public float PerChannelSampleRate
        {
            get { return (float)SampleRate; }
        }
    }
}
