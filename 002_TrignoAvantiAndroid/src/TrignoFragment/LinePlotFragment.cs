/*
 * Shows live sensor signals from the first pipeline as scrolling line charts, with one chart per
 * sensor per channel type. OnAttach stores the host activity, and OnCreateView inflates the layout
 * and its sub-toolbar. LockSensor applies each selected component's sample mode and GPIO from the
 * global sensor list. GeneratePlotModel builds the chart models and a channel-Guid-to-series map,
 * and AddPlotViewWrapper builds a view container from those models, so models must exist before
 * the container is built. InvalidateFragment routes incoming samples by channel Guid into their
 * series and moves the shared x-window (X_Min, X_Max, X_Range, X_Current, mDataIndex) as time
 * passes.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.PlotView;

using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoFragment;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoFragment
{
    public class LinePlotFragment : BasePlotFragment
    {
        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// Static, so it holds the package name of whichever activity attached most recently,
        /// across every instance.
        /// </summary>
        private static string PACKAGE_NAME;

        /// <summary>
        /// Host layout for the chart container; AddPlotViewWrapper empties it before adding a new
        /// container, so it holds at most one container at a time.
        /// </summary>
        private RelativeLayout mPlotViewWrapperContainerLayout;
        /// <summary>
        /// Replaced on each AddPlotViewWrapper call; both the axis handler and InvalidateFragment
        /// redraw through it, so it must be built before data arrives.
        /// </summary>
        public PlotViewWrapperContainer mPlotViewWrapperContainer;

        /// <summary>
        /// Raised from OnHiddenChanged when the fragment becomes visible, before SelfCheck and
        /// UpdateUI run.
        /// </summary>
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public override bool mAvailableFlag { get; set; }
        protected override TopActivity mActivity { get; set; }
        public override string MajorFragmentTag => Tag;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The cast throws InvalidCastException if the host activity is not a TopActivity;
        /// mActivity must be set here because OnCreateView and later methods use it.
        /// </summary>
        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View rootView = inflater.Inflate(Resource.Layout.FragmentLinePlots, container, false);

            mPlotViewWrapperContainerLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.plotViewWrapperContainer_layout);
            var mSubtoolbar = rootView.FindViewById<RelativeLayout>(Resource.Id.SubToolbarContainer);
            // The menu buttons are built into the sub-toolbar using mActivity, which relies on
            // OnAttach having run earlier in the lifecycle.
            CreateMenuButton(mActivity, mSubtoolbar);

            return rootView;
        }



        /// <summary>
        /// Toggles acquisition: with a sensor available, mStartFlag picks stop when running and
        /// start otherwise; with no sensor available, it only shows a toast.
        /// </summary>
        private void MStartButton_Click(object sender, EventArgs e)
        {
            if(mAvailableFlag == true)
            {
                if (mStartFlag == true) //stop
                {
                    StopPlot();
                }
                else // start
                {
                    StartPlot();
                }

            }
            else
            {
                Toast.MakeText(Application.Context, "Select sensor first", ToastLength.Long).Show();
                return;
            }


        }

        /// <summary>
        /// On becoming visible, listeners get ShowFragment first, and then SelfCheck and UpdateUI
        /// refresh the fragment's state and controls.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
       {
            base.OnHiddenChanged(hidden);
            if (hidden)
            {
                System.Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                System.Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                SelfCheck();
                UpdateUI();

            }
            return;
        }

        /// <summary>
        /// Rebuilds the chart view from the current mPlotModelDictionary and x-window, so
        /// GeneratePlotModel must run first for new models to appear.
        /// </summary>
        protected override void AddPlotViewWrapper()
        {
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            mPlotViewWrapperContainer = new PlotViewWrapperContainer(mActivity, mPlotModelDictionary, X_Min, X_Max, ChartType.LinePlot, PlotterTheme.Light);
            mPlotViewWrapperContainer.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            mPlotViewWrapperContainer.AxisChangeEvent -= MPlotViewWrapperContainer_AxisChangeEvent;// avoid duplicated subscribe
            mPlotViewWrapperContainer.AxisChangeEvent += MPlotViewWrapperContainer_AxisChangeEvent;
            mPlotViewWrapperContainerLayout.AddView(mPlotViewWrapperContainer);
        }

        /// <summary>
        /// NiceNumber turns the user's new axis bounds, together with X_Current, into rounded
        /// X_Min, X_Max and X_Range, and then the whole view is redrawn with that window.
        /// </summary>
        private void MPlotViewWrapperContainer_AxisChangeEvent(object sender, OnAxisChangeEventArgs e)
        {
            AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, out X_Range, X_Current, e.Xmax, e.Xmin);
            mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
        }


        #region otherFunc
        /// <summary>
        /// Configures the first pipeline's Trigno manager for EMG, then pushes per-sensor settings
        /// onto each selected component.
        /// </summary>
        protected override DelsysAPI.Configurations.DataSource.BTDsConfig LockSensor()
        {
            System.Console.WriteLine("Lock Sensor");
            TrignoBTConfig mTrignoBTConfig = new TrignoBTConfig
            {
                EOS = EmgOrSimulate.emg
            };
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = mTrignoBTConfig;

            //set config info
            BTDsConfig mDsConfig = new BTDsConfig();
            // Counts every component of the manager, selected or not.
            mDsConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;

            foreach (var somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected))
            {
                // A selected component with no configuration aborts the whole lock with an
                // exception.
                if(somecomp.SensorConfiguration == null)
                    throw new Exception("No available configuraion");
                // FirstOrDefault gives null when SensorList has no entry with this Id, so every
                // selected component needs a matching SensorItem.
                var sensoritem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s =>s.SensorID.Equals(somecomp.Id));
                somecomp.SensorConfiguration.SelectSampleMode(sensoritem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(sensoritem.SensorGPIO);
            }

            return mDsConfig;

        }

        /// <summary>
        /// Rebuilds both dictionaries from scratch: one PlotModel per sensor and channel type, each
        /// holding one LineSeries per channel.
        /// </summary>
        protected override void GeneratePlotModel()
        {
            ChartType type = ChartType.LinePlot;
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();
            // Counts series across all sensors so that colours keep cycling over the whole set of
            // charts rather than restarting per chart.
            int index = 0;
            int SensorCount = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count;
            // With nothing selected, a single placeholder chart with random Guids is added and
            // mDataLineDictionary stays empty, so InvalidateFragment ignores all data.
            if (SensorCount == 0)
            {
                PlotModel TmpModel1 = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), DataFormat.ECG, "No SensorNo Analog", type, true);
                mPlotModelDictionary.Add(TmpModel1.ID, TmpModel1);
                return;
            }

            // Groups the activity's output channels by parent sensor and orders the groups by each
            // sensor's SensorIndex; First throws if a parent Guid has no SensorList entry.
            var sensorGroup = mActivity.mOuputChannelDict.Values.GroupBy(x => x.ParentGuid).ToDictionary(t => t.Key, t => t.ToList());
            var sensorListList = sensorGroup.OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Key)).SensorIndex).Select(p=>p.Value).ToList();
            foreach (var sensorgroup in sensorListList)
            {
                SensorItem sensoritem = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(sensorgroup[0].ParentGuid));

                // Splits one sensor's channels by type, so that, for example, three ACC axes share
                // one chart.
                var typegoup = sensorgroup.GroupBy(r => r.Type).ToDictionary(t => t.Key, t => t.ToList());
                //generate PlotModel with all signals in that sensor 
                foreach (var channelItem in typegoup)
                {
                    if (channelItem.Key != TrignoChannelTypes.ACCURACY) // skip accuracy chart
                    {
                        var valueList = channelItem.Value;

                        DataFormat dataFormat = DataFormat.None;
                        bool flag = false;
                        float factor = 1.0f;
                        string typenamestring = string.Empty;

                        switch (channelItem.Key)
                        {
                            case TrignoChannelTypes.EMG:
                                // The EMG range comes from the first channel's MaxValue in the
                                // same units as 5.5/1000: 0.0055 selects EMG_5500UV and 0.012
                                // selects EMG_12000UV. Any other value leaves DataFormat.None.
                                if (Math.Abs(valueList[0].MaxValue - (5.5 / 1000)) < 0.0001)
                                {
                                    dataFormat = DataFormat.EMG_5500UV;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - (12.0 / 1000)) < 0.0001)
                                {
                                    dataFormat = DataFormat.EMG_12000UV;
                                }
                                // The sensor's IsTarget flag is passed to each series. The factor
                                // of 1000 is passed as the series' last argument, and
                                // InvalidateFragment multiplies samples by GainFactor, so, for
                                // example, 0.0055 becomes 5.5.
                                flag = sensoritem.IsTarget;
                                factor = 1000;
                                typenamestring = "EMG";
                                break;
                            case TrignoChannelTypes.RMS:
                                if (Math.Abs(valueList[0].MaxValue - (5.5 / 1000)) < 0.0001)
                                {
                                    dataFormat = DataFormat.RMS_5500UV;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - (12.0 / 1000)) < 0.0001)
                                {
                                    dataFormat = DataFormat.RMS_12000UV;
                                }
                                flag = sensoritem.IsTarget;
                                factor = 1000;
                                typenamestring = "RMS";
                                break;
                            case TrignoChannelTypes.ACC:
                                // ACC full scale is matched against 2, 4, 8 or 16 within 0.0001;
                                // any other value leaves DataFormat.None.
                                if (Math.Abs(valueList[0].MaxValue - 2) < 0.0001)
                                {
                                    dataFormat = DataFormat.ACC_2G;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - 4) < 0.0001)
                                {
                                    dataFormat = DataFormat.ACC_4G;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - 8) < 0.0001)
                                {
                                    dataFormat = DataFormat.ACC_8G;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - 16) < 0.0001)
                                {
                                    dataFormat = DataFormat.ACC_16G;
                                }
                                flag = false;
                                factor = 1.0f;
                                typenamestring = "ACC";
                                break;
                            case TrignoChannelTypes.GYRO:
                                // GYRO full scale is matched against 250, 500, 1000 or 2000; any
                                // other value leaves DataFormat.None.
                                if (Math.Abs(valueList[0].MaxValue - 250) < 0.0001)
                                {
                                    dataFormat = DataFormat.GYRO_250DPS;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - 500) < 0.0001)
                                {
                                    dataFormat = DataFormat.GYRO_500DPS;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - 1000) < 0.0001)
                                {
                                    dataFormat = DataFormat.GYRO_1000DPS;
                                }
                                else if (Math.Abs(valueList[0].MaxValue - 2000) < 0.0001)
                                {
                                    dataFormat = DataFormat.GYRO_2000DPS;
                                }
                                flag = false;
                                factor = 1.0f;
                                typenamestring = "GYRO";
                                break;
                            case TrignoChannelTypes.MAG:
                                // MAG, ORIENTATION and PitchRollYaw use one fixed format each,
                                // with no range check.
                                dataFormat = DataFormat.MAG_500UT;
                                flag = false;
                                factor = 1.0f;
                                typenamestring = "MAG";
                                break;
                            case TrignoChannelTypes.ORIENTATION:
                                dataFormat = DataFormat.ORIENTATION;
                                flag = false;
                                factor = 1.0f;
                                typenamestring = "Quaternion";
                                break;
                            case TrignoChannelTypes.PitchRollYaw:
                                dataFormat = DataFormat.PRY;
                                flag = false;
                                factor = 1.0f;
                                typenamestring = "PitchRollYaw";
                                break;
                            case TrignoChannelTypes.ACCURACY:
                                dataFormat = DataFormat.ACCURACY;
                                flag = false;
                                factor = 1.0f;
                                typenamestring = "Accuracy";
                                break;
                            case TrignoChannelTypes.Trigger:
                                // Trigger channels reuse the EMG_5500UV format but with a gain of
                                // 1.
                                dataFormat = DataFormat.EMG_5500UV;
                                flag = false;
                                factor = 1.0f;
                                typenamestring = "Trigger";
                                break;
                            // Any other channel type throws and stops the whole model build
                            // partway through.
                            default: throw new Exception("Not supported format");
                        }
                        // The chart title is the sensor name plus the type label, and SensorID
                        // links the model back to its sensor for ratio changes.
                        var tmpModel = new PlotModel(Guid.NewGuid(), sensoritem.SensorID, dataFormat, valueList[0].ParentName + " " + typenamestring, type, true);
                        tmpModel.OnTargetRatioChange -= TmpModel_OnTargetRatioChange;// avoid duplicated subscribe
                        tmpModel.OnTargetRatioChange += TmpModel_OnTargetRatioChange;
                        foreach (var item in valueList)
                        {
                            // Each series gets its channel's sample rate, which InvalidateFragment
                            // uses to convert sample counts into seconds, plus the target flag,
                            // TargetMVC1, the current MVCRatio and the gain factor.
                            var linedataseries = new LineSeries(item.ChannelGuid, tmpModel.SensorID, item.ChannelName, item.ParentName, (float)item.Frequency, flag, (float)sensoritem.TargetMVC1, sensoritem.MVCRatio, factor);
                            // Colours cycle through the palette: with n colours, series n+1 reuses
                            // the first colour.
                            linedataseries.SeriesPaint.Color = PlotColors.PlotColorsList[index % PlotColors.PlotColorsList.Count];
                            // Dictionary.Add throws if two channels share a ChannelGuid.
                            mDataLineDictionary.Add(item.ChannelGuid, linedataseries);
                            tmpModel.AddSeries(item.ChannelGuid, linedataseries);
                            index++;
                        }
                        mPlotModelDictionary.Add(tmpModel.ID, tmpModel);

                    }
                }


            }


        }

        /// <summary>
        /// Copies a ratio changed on a chart back into the matching SensorList entry, so later
        /// model rebuilds start from it; First throws if that sensor is missing.
        /// </summary>
        private void TmpModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            var sensor = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
            sensor.MVCRatio = e.Ratio;
        }


        /// <summary>
        /// Updata the UI Chartlines
        /// </summary>
        /// <param name="someData">new data needed to updata</param>
        public override void InvalidateFragment(TransformData[] someData)
        {
            // Data whose Id has no series, such as accuracy channels, is skipped.
            for (int i = 0; i < someData.Length; i++)
            {
                List<double> aListOfData = someData[i].Data;
                Guid aGuid = someData[i].Id;
                DelsysPlot.AndroidPlot.Model.DataPoint[] dataPoints = new DelsysPlot.AndroidPlot.Model.DataPoint[aListOfData.Count];
                if (mDataLineDictionary.ContainsKey(aGuid))
                {
                    for (int j = 0; j < aListOfData.Count; j++)
                    {
                        // X is this series' running sample count divided by its frequency, that
                        // is, seconds since start; for example, Index 4000 at 2000 Hz gives X =
                        // 2.0. Index persists across calls, so the line keeps going across
                        // batches.
                        dataPoints[j] = new DelsysPlot.AndroidPlot.Model.DataPoint((float)mDataLineDictionary[aGuid].Index / mDataLineDictionary[aGuid].SeriesFrequency, (float)aListOfData[j] * mDataLineDictionary[aGuid].GainFactor);
                        mDataLineDictionary[aGuid].Index += 1;
                        // After the loop, mDataIndex holds the last X of the last known series in
                        // the batch, and that value drives the window.
                        mDataIndex = dataPoints[j].X;

                        
                    }

                    mDataLineDictionary[aGuid].ReadData(dataPoints);
                }
            }
            // Once time reaches the right edge, NiceNumber computes a new window from mDataIndex
            // and the current X_Range, and the whole view is redrawn. Otherwise only the data is
            // redrawn up to mDataIndex.
            if(mDataIndex >= X_Max)
            {
                AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);
                X_Current = mDataIndex;
                mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
            }
            else
            {
                X_Current = mDataIndex;
                mPlotViewWrapperContainer.InvalidatePlotViewWrapperOnlyData(mDataIndex);
            }

        }

        #endregion

        /// <summary>
        /// While acquisition is running, the home button only shows a toast and returns; when
        /// stopped, it does nothing beyond logging.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e)
        {
            System.Console.WriteLine("home Button in LinePlotFragment clicked");

            if (mStartFlag == true)
            {
                Toast.MakeText(Application.Context, "Please stop task first", ToastLength.Long).Show();
                return;
            }
        }

    }
}
