/*
 * Shows live sensor data from the first Delsys pipeline as Syncfusion line charts, plus
 * epoch-average and epoch-peak charts driven by trigger channels. GeneratePlotModel groups the
 * activity's output channels by sensor and by channel type. It builds one PlotModel per sensor and
 * type, and one OnOffCycleViewModel per trigger channel paired with that sensor's RMS channel.
 * AddPlotViewWrapper then builds a chart for each model in three layouts. InvalidateFragment takes
 * each data batch: it widens the x window and rebuilds the real-time charts when data passes
 * X_Max, appends scaled points to matching series, and feeds the cycle models, whose
 * DataMarkerStop events add strip lines and epoch series. GeneratePlotModel must run before
 * AddPlotViewWrapper and InvalidateFragment, because both read the dictionaries it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using TrignoAvantiAndroid.Util;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Abstraction;

using VelleRel.TrignoSummary;
using VelleRel.TrignoSummaryEvent;

using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoSensor;

using Com.Syncfusion.Charts;



namespace TrignoAvantiAndroid.TrignoFragment
{
    /// <summary>
    /// Lifecycle, chart building and data routing for the real-time view; plot state such as X_Min,
    /// X_Max, mDataIndex and mPlotModelDictionary comes from BasePlotFragment.
    /// </summary>
    public class SyncRealTimeFragment : BasePlotFragment
    {
        /// <summary>
        /// Static, so it is shared by all instances and holds the package name of whichever
        /// activity attached last.
        /// </summary>
        private static string PACKAGE_NAME;

        private LinearLayout mPlotViewWrapperContainerLayout;
        private LinearLayout _AverageLayout;
        private LinearLayout _BarLayout;

        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// Layout weight given to every real-time chart; with a height of 0, equal weights split
        /// the container height evenly among the charts.
        /// </summary>
        private float weight = 1;

        /// <summary>
        /// Cycle models keyed by their ID. InvalidateFragment matches that ID against incoming data
        /// IDs for the source stream, and DataMarkerStop events use it to find the chart.
        /// </summary>
        private Dictionary<Guid, OnOffCycleViewModel> mRepeatViewModelDictionary;

        /// <summary>
        /// Epoch-average charts, keyed by the same ID as mRepeatViewModelDictionary so
        /// Rvm_DataMarkerStop can pair a chart with its model.
        /// </summary>
        private Dictionary<Guid, SfChart> mRepeatSfChartDictionary;
        /// <summary>
        /// Real-time charts keyed by PlotModel.SensorID; a sensor with several channel types writes
        /// the same key repeatedly, so the chart built last for that sensor is the one kept.
        /// </summary>
        private Dictionary<Guid, SfChart> mRealTimeSfChartDictionary;

        /// <summary>
        /// The purple average series most recently added by UpdateRepeatChart; it is one field for
        /// the whole fragment, not one per chart.
        /// </summary>
        private FastLineSeries _AverageSeries;

        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public override bool mAvailableFlag { get; set; }
        protected override TopActivity mActivity { get; set; }

        public override string MajorFragmentTag
        {
            // Uses the Android fragment tag as the major tag.
            get { return this.Tag; }
        }



        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The cast requires the host to be a TopActivity, otherwise InvalidCastException is
        /// thrown; OnCreateView and GeneratePlotModel both depend on mActivity being set here.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);

            mActivity = (TopActivity)activity;

            PACKAGE_NAME = mActivity.PackageName;

        }

        public override void OnResume()
        {
            base.OnResume();
            // Raises ShowFragment on every resume, in addition to the one raised when the fragment
            // becomes unhidden.
            ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                 Bundle savedInstanceState)
        {
            // The three containers looked up below receive the real-time, epoch-average and
            // epoch-peak charts in AddPlotViewWrapper.
            var root = inflater.Inflate(Resource.Layout.RealTimeLayout, container, false);

            this.mPlotViewWrapperContainerLayout = root.FindViewById<LinearLayout>(Resource.Id.plotViewWrapperContainer);

            _AverageLayout = root.FindViewById<LinearLayout>(Resource.Id.averageContainer);

            _BarLayout = root.FindViewById<LinearLayout>(Resource.Id.barContainer);

            RelativeLayout rl = root.FindViewById<RelativeLayout>(Resource.Id.buttonBarLayout);
            // The menu button bar is built on the layout's button bar using the attached activity.
            CreateMenuButton(mActivity, rl);

            // Initial x window is 0 to 10 in the same time units as the data points (sample index
            // divided by frequency).
            X_Min = 0f;
            X_Range = 10;
            X_Max = 10f;


            return root;
        }

        /// <summary>
        /// Restores the same 0 to 10 window set in OnCreateView and moves the current position back
        /// to the start.
        /// </summary>
        protected override void ResetPlotXaxis()
        {
            X_Min = 0f;
            X_Max = 10f;
            X_Range = 10;
            X_Current = 0f;
        }

        /// <summary>
        /// Toggles between StopPlot and StartPlot according to mStartFlag; while mAvailableFlag is
        /// false no plotting starts and a toast is shown instead.
        /// </summary>
        private void MStartButton_Click(object sender, EventArgs e)
        {
            if (mAvailableFlag)
            {
                if (mStartFlag)
                {
                    StopPlot();

                }
                else
                {
                    StartPlot();
                }
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.RealTimeRecordLengthToast), ToastLength.Long).Show();
            }


        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            // Hiding and showing raise the matching events so the host can track which fragment is
            // visible; on show, the fragment also re-checks its state and refreshes the UI.
            if (hidden)
            {
                Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                SelfCheck();
                UpdateUI();
            }

        }

        protected override void AddPlotViewWrapper()
        {
            // Rebuilds every chart from scratch, so any strip lines or epoch series added to
            // earlier charts are dropped.
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            mRepeatSfChartDictionary = new Dictionary<Guid, SfChart>();
            mRepeatSfChartDictionary.Clear();

            mRealTimeSfChartDictionary = new Dictionary<Guid, SfChart>();
            mRealTimeSfChartDictionary.Clear();

            // One real-time chart per PlotModel, stacked in the main container in dictionary
            // order.
            foreach (PlotModel pm in mPlotModelDictionary.Values)
            {
                SfChart chart = CreateChart(mActivity, pm, X_Min, X_Max, ChartType.NotContinuousLog);
                this.mPlotViewWrapperContainerLayout.AddView(chart);

                mRealTimeSfChartDictionary[pm.SensorID] = chart;
            }

            _AverageLayout.RemoveAllViews();
            // One epoch-average chart per cycle model; it starts with no series until the first
            // DataMarkerStop event fills it.
            foreach (OnOffCycleViewModel rvm in mRepeatViewModelDictionary.Values)
            {
                SfChart chart = CreateRepeatChart(mActivity, rvm, ChartType.NotContinuousLog);
                _AverageLayout.AddView(chart);

                mRepeatSfChartDictionary.Add(rvm.ID, chart);

            }

            _BarLayout.RemoveAllViews();
            // One epoch-peak column chart per cycle model; these are not stored, since their data
            // is bound directly to the model's peak collection.
            foreach( OnOffCycleViewModel rvm in mRepeatViewModelDictionary.Values)
            {
                SfChart chart = CreatBarChart(mActivity, rvm, X_Min, X_Max, ChartType.NotContinuousLog);
                _BarLayout.AddView(chart);
            }
        }

        /* ================================== Normal Function ============================================*/
        public SfChart CreateChart(Context context, PlotModel pm, float min, float max, ChartType type)
        {
            // Builds a real-time line chart whose x axis spans min to max and whose y axis uses
            // the model's default range.
            SfChart chart = new SfChart(context);
            chart.SetBackgroundColor(Color.White);
            // Full width with height 0 and the shared weight, so the LinearLayout distributes
            // height by weight.
            chart.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, weight);
            chart.Title.Text = pm.ModelName;
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Color.Black);
            chart.PrimaryAxis = new NumericalAxis()
            {
                Minimum = min,
                Maximum = max,
            };
            NumericalAxis yaxis = new NumericalAxis()
            {
                Minimum = pm.Y_Min_Default,
                Maximum = pm.Y_Max_Default,
            };
            chart.SecondaryAxis = yaxis;


            // The y axis title is the same for every model, including accelerometer, gyro and
            // other channel types.
            yaxis.Title.Text = "EMG RMS(mV)";
            yaxis.Title.TextColor = Color.Black;

            // Each data series is bound directly as the ItemsSource, so points the series
            // collection receives appear without rebinding; the cast requires the series to be an
            // IEnumerable of FastDataPoint.
            foreach (IPlotDataSeries ds in pm.SeriesDictionary.Values)
            {
                var seriesSource = (IEnumerable<FastDataPoint>)ds;

                // XValue and YValue are the FastDataPoint properties filled in InvalidateFragment:
                // time in seconds and the scaled sample.
                FastLineSeries fls = new FastLineSeries
                {
                    ItemsSource = seriesSource,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = true
                };

                chart.Series.Add(fls);
            }


            // Replaces the default behaviors so zoom and pan is the only interaction.
            chart.Behaviors.Clear();
            chart.Behaviors.Add(new ChartZoomPanBehavior());
            return chart;

        }

        /// <summary>
        /// Builds an empty epoch-average chart with x from NormalMin to NormalMax and y from Min to
        /// Max; UpdateRepeatChart adds its series later.
        /// </summary>
        private SfChart CreateRepeatChart(Context context, OnOffCycleViewModel rmv, ChartType type)
        {
            SfChart chart = new SfChart(context);
            chart.SetBackgroundColor(Color.White);
            chart.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            chart.Title.Text = rmv.ModelName + @" Epoch Average";
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Color.Black);

            chart.PrimaryAxis = new NumericalAxis()
            {
                Minimum = rmv.NormalMin,
                Maximum = rmv.NormalMax,
            };
            NumericalAxis yaxis = new NumericalAxis()
            {
                Minimum = rmv.Min,
                Maximum = rmv.Max,
            };

            yaxis.Title.Text = @"mV";
            yaxis.Title.TextColor = Color.Black;

            chart.SecondaryAxis = yaxis;


            return chart;
        }

        /// <summary>
        /// Builds the epoch-peak chart as one column series bound to the model's _PeakData; the x
        /// axis has no bounds set, so the chart derives it from the data.
        /// </summary>
        private SfChart CreatBarChart(Context context, OnOffCycleViewModel rmv, float min, float max, ChartType type)
        {
            SfChart chart = new SfChart(context);
            chart.SetBackgroundColor(Color.White);
            chart.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            chart.Title.Text = rmv.ModelName + @" Epoch Peak";
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Color.Black);
            chart.PrimaryAxis = new NumericalAxis()
            {
            };
            NumericalAxis yaxis = new NumericalAxis()
            {
                Minimum = rmv.Min,
                Maximum = rmv.Max,
            };

            yaxis.Title.Text = @"mV";
            yaxis.Title.TextColor = Color.Black;

            chart.SecondaryAxis = yaxis;
            

            // Labels and tooltips show each peak value on its column.
            ColumnSeries cs = new ColumnSeries
            {
                ColorModel =
                {
                    ColorPalette = ChartColorPalette.Natural,
                },
                ItemsSource = rmv._PeakData,
                XBindingPath = "XValue",
                YBindingPath = "YValue",
                TooltipEnabled = true,
                EnableAnimation = true,
                DataMarker =
                {
                    ShowLabel = true,
                },
            };
            chart.Series.Add(cs);


            return chart;
        }



        /// <summary>
        /// Prepares the Bluetooth manager for streaming: EMG mode, a sensor count, and per-sensor
        /// sample mode and GPIO taken from the global sensor list.
        /// </summary>
        protected override DelsysAPI.Configurations.DataSource.BTDsConfig LockSensor()
        {
            Console.WriteLine("Lock Sensor");

            // All configuration goes through the first pipeline only.
            DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new DelsysAPI.Utils.TrignoBt.TrignoBTConfig
            {
                EOS = DelsysAPI.Utils.TrignoBt.EmgOrSimulate.Emg
            };
            // NumberOfSensors counts every component, not only the selected ones checked below.
            var btdsConfig = new DelsysAPI.Configurations.DataSource.BTDsConfig()
            {
                NumberOfSensors = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count
            };


            //check sensor
            foreach (var somecomp in DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components
                .Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected))
            {
                // A selected component without a sensor configuration aborts the whole lock with
                // an exception.
                if(somecomp.SensorConfiguration is null)
                {
                    throw new Exception("No available configuraion");
                }

                // The sample mode and GPIO come from the SensorItem whose SensorID equals the
                // component Id.
                SensorItem targetSensorItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                somecomp.SensorConfiguration.SelectSampleMode(targetSensorItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(targetSensorItem.SensorGPIO);
            }

            return btdsConfig;

        }

        /// <summary>
        /// Rebuilds all plot, series and cycle models from the activity's output channels; existing
        /// dictionaries are replaced, not merged.
        /// </summary>
        protected override void GeneratePlotModel()
        {
            ChartType continuous = ChartType.NotContinuousLog;

            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();

            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();

            mRepeatViewModelDictionary = new Dictionary<Guid, OnOffCycleViewModel>();
            mRepeatViewModelDictionary.Clear();

            int totalcount = 0;
            int emgcount = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components
                .Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count;

            // With no selected component, a single placeholder model with random IDs is added so
            // the view still has one chart.
            if (emgcount == 0)
            {
                PlotModel pm = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), DataFormat.DEFAULT, "No SensorNo Analog", continuous, true);
                mPlotModelDictionary.Add(pm.ID, pm);
            }
            else
            {
                //create sensorgroup
                var SensorDictionary = mActivity.mOuputChannelDict.Values.GroupBy(x => x.ParentGuid)
                    .ToDictionary(t => t.Key, t => t.ToList());

                // Sensor groups are ordered by SensorIndex from the global list; First requires
                // every channel's parent sensor to appear in that list.
                var SensorGroup = SensorDictionary.OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Key)).SensorIndex).Select(p => p.Value).ToList();

                foreach (var sensorgroup in SensorGroup)
                {
                    // Each group comes from GroupBy, so it has at least one channel, and its first
                    // channel identifies the sensor.
                    SensorItem targetSensorItem = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(sensorgroup[0].ParentGuid));
                    // Channels of one sensor are split by type, and each type becomes one
                    // PlotModel holding all of that type's channels.
                    var ChannelTypeDictionary = sensorgroup.GroupBy(r => r.Type)
                    .ToDictionary(t => t.Key, t => t.ToList());
                    foreach (var item in ChannelTypeDictionary)
                    {
                        // Accuracy channels get no chart.
                        if (item.Key == TrignoAvantiAndroid.TrignoSensor.TrignoChannelTypes.ACCURACY)
                        {
                            continue;
                        }
                        List<TrignoChannel> channels = item.Value;

                        // Defaults used when a MaxValue matches none of the listed ranges:
                        // DEFAULT_NOLOG format, no target line and gain 1.
                        DataFormat tmpFormat = DataFormat.DEFAULT_NOLOG;
                        bool isTarget = false;
                        float factor = 1f;
                        string tag = string.Empty;
                        switch (item.Key)
                        {

                            case TrignoChannelTypes.EMG:

                                // The format is picked by the first channel's MaxValue within
                                // 0.0001. For example, a MaxValue of 0.012 misses 0.0055 by 0.0065
                                // and then matches 0.012, giving EMG_HR_NOLOG.
                                if (Math.Abs(channels[0].MaxValue - 5.5E-3) < 0.0001/*0.0055*/)
                                {
                                    tmpFormat = DataFormat.EMG_IM_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - .012) < 0.0001/*0.012*/)
                                {
                                    tmpFormat = DataFormat.EMG_HR_NOLOG;
                                }
                                isTarget = targetSensorItem.IsTarget;
                                // Passed to each series as its gain factor; InvalidateFragment
                                // multiplies every sample by it, so a raw 0.0031 is plotted as
                                // 3.1.
                                factor = 1000;
                                tag = @"EMG";

                                break;
                            case TrignoChannelTypes.RMS:

                                // RMS uses the same MaxValue test as EMG, choosing between the RMS
                                // IM and HR formats.
                                if (Math.Abs(channels[0].MaxValue - 5.5E-3) < 0.0001/*0.0055*/)
                                {
                                    tmpFormat = DataFormat.EMG_RMS_IM_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - .012) < 0.0001/*0.012*/)
                                {
                                    tmpFormat = DataFormat.EMG_RMS_HR_NOLOG;
                                }

                                isTarget = targetSensorItem.IsTarget;
                                factor = 1000;

                                tag = @"RMS";


                                break;
                            case TrignoChannelTypes.ACC:

                                // Accelerometer format follows the channel's full-scale MaxValue
                                // of 2, 4, 8 or 16.
                                if (Math.Abs(channels[0].MaxValue - 2.0) < 0.0001/*2*/)
                                {
                                    tmpFormat = DataFormat.ACC_2G_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - 4.0) < 0.0001/*4*/)
                                {
                                    tmpFormat = DataFormat.ACC_4G_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - 8.0) < 0.0001/*8*/)
                                {
                                    tmpFormat = DataFormat.ACC_8G_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - 16.0) < 0.0001/*16*/)
                                {
                                    tmpFormat = DataFormat.ACC_16G_NOLOG;
                                }
                                isTarget = false;
                                factor = 1;
                                tag = @"ACC";
                                break;
                            case TrignoChannelTypes.GYRO:
                                // Gyro format follows MaxValue of 250, 500, 1000 or 2000.
                                if (Math.Abs(channels[0].MaxValue - 250.0) < 0.0001/*250*/)
                                {
                                    tmpFormat = DataFormat.GYRO_250_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - 500.0) < 0.0001/*500*/)
                                {
                                    tmpFormat = DataFormat.GYRO_500_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - 1000.0) < 0.0001/*1000*/)
                                {
                                    tmpFormat = DataFormat.GYRO_1000_NOLOG;
                                }
                                else if (Math.Abs(channels[0].MaxValue - 2000.0) < 0.0001/*2000*/)
                                {
                                    tmpFormat = DataFormat.GYRO_2000_NOLOG;
                                }
                                isTarget = false;
                                factor = 1;
                                tag = @"GYRO";
                                break;
                            case TrignoChannelTypes.MAG:
                                tmpFormat = DataFormat.MAG_NOLOG;
                                isTarget = false;
                                factor = 1;
                                tag = @"MAG";
                                break;
                            case TrignoChannelTypes.ORIENTATION:
                                tmpFormat = DataFormat.QUATERNION_NOLO;
                                isTarget = false;
                                factor = 1;
                                tag = @"Quaternion";
                                break;
                            case TrignoChannelTypes.PitchRollYaw:
                                tmpFormat = DataFormat.PITCHROLLYAW_NOLOG;
                                isTarget = false;
                                factor = 1;
                                tag = @"PitchRollYaw";
                                break;
                            case TrignoChannelTypes.ACCURACY:
                                tmpFormat = DataFormat.OrientationAccuracy_NOLOG;
                                isTarget = false;
                                factor = 1;
                                tag = @"Accuracy";
                                break;

                            case TrignoChannelTypes.Trigger:
                                tmpFormat = DataFormat.TRIGGER_NOLOG;
                                isTarget = false;
                                factor = 1;
                                tag = @"Trigger";
                                break;

                            default:
                                // Any channel type not listed stops model generation with an
                                // exception.
                                throw new Exception("Not supported format");
                        }



                        // Trigger channels become cycle models instead of line charts; each
                        // trigger is paired with the sensor's RMS channel.
                        if (tmpFormat == DataFormat.TRIGGER_NOLOG)
                        {
                            foreach (TrignoChannel channel in channels)
                            {

                                Guid innerid = channel.ChannelGuid;
                                Guid parentid = channel.ParentGuid;

                                // The sensor must have exactly one RMS channel; any other count
                                // throws.
                                var rmschannel = ChannelTypeDictionary[TrignoChannelTypes.RMS];
                                if(rmschannel is null || rmschannel.Count != 1)
                                {
                                    throw new Exception("Error incompatible mdoe");
                                }

                                // The RMS channel is the source stream and the trigger channel is
                                // the reference, each with its own frequency so their samples can
                                // be timed separately.
                                Guid guid = rmschannel[0].ChannelGuid;
                                Guid channel2 = innerid;
                                Guid vs = parentid;
                                double srcFreq = rmschannel[0].Frequency;
                                double refFreq = channel.Frequency;
                                string name = rmschannel[0].ChannelName;
                                float min = (float)rmschannel[0].MinValue;
                                float max = (float)rmschannel[0].MaxValue;

                                // Fixed cycle settings for every trigger: cycle 5, target 0, ratio
                                // 1 and factor 1000, the same gain used for EMG and RMS plots.
                                int cycle = 5;
                                float target = 0.0f;
                                float ratio = 1.0f;
                                float factor2 = 1000.0f;

                                OnOffCycleViewModel rvm = new OnOffCycleViewModel(guid, channel2, vs, srcFreq, refFreq, name, min, max, cycle, target, ratio, factor2, Color.Yellow.ToString(), false, 0f);

                                // Removing before adding keeps exactly one subscription even if
                                // the same handler is attached again.
                                rvm.DataMarkerStop -= Rvm_DataMarkerStop;
                                rvm.DataMarkerStop += Rvm_DataMarkerStop;

                                mRepeatViewModelDictionary.Add(rvm.ID, rvm);

                                totalcount += 1;
                            }


                        }
                        else
                        {
                            // The model is named from the sensor name plus the type tag, for
                            // example "{ParentName} RMS", and carries the sensor's ID so real-time
                            // charts can be keyed by sensor.
                            PlotModel tmpModel = new PlotModel(Guid.NewGuid(), targetSensorItem.SensorID, tmpFormat, $"{channels[0].ParentName} {tag}", continuous, true);
                            // Same remove-then-add pattern, so a ratio change updates the global
                            // sensor item once.
                            tmpModel.OnTargetRatioChange -= TmpModel_OnTargetRatioChange;
                            tmpModel.OnTargetRatioChange += TmpModel_OnTargetRatioChange;

                            foreach (TrignoChannel channel in channels)
                            {
                                // Each channel gets its own series, keyed by channel GUID;
                                // incoming data is matched on that key. The series also carries
                                // the sensor's target, MVC ratio and gain.
                                IPlotDataSeries someds = new ObservableSeries(channel.ChannelGuid, tmpModel.SensorID, channel.ChannelName, channel.ParentName,
                                                                        (float)channel.Frequency, isTarget, (float)targetSensorItem.TargetMVC1, targetSensorItem.MVCRatio, factor);
                                tmpModel.AddSeries(channel.ChannelGuid, someds);
                                totalcount += 1;
                            }



                            mPlotModelDictionary.Add(tmpModel.ID, tmpModel);
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Runs when a cycle model finishes an epoch. It refreshes that model's epoch-average chart
        /// and marks the epoch span on the sensor's real-time chart.
        /// </summary>
        private void Rvm_DataMarkerStop(object sender, DataMarkerStopEventArgs e)
        {

            if (mRepeatSfChartDictionary.ContainsKey(e.ID))
            {

                // The model is looked up by e.ID, the same key used for its chart.
                UpdateRepeatChart(mRepeatSfChartDictionary[e.ID], mRepeatViewModelDictionary[e.ID]);
            }

            //Real time chart , rvm.id !=sensorid so need copy another dictionary
            if (mRealTimeSfChartDictionary.ContainsKey(e.SensorID))
            {
                // The span from e.StartPoint to e.EndPoint is shaded on the chart kept for
                // e.SensorID.
                UpdateRealTimeChart(mRealTimeSfChartDictionary[e.SensorID], e.StartPoint, e.EndPoint);
            }




        }

        /// <summary>
        /// Shades one epoch on the x axis. For example, start 2.0 and end 3.5 give a strip 1.5 wide
        /// covering 2.0 to 3.5.
        /// </summary>
        private void UpdateRealTimeChart(SfChart chart, double start, double end)
        {
            // Create a vertical numerical strip line. 
            NumericalStripLine verticalStripLine = new NumericalStripLine();

            //Set the horizontal start value. 
            verticalStripLine.Start = start;


            //Set the horizontal width value. 
            verticalStripLine.Width = end - start;


            //Add the vertical strip line to the chart. 
            NumericalAxis xAxiz = chart.PrimaryAxis as NumericalAxis;
            // Strip lines accumulate, one per event, until the chart is rebuilt in
            // InvalidateFragment or AddPlotViewWrapper.
            xAxiz.StripLines.Add(verticalStripLine);
        }

        /// <summary>
        /// Adds the newest epoch as a green line and moves the purple average line to the end of
        /// the series list.
        /// </summary>
        private void UpdateRepeatChart(SfChart chart, OnOffCycleViewModel rvm)
        {

            // Removes the oldest series before adding, so older epochs scroll off the chart one
            // per call.
            if (chart.Series.Count > 5)
            {
                chart.Series.RemoveAt(0);
            }

            // The newest queued epoch is dequeued, so each epoch is drawn once.
            if (rvm._PlotQueue.Peek() is not null)
            {


                FastLineSeries fs = new FastLineSeries()
                {
                    Color = Color.Green,
                    ItemsSource = rvm._PlotQueue.Dequeue(),
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = true,
                };
                chart.Series.Add(fs);
            }

            // On the first call the average series is added directly; afterwards the previous one
            // is removed and a new one is added, so the average stays last and is drawn above the
            // epoch lines.
            if (_AverageSeries is null)
            {
                FastLineSeries fs = new FastLineSeries()
                {
                    Color = Color.Purple,
                    ItemsSource = rvm._AverageData,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = true,
                };
                chart.Series.Add(fs);
                _AverageSeries = fs;
            }
            else
            {
                if (_AverageSeries is not null)
                {
                    chart.Series.Remove(_AverageSeries);

                    FastLineSeries newS = new FastLineSeries()
                    {
                        Color = Color.Purple,
                        ItemsSource = rvm._AverageData,
                        XBindingPath = "XValue",
                        YBindingPath = "YValue",
                        EnableAnimation = true,
                    };

                    chart.Series.Add(newS);
                    _AverageSeries = newS;
                }
            }

        }

        /// <summary>
        /// Writes the new MVC ratio back to the global sensor item, so series built by the next
        /// GeneratePlotModel start with it.
        /// </summary>
        private void TmpModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            SensorItem targetSensorItem = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
            targetSensorItem.MVCRatio = e.Ratio;
        }

        /// <summary>
        /// Called with each data batch. It first handles the x window, then appends real-time
        /// points, then feeds the cycle models.
        /// </summary>
        public override void InvalidateFragment(DelsysAPI.Transforms.TransformData[] someData)
        {
            // Once the latest time reaches X_Max, NiceNumber recomputes X_Min, X_Max and X_Range
            // from mDataIndex, and every series and chart is rebuilt for the new window.
            if (mDataIndex >= X_Max)
            {
                AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);
                foreach (PlotModel pm in mPlotModelDictionary.Values)
                {


                    // Keys are copied with ToList so the loop runs over a snapshot while
                    // dictionary entries are replaced.
                    foreach (Guid Key in pm.SeriesDictionary.Keys.ToList())
                    {
                        ObservableSeries ds = pm.SeriesDictionary[Key] as ObservableSeries;
                        int tmpindex = ds.Index;
                        // Each series is replaced by one built from the same settings; Index is
                        // carried over so the next sample continues at the same time position.
                        pm.SeriesDictionary[Key] = new ObservableSeries(ds.SeriesKey, ds.SensorKey, ds.SeriesTag, ds.ParentModelName, ds.SeriesFrequency, ds.IsTarget, ds.Target, ds.TargetRatio, ds.GainFactor);
                        pm.SeriesDictionary[Key].Index = tmpindex;
                    }

                }

                // New charts are bound to the new series and the new window; strip lines on the
                // old charts are not carried over.
                mPlotViewWrapperContainerLayout.RemoveAllViews();
                mRealTimeSfChartDictionary = new Dictionary<Guid, SfChart>();
                mRealTimeSfChartDictionary.Clear();
                foreach (PlotModel pm in mPlotModelDictionary.Values)
                {
                    SfChart chart = CreateChart(mActivity, pm, X_Min, X_Max, ChartType.NotContinuousLog);
                    this.mPlotViewWrapperContainerLayout.AddView(chart);

                    mRealTimeSfChartDictionary[pm.SensorID] = chart;
                }

            }
            else
            {
                // Within the window, only the current position is updated.
                X_Current = mDataIndex;
            }
            // Each TransformData is routed by its Id to the series whose SeriesKey (the channel
            // GUID) matches; data with no matching series is ignored here.
            for (int i = 0; i < someData.Length; i++)
            {
                List<double> tmpData = someData[i].Data;
                Guid tmpKey = someData[i].Id;

                FastDataPoint[] fda = new FastDataPoint[tmpData.Count];

                var tmpModel = mPlotModelDictionary.Values
                .SelectMany(model => model.SeriesDictionary.Values, (model, series) => new { model, series })
                .Where(a => a.series.SeriesKey.Equals(tmpKey))
                .Select(a => a.series)
                .FirstOrDefault();

                if (tmpModel is not null)
                {
                    for (var n = 0; n < tmpData.Count; n++)
                    {
                        // The x value is the sample count divided by frequency; for example, Index
                        // 4000 at 2000 Hz gives 2.0 s. The y value is the sample times the gain
                        // factor.
                        FastDataPoint fdp = new FastDataPoint(tmpModel.Index / tmpModel.SeriesFrequency, (float)tmpData[n] * tmpModel.GainFactor);
                        tmpModel.Index++;
                        // mDataIndex ends as the time of the last point written across all series;
                        // the next call compares it with X_Max.
                        mDataIndex = (float)fdp.XValue;
                        fda[n] = fdp;
                    }

                    // The whole batch for a series is handed over at once, after its points have
                    // been built.
                    tmpModel.ReadFastData(fda);
                }
            }

            // Every cycle model needs both its source (RMS) and reference (trigger) data in the
            // same batch.
            foreach (OnOffCycleViewModel model in mRepeatViewModelDictionary.Values)
            {
                var srcData = someData.Where(t => t.Id.Equals(model.ID)).FirstOrDefault().Data;
                var refData = someData.Where(t => t.Id.Equals(model.RefID)).FirstOrDefault().Data;

                // A batch whose matching entry carries null data stops processing with an
                // exception.
                if (srcData is null || refData is null)
                {
                    throw new Exception(@"Incompatible Mode");
                }


                List<SummaryDataPoint> tmpSrcData = new List<SummaryDataPoint>();
                for (int i = 0; i < srcData.Count; i++)
                {

                    // Source samples are timed by their own counter and frequency, the same way as
                    // real-time points.
                    SummaryDataPoint sdp = new SummaryDataPoint(model.SourceIndex / model.SourceFrequency, srcData[i]);
                    model.SourceIndex++;
                    tmpSrcData.Add(sdp);

                }

                List<SummaryDataPoint> tmpRefData = new List<SummaryDataPoint>();
                for (int i = 0; i < refData.Count; i++)
                {

                    // Reference samples use a separate counter and frequency, so the two streams
                    // stay aligned in seconds even when their rates differ.
                    SummaryDataPoint sdp = new SummaryDataPoint(model.RefIndex / model.RefFrequency, refData[i]);
                    model.RefIndex++;
                    tmpRefData.Add(sdp);

                }
                // Both lists are handed to the model together, which is where epochs and
                // DataMarkerStop events come from.
                model.ReadData(tmpSrcData, tmpRefData);

            }

        }

        /// <summary>
        /// The home button does nothing here beyond warning while a recording is running.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e)
        {
            Console.WriteLine("home Button in LinePlotFragment clicked");

            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, @"Please stop task first", ToastLength.Long).Show();
            }
        }

    }
}
