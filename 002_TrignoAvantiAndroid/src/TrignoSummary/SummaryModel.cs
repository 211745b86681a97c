/*
 * Reads a recorded Shpf session file and splits the interleaved samples of each data frame into
 * per-channel point lists, timed from the first channel's start time. It then hands the lists of
 * the channels whose names match a group type to SummaryChannel objects. Each constructor does all
 * the work in order: open the file, check the header, map frame slots to channels, read every
 * frame, set the time bounds, load the chosen channels, then call UpdateModel. UpdateModel derives
 * the axis ranges and the peak and mean totals, and GetPeakEMGRatio and GetMeanEMGRatio list
 * per-channel values.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Shpf;
using System.IO;
using Shpf.Exceptions;
using TrignoAvantiAndroid.Util;
using System.Text.RegularExpressions;
using Java.Util;
using VelleRel.TrignoSummary;

namespace TrignoAvantiAndroid.TrignoSummary
{
    public class SummaryModel
    {
        private string _FileName;
        /// <summary>
        /// Both titles switch to the %MVC label when the model was built with isMVC set, and show
        /// mV otherwise.
        /// </summary>
        public string _Bar_Title { get => _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)"; }
        public string _Line_Title { get => _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)"; }
        public readonly string _Peak_EMG_Ratio_Pie_Title = "Peak EMG Ratio";
        public readonly string _Mean_EMG_Ratio_Pie_Title = "Mean EMG Ratio";
        /// <summary>
        /// This is the scale applied to every sample and channel range. The first constructor sets
        /// it to 1000 or 1 from the group type. The second constructor's gain parameter hides this
        /// field, so the field stays 0 there.
        /// </summary>
        private float gain;

        private float _Line_Y_Max;
        private float _Line_Y_Min;

        private float _Line_X_Max;
        private float _Line_X_Min;

        private float _BarRangeMax;
        private float _BarRangeMin;

        /// <summary>
        /// Holds only the channels chosen by the group filter, in ascending file-channel order, and
        /// each constructor replaces this list.
        /// </summary>
        private List<SummaryChannel> _ChannelModelList = new List<SummaryChannel>();

        /// <summary>
        /// UpdateModel fills these totals from each chosen channel's PeakValue and MeanValue, and
        /// they stay 0 when no channel matched.
        /// </summary>
        private float _Peak_Sum;
        private float _Peak_Max;
        private float _Mean_Sum;
        private float _Mean_Max;

        private DateTime _StartDateTime;
        private DateTime _EndDateTime;

        private Java.Util.Date _StartDate;
        private Java.Util.Date _EndDate;

        /// <summary>
        /// This is the window the channels were loaded with. It equals the whole file span in the
        /// first constructor and is clamped to the requested dates in the second.
        /// </summary>
        private Java.Util.Date _VisibleStartDate;
        private Java.Util.Date _VisibleEndDate;

        private bool _IsMVC;
        /// <summary>
        /// True only when at least one channel matched the group filter; see UpdateModel.
        /// </summary>
        private bool mIsReady;
        private TimeRangeType _TimeRangeType;

        public DateTime StartDateTime { get => _StartDateTime; }
        public DateTime EndDateTime { get => _EndDateTime; }

        public Java.Util.Date StartDate { get => _StartDate; }
        public Java.Util.Date EndDate { get => _EndDate; }

        public Java.Util.Date VisibleStartDate { get => _VisibleStartDate; }
        public Java.Util.Date VisibleEndDate { get => _VisibleEndDate; }

        public string SessionName { get => _FileName; }

        public float Line_Y_Max { get => _Line_Y_Max; }
        public float Line_Y_Min { get => _Line_Y_Min; }
        public float Line_X_Max { get => _Line_X_Max; }
        public float Line_X_Min { get => _Line_X_Min; }

        public float Bar_Range_Max { get => _BarRangeMax; }
        public float Bar_Range_Min { get => _BarRangeMin; }

        public float Peak_Sum { get => _Peak_Sum; }
        public float Peak_Max { get => _Peak_Max; }
        public float Mean_Sum { get => _Mean_Sum; }
        public float Mean_Max { get => _Mean_Max; }


        public bool IsReady { get => mIsReady; }
        public List<SummaryChannel> ChannelModelList { get => _ChannelModelList; }
        public TimeRangeType TimeType { get => _TimeRangeType; }

        public SummaryModel(string filename, bool isMVC, float tempgain, string grouptype, TimeRangeType type)
        {
            // Keeps the text after the last '/', so "a/b.shpf" gives "b.shpf". With no '/',
            // LastIndexOf returns -1 and the whole name is kept.
            _FileName = filename.Substring(filename.LastIndexOf("/") + 1);

            // grouptype must contain a ':' because the part after it is read as types[1]. If that
            // part mentions EMG or RMS, ignoring case, values are scaled by 1000; otherwise they
            // are left as stored.
            var types = grouptype.Split(':');
            if (types[1].IndexOf("EMG", StringComparison.OrdinalIgnoreCase) >= 0 || types[1].IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                gain = 1000f;
            }
            else
            {
                gain = 1f;
            }
            _IsMVC = isMVC;
            _TimeRangeType = type;
            _ChannelModelList = new List<SummaryChannel>();
            // The stream is opened read-only and is closed only at the end of the constructor,
            // after every frame has been read.
            FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            ShpfFile mFile = new ShpfFile();
            mFile.LoadShpfFile(stream);

            ShpfHeader mhead = mFile.ReadHeader();

            List<ShpfChannelParameter> mChannelList = mFile.ReadParameterList();
            // The header's channel count must equal the number of parameter entries read, or a
            // ShpfException stops construction.
            if (mhead.ChannelNum != mChannelList.Count)
            {
                throw new ShpfException("Shpf file invalid");
            }
            // All timing comes from the first channel's start time. If it does not parse, TryParse
            // leaves DateTime.MinValue, and that value is then marked UTC without being shifted.
            DateTime.TryParse(mChannelList[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);

            // Maps each sample slot of a frame to its channel, with each channel filling
            // ChannelWidth consecutive slots. For example, widths 2, 1 and 3 give [0, 0, 1, 2, 2,
            // 2].
            int[] perframetoindex = new int[mhead.SampleNumPerFrame];

            // Keeps a running sample count per channel, which becomes each sample's time offset.
            int[] ctotalz = new int[mhead.ChannelNum];

            int beginx = 0;
            int maxchannelwidth = mChannelList.Select(t => t.ChannelWidth).Max();

            // Holds one point list per file channel, chosen or not, so a list's index equals the
            // channel index later matched against SummaryChannel.ChannelIndex.
            var templist = new List<List<SummaryDataPoint>>();
            // Whitespace is stripped from both the group type and the channel names before the
            // case-insensitive match.
            string tempheader = Regex.Replace(grouptype, @"\s", "");
            // An orientation group chooses channels whose names contain Roll, Pitch or Yaw. Every
            // other channel is still mapped, so the frame slots stay aligned.
            if (tempheader.IndexOf("Orientation", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                for (int i = 0; i < mChannelList.Count; i++)
                {
                    var tempname = Regex.Replace(mChannelList[i].Name, @"\s", "");
                    if (tempname.IndexOf("Roll", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Channel ranges are scaled by the same gain as the samples.
                        SummaryChannel temp = new SummaryChannel(i,mChannelList[i].Name, mChannelList[i].RangeMin * gain, mChannelList[i].RangeMax * gain);
                        _ChannelModelList.Add(temp);
                    }
                    else if (tempname.IndexOf("Pitch", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        SummaryChannel temp = new SummaryChannel(i, mChannelList[i].Name, mChannelList[i].RangeMin * gain, mChannelList[i].RangeMax * gain);
                        _ChannelModelList.Add(temp);
                    }
                    else if (tempname.IndexOf("Yaw", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        SummaryChannel temp = new SummaryChannel(i, mChannelList[i].Name, mChannelList[i].RangeMin * gain, mChannelList[i].RangeMax * gain);
                        _ChannelModelList.Add(temp);
                    }
                    var templist2 = new List<SummaryDataPoint>();
                    templist.Add(templist2);
                    for (int j = 0; j < mChannelList[i].ChannelWidth; j++)
                    {
                        perframetoindex[beginx] = i;
                        beginx++;
                    }
                }
            }
            else
            {
                for (int i = 0; i < mChannelList.Count; i++)
                {
                    var tempname2 = Regex.Replace(mChannelList[i].Name, @"\s", "");
                    // Outside the orientation case, a channel is chosen only when its name
                    // contains the whole stripped group type, including the ':' and both parts.
                    if (tempname2.IndexOf(tempheader, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        SummaryChannel temp = new SummaryChannel(i, mChannelList[i].Name, mChannelList[i].RangeMin * gain, mChannelList[i].RangeMax * gain);
                        _ChannelModelList.Add(temp);
                    }
                    var templist2 = new List<SummaryDataPoint>();
                    templist.Add(templist2);
                    for (int j = 0; j < mChannelList[i].ChannelWidth; j++)
                    {
                        perframetoindex[beginx] = i;
                        beginx++;
                    }
                }
            }

            // Absolute mode stamps each point with a DateTime, while the branch below stores
            // elapsed seconds instead.
            if(type == TimeRangeType.Absolute)
            {
                for (int i = 0; i < mhead.TotalFrames; i++)
                {
                    var temp = mFile.ReadDataFrame();
                    for (int j = 0; j < temp.Length; j++)
                    {
                        // The rate is a float, so the division is too and each sample keeps its own
                        // time: at 2000 Hz sample 1 falls at 0.5 ms.
                        templist[perframetoindex[j]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(ctotalz[perframetoindex[j]] / mChannelList[perframetoindex[j]].PerChannelSampleRate), temp[j] * gain));
                        ctotalz[perframetoindex[j]] += 1;
                    }
                }

                // The end time is channel 0's sample count divided by its rate, so 4000 samples at
                // 2000 Hz gives the start plus 2 seconds. Channels with other rates or counts do
                // not move it.
                _EndDateTime = _StartDateTime.AddSeconds((ctotalz[0]) / (float)mChannelList[perframetoindex[0]].PerChannelSampleRate);
                _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);

                _StartDate = StringUtils.ConvertToCalendar(_StartDateTime).Time;
                _EndDate = StringUtils.ConvertToCalendar(_EndDateTime).Time;

                // With no window requested, the visible range equals the whole recording.
                _VisibleStartDate = StringUtils.ConvertToCalendar(_StartDateTime).Time;
                _VisibleEndDate = StringUtils.ConvertToCalendar(_EndDateTime).Time;

                for (int i = 0; i < templist.Count; i++)
                {
                    // Only the chosen channels have a SummaryChannel, and the point lists of the
                    // other channels are dropped.
                    var temp = _ChannelModelList.Where(t => t.ChannelIndex == i).FirstOrDefault();
                    if (temp != null)
                    {
                        // Points are copied into the VelleRel point type, and the enum is cast by
                        // its underlying value, so both TimeRangeType enums must keep the same
                        // numbering.
                        temp.LoadData(templist[i].Select(p => new VelleRel.TrignoSummary.SummaryDataPoint(p.XValue, p.YValue)).ToList(), _StartDateTime, _EndDateTime, (VelleRel.TrignoSummary.TimeRangeType)type);
                    }
                }

            }
            else 
            {
                for (int i = 0; i < mhead.TotalFrames; i++)
                {
                    var temp = mFile.ReadDataFrame();
                    for (int j = 0; j < temp.Length; j++)
                    {
                        // Relative points carry seconds from the start as a float instead of a
                        // DateTime.
                        templist[perframetoindex[j]].Add(new SummaryDataPoint(ctotalz[perframetoindex[j]] / mChannelList[perframetoindex[j]].PerChannelSampleRate, temp[j] * gain));
                        ctotalz[perframetoindex[j]] += 1;
                    }
                }

                _EndDateTime = _StartDateTime.AddSeconds((ctotalz[0]) / (float)mChannelList[perframetoindex[0]].PerChannelSampleRate);
                _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);

                _StartDate = StringUtils.ConvertToCalendar(_StartDateTime).Time;
                _EndDate = StringUtils.ConvertToCalendar(_EndDateTime).Time;

                _VisibleStartDate = StringUtils.ConvertToCalendar(_StartDateTime).Time;
                _VisibleEndDate = StringUtils.ConvertToCalendar(_EndDateTime).Time;

                for (int i = 0; i < templist.Count; i++)
                {
                    var temp = _ChannelModelList.Where(t => t.ChannelIndex == i).FirstOrDefault();
                    if (temp != null)
                    {
                        temp.LoadData(templist[i].Select(p => new VelleRel.TrignoSummary.SummaryDataPoint(p.XValue, p.YValue)).ToList(), _StartDateTime, _EndDateTime, (VelleRel.TrignoSummary.TimeRangeType)type);
                    }
                }
            }

            // The line X axis runs from 0 to the recording length in seconds, using the same
            // channel 0 count and rate as the end time.
            _Line_X_Max = ctotalz[0] / (float)mChannelList[perframetoindex[0]].PerChannelSampleRate;
            _Line_X_Min = 0;


            // UpdateModel must run after every channel has loaded its data, because it reads each
            // channel's PeakValue and MeanValue.
            UpdateModel();
            stream.Close();
        }





        /// <summary>
        /// The caller supplies the gain and a date window. The group type is matched as a whole,
        /// with no Orientation case, and points are always stamped as DateTimes whatever the type,
        /// although the type is still stored and passed to LoadData.
        /// </summary>
        public SummaryModel(string filename, bool isMVC, Java.Util.Date startdate, Java.Util.Date enddate, float gain, string grouptype, TimeRangeType type)
        {
            _FileName = filename.Substring(filename.LastIndexOf("/") + 1);

            _IsMVC = isMVC;
            _ChannelModelList = new List<SummaryChannel>();
            _TimeRangeType = type;
            FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            ShpfFile mFile = new ShpfFile();
            mFile.LoadShpfFile(stream);

            ShpfHeader mhead = mFile.ReadHeader();

            List<ShpfChannelParameter> mChannelList = mFile.ReadParameterList();
            if (mhead.ChannelNum != mChannelList.Count)
            {
                throw new ShpfException("Shpf file invalid");
            }
            DateTime.TryParse(mChannelList[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);

            int[] perframetoindex = new int[mhead.SampleNumPerFrame];

            int[] ctotalz = new int[mhead.ChannelNum];

            int beginx = 0;
            int maxchannelwidth = mChannelList.Select(t => t.ChannelWidth).Max();

            var templist = new List<List<SummaryDataPoint>>();

            string tempheader = Regex.Replace(grouptype, @"\s", "");

            for (int i = 0; i < mChannelList.Count; i++)
            {
                if (Regex.Replace(mChannelList[i].Name, @"\s", "").IndexOf(tempheader, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SummaryChannel temp = new SummaryChannel(i, mChannelList[i].Name, mChannelList[i].RangeMin * gain, mChannelList[i].RangeMax * gain);
                    _ChannelModelList.Add(temp);
                }

                var templist2 = new List<SummaryDataPoint>();
                templist.Add(templist2);
                for (int j = 0; j < mChannelList[i].ChannelWidth; j++)
                {
                    perframetoindex[beginx] = i;
                    beginx++;
                }
            }

            for (int i = 0; i < mhead.TotalFrames; i++)
            {
                var temp = mFile.ReadDataFrame();
                for (int j = 0; j < temp.Length; j++)
                {
                    templist[perframetoindex[j]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(ctotalz[perframetoindex[j]] / mChannelList[perframetoindex[j]].PerChannelSampleRate), temp[j] * gain));
                    ctotalz[perframetoindex[j]] += 1;
                }
            }

            // Unlike in the first constructor, the end time here is not re-marked as UTC.
            _EndDateTime = _StartDateTime.AddSeconds((ctotalz[0]) / (float)mChannelList[perframetoindex[0]].PerChannelSampleRate);

            _StartDate = StringUtils.ConvertToCalendar(_StartDateTime).Time;
            _EndDate = StringUtils.ConvertToCalendar(_EndDateTime).Time;
            
            // Clamps the requested window to the recording by taking the later of the two starts
            // and the earlier of the two ends. For example, a request ending after the file's end
            // yields the file's end.
            _VisibleStartDate = startdate.After(_StartDate)?startdate:_StartDate;
            _VisibleEndDate = enddate.Before(_EndDate)? enddate : _EndDate;
            // The Java Date bounds are turned back into DateTime values for LoadData, using each
            // Date's timezone offset in minutes.
            DateTime vStartDate = StringUtils.FromUnixTime(_VisibleStartDate.Time, TimeSpan.FromMinutes(_VisibleStartDate.TimezoneOffset));
            DateTime vEndDate = StringUtils.FromUnixTime(_VisibleEndDate.Time, TimeSpan.FromMinutes(_VisibleEndDate.TimezoneOffset));

            for (int i = 0; i < templist.Count; i++)
            {
                var temp = _ChannelModelList.Where(t => t.ChannelIndex == i).FirstOrDefault();
                if (temp != null)
                {
                    // Channels load with the visible window rather than the full file span.
                    temp.LoadData(templist[i].Select(p => new VelleRel.TrignoSummary.SummaryDataPoint(p.XValue, p.YValue)).ToList(), vStartDate, vEndDate, (VelleRel.TrignoSummary.TimeRangeType)type);
                }
            }

            _Line_X_Max = ctotalz[0] / (float)mChannelList[perframetoindex[0]].PerChannelSampleRate;
            _Line_X_Min = 0;


            UpdateModel();
            stream.Close();
        }

        /// <summary>
        /// Derives ranges and totals from the chosen channels. With an empty list it only clears
        /// IsReady and leaves the other values as they were, which is 0 on a new model.
        /// </summary>
        private void UpdateModel()
        {

            if (_ChannelModelList != null && _ChannelModelList.Count != 0)
            {
                mIsReady = true;
                // The line Y range and the bar range both run from 0 to the largest scaled
                // RangeMax among the chosen channels, so ranges 5 and 11 give 11.
                _Line_Y_Max = (float)(_ChannelModelList.Select(t => t.RangeMax).Max());
                _Line_Y_Min = 0;

                _BarRangeMax = (float)_ChannelModelList.Select(t => t.RangeMax).Max();
                _BarRangeMin = 0;


                // Takes sums and maxima over all chosen channels, so peaks of 2 and 6 give a sum
                // of 8 and a max of 6.
                _Peak_Sum = (float)_ChannelModelList.Select(t => t.PeakValue).Sum();
                _Peak_Max = (float)_ChannelModelList.Select(t => t.PeakValue).Max();
                _Mean_Sum = (float)_ChannelModelList.Select(t => t.MeanValue).Sum();
                _Mean_Max = (float)_ChannelModelList.Select(t => t.MeanValue).Max();
            }
            else
            {
                mIsReady = false;
            }
        }

        /// <summary>
        /// Returns one point per chosen channel, in channel order, with the channel name as X and
        /// its PeakValue as Y. The list is empty when no channel matched.
        /// </summary>
        public List<SummaryDataPoint> GetPeakEMGRatio()
        {
            List<SummaryDataPoint> list = new List<SummaryDataPoint>();
            foreach (var item in _ChannelModelList)
            {
                list.Add(new SummaryDataPoint(item.ChannelName, item.PeakValue));
            }
            return list;
        }

        /// <summary>
        /// Works like GetPeakEMGRatio but uses each channel's MeanValue.
        /// </summary>
        public List<SummaryDataPoint> GetMeanEMGRatio()
        {
            List<SummaryDataPoint> list = new List<SummaryDataPoint>();
            foreach (var item in _ChannelModelList)
            {
                list.Add(new SummaryDataPoint(item.ChannelName, item.MeanValue));
            }
            return list;
        }
    }
}
