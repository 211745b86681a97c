/*
 * Builds chart data for one recording file read through the Shpf library. Each constructor opens
 * the file and checks that the header's channel count matches the parameter list. It then splits
 * the interleaved samples of every frame into one point list per channel. A SummaryChannel is
 * created for each channel whose name contains grouptype and gets its list through LoadData.
 * UpdateModel then derives the axis ranges and the peak and mean totals and maxima from those
 * channels, and the two Get...Ratio methods list each channel's peak or mean value by name. The
 * first constructor takes the whole recording; the second clips it to a date window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shpf;
using System.IO;
using Shpf.Exceptions;
using System.IO.IsolatedStorage;

namespace VelleRel.TrignoSummary
{
    public class SummaryModel
    {
        #region ReadOnly
        public readonly string _Peak_EMG_Ratio_Pie_Title = "Peak EMG Ratio";
        public readonly string _Mean_EMG_Ratio_Pie_Title = "Mean EMG Ratio";
        #endregion

        #region member variables
        private string _FileName;

        private float _Line_Y_Max;
        private float _Line_Y_Min;
        private float _Line_X_Max;
        private float _Line_X_Min;

        private float _BarRangeMax;
        private float _BarRangeMin;

        private float _Peak_Sum;
        private float _Peak_Max;

        private float _Mean_Sum;
        private float _Mean_Max;

        private DateTime _StartDateTime;
        private DateTime _EndDateTime;

        /// <summary>
        /// Chooses between the %MVC and mV labels of the bar and secondary axis titles.
        /// </summary>
        private bool _IsMVC;
        private string _secondaryAxixTitle;

        /// <summary>
        /// True only when at least one channel name matched grouptype; set by UpdateModel.
        /// </summary>
        private bool mIsReady = false;

        private List<SummaryChannel> _ChannelModelList = new List<SummaryChannel>();

        private TimeRangeType _TimeRangeType;
        #endregion

        #region member property

        /// <summary>
        /// Same text as SecondaryAxisTitle, but worked out from _IsMVC on each read.
        /// </summary>
        public string _Bar_Title
        {
            get
            {
                return _IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)";
            }
        }

        public string SecondaryAxisTitle
        {
            get
            {
                return _secondaryAxixTitle;
            }
        }

        public DateTime StartDateTime
        {
            get
            {
                return this._StartDateTime;
            }
        }

        public DateTime EndDateTime
        {
            get
            {
                return this._EndDateTime;
            }
        }

        public string SessionName
        {
            get
            {
                return this._FileName;
            }
        }

        public float Line_Y_Max
        {
            get
            {
                return _Line_Y_Max;
            }
        }

        public float Line_Y_Min
        {
            get
            {
                return _Line_Y_Min;
            }
        }

        public float Line_X_Max
        {
            get
            {
                return _Line_X_Max;
            }
        }

        public float Line_X_Min
        {
            get
            {
                return this._Line_X_Min;
            }
        }

        public float Bar_Range_Max
        {
            get
            {
                return this._BarRangeMax;
            }
        }

        public float Bar_Range_Min
        {
            get
            {
                return _BarRangeMin;
            }
        }

        public float Peak_Sum
        {
            get
            {
                return _Peak_Sum;
            }
        }

        public float Peak_Max
        {
            get
            {
                return _Peak_Max;
            }
        }

        public float Mean_Sum
        {
            get
            {
                return _Mean_Sum;
            }
        }

        public float Mean_Max
        {
            get
            {
                return _Mean_Max;
            }
        }

        public bool IsReady
        {
            get
            {
                return mIsReady;
            }
        }

        public List<SummaryChannel> ChannelModelList
        {
            get
            {
                return this._ChannelModelList;
            }
        }

        public TimeRangeType TimeType
        {
            get
            {
                return this._TimeRangeType;
            }
        }
        #endregion

        public SummaryModel(string filename, bool isMVC, float gain, string grouptype, TimeRangeType type = TimeRangeType.Absolute)
        {
            // Keeps only the text after the last '/', e.g. "data/run1.shpf" gives "run1.shpf";
            // with no '/' LastIndexOf returns -1 and the whole path is kept.
            this._FileName = filename.Substring(filename.LastIndexOf("/") + 1);
            this._IsMVC = isMVC;
            this._secondaryAxixTitle = this._IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)";

            this._TimeRangeType = type;
            this._ChannelModelList = new List<SummaryChannel>();
            // The Shpf calls run in this order: load the stream, read the header, read the channel
            // parameters, then read frames one by one.
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            ShpfFile shpfFile = new ShpfFile();
            shpfFile.LoadShpfFile(fs);
            var fileheader = shpfFile.ReadHeader();

            List<ShpfChannelParameter> shpfparamlist = shpfFile.ReadParameterList();

            // channelCountArray is sized by the header count but indexed by parameter position, so
            // the two counts have to agree.
            if (fileheader.ChannelNum != shpfparamlist.Count)
            {
                throw new ShpfException("Shpf file invalid");
            }

            // The recording start comes from the first channel's StartTime. TryParse's result is
            // not checked, so text it cannot parse leaves DateTime.MinValue. SpecifyKind only
            // marks the value as UTC; it does not shift it.
            DateTime.TryParse(shpfparamlist[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);
            // Maps each sample slot in a frame to its channel: channel i fills ChannelWidth
            // consecutive slots, so widths 2 and 1 give [0, 0, 1]. Widths that add up to more than
            // SampleNumPerFrame overflow this array.
            int[] channelArray = new int[fileheader.SampleNumPerFrame];
            // Samples stored so far per channel; each count becomes that sample's time offset.
            int[] channelCountArray = new int[fileheader.ChannelNum];
            int ChannelArrayIndex = 0;
            int maxChannelWidth = shpfparamlist.Select(t => t.ChannelWidth).Max();

            List<List<SummaryDataPoint>> dataList = new List<List<SummaryDataPoint>>();

            for (int i = 0; i < shpfparamlist.Count; i++)
            {
                // Case-insensitive substring match on the channel name; an empty grouptype matches
                // every channel.
                if (shpfparamlist[i].Name.IndexOf(grouptype, StringComparison.OrdinalIgnoreCase) >= 0)
                {

                    // The channel's range is scaled by the same gain as its samples.
                    SummaryChannel tempchannel = new SummaryChannel(i, shpfparamlist[i].Name,
                        shpfparamlist[i].RangeMin * gain, shpfparamlist[i].RangeMax * gain);
                    this._ChannelModelList.Add(tempchannel);
                }

                // A list is added for every channel, matched or not, so dataList's index is the
                // channel index that channelArray and ChannelIndex use.
                List<SummaryDataPoint> dp_list = new List<SummaryDataPoint>();
                dataList.Add(dp_list);
                for (int j = 0; j < shpfparamlist[i].ChannelWidth; j++)
                {
                    channelArray[ChannelArrayIndex] = i;

                    ChannelArrayIndex++;

                }
            }

            if (type == TimeRangeType.Absolute)
            {
                // Absolute mode places the n-th sample of a channel n / PerChannelSampleRate
                // seconds after the start; e.g. sample 2000 at 1000 per second is 2 s in. A
                // channel of width 2 adds two samples per frame, so its count and time advance
                // twice per frame.
                for (int i = 0; i < shpfFile.TotalFrames; i++)
                {
                    float[] data_buffer = shpfFile.ReadDataFrame();

                    for (int j = 0; j < data_buffer.Length; j++)
                    {
                        dataList[channelArray[j]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(channelCountArray[channelArray[j]] /
                                shpfparamlist[channelArray[j]].PerChannelSampleRate), data_buffer[j] * gain));

                        channelCountArray[channelArray[j]]++;
                    }
                }

                // The end time uses channel 0's sample count only; channels with other rates or
                // lengths do not change it.
                _EndDateTime = _StartDateTime.AddSeconds(channelCountArray[0] / shpfparamlist[channelArray[0]].PerChannelSampleRate);
                _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);

                for (int i = 0; i < dataList.Count; i++)
                {
                    // Channels that did not match grouptype have no SummaryChannel, so their lists
                    // are dropped.
                    var temp = _ChannelModelList.Where(t => t.ChannelIndex == i).FirstOrDefault();
                    if (temp != null)
                    {
                        temp.LoadData(dataList[i],
                        this._StartDateTime,
                        this._EndDateTime, type);
                    }
                }
            }
            else
            {
                // Relative mode uses the same offset in seconds, but as a number rather than a
                // DateTime; the start and end dates are still passed on.
                for (int i = 0; i < shpfFile.TotalFrames; i++)
                {
                    float[] data_buffer = shpfFile.ReadDataFrame();

                    for (int j = 0; j < data_buffer.Length; j++)
                    {
                        dataList[channelArray[j]].Add(new SummaryDataPoint(channelCountArray[channelArray[j]] /
                                shpfparamlist[channelArray[j]].PerChannelSampleRate, data_buffer[j] * gain));

                        channelCountArray[channelArray[j]]++;
                    }
                }
                _EndDateTime = _StartDateTime.AddSeconds(channelCountArray[0] / shpfparamlist[channelArray[0]].PerChannelSampleRate);
                _EndDateTime = DateTime.SpecifyKind(_EndDateTime, DateTimeKind.Utc);
                for (int i = 0; i < dataList.Count; i++)
                {
                    var temp = _ChannelModelList.Where(t => t.ChannelIndex == i).FirstOrDefault();

                    if (temp != null)
                    {
                        temp.LoadData(dataList[i],
                        _StartDateTime,
                        _EndDateTime, type);
                    }
                }
            }

            // The X axis spans 0 to the duration in seconds, taken from channel 0 as for the end
            // time.
            this._Line_X_Max = channelCountArray[0] / shpfparamlist[channelArray[0]].PerChannelSampleRate;
            this._Line_X_Min = 0;

            // UpdateModel reads the ranges and the peak and mean values of the channels loaded
            // above, so it has to run after them.
            this.UpdateModel();

            fs.Close();
        }

        /// <summary>
        /// Loads the whole file as the first constructor does, but always with DateTime X values
        /// whatever type is, and passes LoadData a window clamped to the recording.
        /// </summary>
        public SummaryModel(string filename, bool isMVC,
            DateTime startdate, DateTime enddate, float gain, string grouptype, TimeRangeType type = TimeRangeType.Absolute)
        {
            this._FileName = filename.Substring(filename.LastIndexOf("/") + 1);
            this._IsMVC = isMVC;
            this._secondaryAxixTitle = this._IsMVC ? "EMG RMS(%MVC)" : "EMG RMS(mV)";
            this._ChannelModelList = new List<SummaryChannel>();
            this._TimeRangeType = type;

            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            ShpfFile shpfFile = new ShpfFile();
            shpfFile.LoadShpfFile(fs);
            var fileheader = shpfFile.ReadHeader();

            List<ShpfChannelParameter> shpfparamlist = shpfFile.ReadParameterList();

            if (fileheader.ChannelNum != shpfparamlist.Count)
            {
                throw new ShpfException("Shpf file invalid");
            }

            DateTime.TryParse(shpfparamlist[0].StartTime, out _StartDateTime);
            _StartDateTime = DateTime.SpecifyKind(_StartDateTime, DateTimeKind.Utc);
            int[] channelArray = new int[fileheader.SampleNumPerFrame];
            int[] channelCountArray = new int[fileheader.ChannelNum];
            int ChannelArrayIndex = 0;
            int maxChannelWidth = shpfparamlist.Select(t => t.ChannelWidth).Max();

            List<List<SummaryDataPoint>> dataList = new List<List<SummaryDataPoint>>();

            for (int i = 0; i < shpfparamlist.Count; i++)
            {
                if (shpfparamlist[i].Name.IndexOf(grouptype, StringComparison.OrdinalIgnoreCase) >= 0)
                {

                    SummaryChannel tempchannel = new SummaryChannel(i, shpfparamlist[i].Name,
                        shpfparamlist[i].RangeMin * gain, shpfparamlist[i].RangeMax * gain);
                    this._ChannelModelList.Add(tempchannel);
                }

                List<SummaryDataPoint> dp_list = new List<SummaryDataPoint>();
                dataList.Add(dp_list);
                for (int j = 0; j < shpfparamlist[i].ChannelWidth; j++)
                {
                    channelArray[ChannelArrayIndex] = i;

                    ChannelArrayIndex++;

                }
            }

            for (int i = 0; i < shpfFile.TotalFrames; i++)
            {
                float[] data_buffer = shpfFile.ReadDataFrame();

                for (int j = 0; j < data_buffer.Length; j++)
                {
                    dataList[channelArray[j]].Add(new SummaryDataPoint(_StartDateTime.AddSeconds(channelCountArray[channelArray[j]] /
                                    shpfparamlist[channelArray[j]].PerChannelSampleRate), data_buffer[j] * gain));

                    channelCountArray[channelArray[j]]++;
                }
            }
            // Unlike the first constructor, the end time is not passed through SpecifyKind;
            // AddSeconds keeps the UTC kind of the start anyway.
            _EndDateTime = _StartDateTime.AddSeconds(channelCountArray[0] / shpfparamlist[channelArray[0]].PerChannelSampleRate);
            // DateTime.Compare looks at ticks only, not Kind, so startdate and enddate must be on
            // the same clock as the file's start time.
            int tcheck = DateTime.Compare(startdate, this._StartDateTime);
            int hcheck = DateTime.Compare(enddate, this._EndDateTime);

            // Clamps the request to the recording: the later start and the earlier end win. A
            // recording from 10:00 to 10:05 and a request from 09:58 to 10:03 give 10:00 to 10:03.
            DateTime minTime = tcheck < 0 ? this._StartDateTime : startdate;
            DateTime maxTime = hcheck > 0 ? this._EndDateTime : enddate;

            for (int i = 0; i < dataList.Count; i++)
            {

                var temp = _ChannelModelList.Where(t => t.ChannelIndex == i).FirstOrDefault();

                if (temp != null)
                {
                    temp.LoadData(dataList[i], minTime, maxTime, type);
                }
            }

            // The X range still covers the whole recording, not the clamped window.
            this._Line_X_Max = channelCountArray[0] / shpfparamlist[channelArray[0]].PerChannelSampleRate;
            this._Line_X_Min = 0;
            this.UpdateModel();

            fs.Close();
        }

        /// <summary>
        /// Derives chart ranges and totals from the loaded channels. With none, it only clears
        /// mIsReady and leaves the other fields unchanged (0 after construction).
        /// </summary>
        private void UpdateModel()
        {
            if (this._ChannelModelList != null && this._ChannelModelList.Count > 0)
            {
                mIsReady = true;
                // The line and bar Y ranges run from 0 to the largest channel RangeMax, which
                // already carries the gain.
                _Line_Y_Max = (float)this._ChannelModelList.Select(t => t.RangeMax).Max();
                _Line_Y_Min = 0;

                _BarRangeMax = (float)this._ChannelModelList.Select(t => t.RangeMax).Max();
                _BarRangeMin = 0;

                // Sums and maxima over all matched channels, narrowed to float.
                _Peak_Sum = (float)this._ChannelModelList.Select(t => t.PeakValue).Sum();
                _Peak_Max = (float)this._ChannelModelList.Select(t => t.PeakValue).Max();

                _Mean_Sum = (float)this._ChannelModelList.Select(t => t.MeanValue).Sum();
                _Mean_Max = (float)this._ChannelModelList.Select(t => t.MeanValue).Max();
            }
            else
            {
                mIsReady = false;
            }
        }

        /// <summary>
        /// One point per matched channel in file order, with X the channel name and Y its PeakValue
        /// as is; nothing is divided by Peak_Sum here.
        /// </summary>
        public List<SummaryDataPoint> GetPeakEMGRatio()
        {
            List<SummaryDataPoint> list = new List<SummaryDataPoint>();

            foreach (var item in this._ChannelModelList)
            {
                list.Add(new SummaryDataPoint(item.ChannelName, item.PeakValue));
            }

            return list;
        }

        /// <summary>
        /// Same as GetPeakEMGRatio but with MeanValue; pairs with Mean_Sum and Mean_Max.
        /// </summary>
        public List<SummaryDataPoint> GetMeanEMGRatio()
        {
            List<SummaryDataPoint> list = new List<SummaryDataPoint>();

            foreach (var item in this._ChannelModelList)
            {
                list.Add(new SummaryDataPoint(item.ChannelName, item.MeanValue));
            }

            return list;
        }
    }
}
