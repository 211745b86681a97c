/*
 * Shows the selected Trigno sensors on a body map and plots each sensor's RMS channel while data
 * streams. When the view is created, and again after a sensor scan, InitPlotModel builds one plot
 * model per selected component of the first pipeline, and a BodymapContainer hosts those models.
 * StartPlot configures the pipeline through LockSensor, rebuilds each model's RMS series with
 * UpdatePlotModel and then asks the activity to start the task. InvalidateFragment turns each
 * incoming TransformData batch into time/value points, moves the shared X window and redraws the
 * body map, using the series kept in mDataLineDictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations;
using static DelsysAPI.Configurations.Component.BTCompConfig;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils.TrignoBt;
using DelsysPlot.AndroidPlot.Bodymap;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.PlotView;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoSensor;
using Point = DelsysPlot.AndroidPlot.Model.DataPoint;

namespace TrignoAvantiAndroid.TrignoFragment
{
    public class SensorConfigFragment : BasePlotFragment
    {
        /// <summary>
        /// Static, so every instance shares it; each OnAttach overwrites it with the package name
        /// of the host activity.
        /// </summary>
        private static string PACKAGE_NAME;
        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// Replaced whenever InitBodymapContainer or AddPlotViewWrapper runs; InvalidateFragment
        /// redraws whichever instance is current.
        /// </summary>
        private BodymapContainer mBodymapContainer;
        private RelativeLayout mPlotViewWrapperContainerLayout;
        private LinearLayout mBodymapContainerLayout;
        private PlotViewWrapperContainer mPlotViewWrapperContainer;

        public override string MajorFragmentTag => Tag;

        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;

        protected override TopActivity mActivity { get; set; }

        public override bool mAvailableFlag { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // The cast throws InvalidCastException if the host activity is not a TopActivity.
            mActivity = (TopActivity) activity;
            PACKAGE_NAME = mActivity.PackageName;
        }

        protected override void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            // Rebuilds the models and the body map so that they match the components selected
            // after the scan.
            SelfCheck();
            InitBodymapContainer();
        }

        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            // mStartFlag decides whether the start button stops or starts plotting, and whether
            // the home button shows its warning.
            mStartFlag = false;
        }

        private void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            mStartFlag = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.SensorConfigFragment, container, false);

            mPlotViewWrapperContainerLayout = view.FindViewById<RelativeLayout>(Resource.Id.sensorConfigPlotViewWrapperContainer);
            mBodymapContainerLayout = view.FindViewById<LinearLayout>(Resource.Id.sensorConfigBodymapContainer);

            // Must come after both layouts are looked up, because InitBodymapContainer adds its
            // container to mBodymapContainerLayout.
            InitBodymapContainer();

            var radiaMenu = view.FindViewById<RelativeLayout>(Resource.Id.sensorConfigRadialMenu);
            CreateMenuButton(mActivity, radiaMenu);

            return view;
        }

        /// <summary>
        /// When the fragment is available, toggles plotting according to mStartFlag; otherwise it
        /// only shows the device_connected_info toast.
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
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.device_connected_info), ToastLength.Long).Show();
            }
        }

        protected override void StartPlot()
        {
            // LockSensor returns null when a selected component has no sensor configuration or its
            // channel 0 is not RawAndRms; in that case nothing is plotted and the task is not
            // started.
            var config = LockSensor();

            if (config == null)
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.cannot_start_plot), ToastLength.Long).Show();
                return;
            }

            // UpdatePlotModel fills mDataLineDictionary, so the series exist before StartTask lets
            // data reach InvalidateFragment.
            UpdatePlotModel(ChartType.X_Line_FLY);
            ResetPlotModel();

            mActivity.StartTask();
            return;
        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (hidden)
            {
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                // Runs the base self-check each time the fragment becomes visible again.
                SelfCheck();
            }
        }

        /// <summary>
        /// Replaces everything in the plot wrapper area with a single black text of size 40,
        /// centred both ways.
        /// </summary>
        private void DisplayInfoMessage(string s)
        {
            var textView = new TextView(mActivity);
            textView.TextSize = 40;
            textView.SetTextColor(Color.Black);

            var layoutParam = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParam.AddRule(LayoutRules.CenterHorizontal);
            layoutParam.AddRule(LayoutRules.CenterVertical);
            textView.LayoutParameters = layoutParam;

            textView.Text = s;

            mPlotViewWrapperContainerLayout.RemoveAllViews();
            mPlotViewWrapperContainerLayout.AddView(textView);
        }

        /// <summary>
        /// Rebuilds the plot models first, so the new container gets the current selection;
        /// RemoveAllViews keeps only one container in the layout.
        /// </summary>
        private void InitBodymapContainer()
        {
            InitPlotModel();

            mBodymapContainer = new BodymapContainer(mActivity, mPlotModelDictionary);

            mBodymapContainer.LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            mBodymapContainerLayout.RemoveAllViews();
            mBodymapContainerLayout.AddView(mBodymapContainer);
        }

        /// <summary>
        /// Copies the time-line window from the global plot singleton into this fragment's axis
        /// fields.
        /// </summary>
        public void ResetPlotXaxis()
        {
            X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }

        /// <summary>
        /// Keeps the width from the gesture but anchors the window at the current data position;
        /// for example, Xmin 2, Xmax 7 and X_Current 10 give a range of 5 and a window of 10 to 15.
        /// </summary>
        private void MPlotViewWrapperContainer_AxisChangeEvent(object sender, OnAxisChangeEventArgs e)
        {
            X_Range = e.Xmax - e.Xmin;

            X_Min = X_Current;
            X_Max = X_Min + X_Range;

            mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
        }

        /// <summary>
        /// Puts the first pipeline's Trigno manager into EMG mode and pushes each selected sensor's
        /// sample mode and GPIO from the shared SensorList. NumberOfSensors counts every component,
        /// not only the selected ones.
        /// </summary>
        protected override BTDsConfig LockSensor()
        {
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig
            {
                EOS = EmgOrSimulate.Emg
            };

            var dataSourceConfig = new BTDsConfig();
            dataSourceConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;

            foreach (var somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected))
            {
                var item = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));

                if (somecomp.SensorConfiguration == null)
                {
                    return null;
                }

                somecomp.SensorConfiguration.SelectSampleMode(item.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(item.SensorGPIO);

                // Checked after the sample mode is set; any other operation type rejects the whole
                // configuration, and components handled earlier in the loop keep their new
                // settings.
                if (somecomp.SensorConfiguration.GetChanOperationTypeEnum(0) != OperationType.RawAndRms)
                    return null;
            }

            // The pipeline is disarmed only while it is streaming or waiting for a trigger, before
            // the new input configuration is applied.
            if ((PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.DataStreaming)
                || (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.TrigWaiting))
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(dataSourceConfig);

            var outputConfig = mActivity.GenerateTransforms();
            PipelineController.Instance.PipelineIds[0].ApplyOutputConfigurations(outputConfig);

            // double.MaxValue makes the run length effectively unbounded, so plotting continues
            // until it is stopped.
            PipelineController.Instance.PipelineIds[0].RunTime = double.MaxValue;
            return dataSourceConfig;
        }

        /// <summary>
        /// Clears both dictionaries and adds a model only for selected components; each model gets
        /// a new Guid. The title uses the index among all components, so the third component is
        /// titled "Trigno Avanti2" even when earlier ones are not selected.
        /// </summary>
        public void InitPlotModel()
        {
            mDataLineDictionary = new Dictionary<Guid, DelsysPlot.AndroidPlot.Abstraction.IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();

            for (var i = 0; i < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; i++)
            {
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].State == DelsysAPI.Utils.SelectionState.Selected)
                {
                    var tmpModel = new PlotModel(Guid.NewGuid(),
                        PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].Id,
                        DataFormat.INT,
                        "Trigno Avanti" + i,
                        ChartType.X_Circle,
                        false);

                    mPlotModelDictionary.Add(tmpModel.ID, tmpModel);
                }
            }
        }

        /// <summary>
        /// For each model, looks up its SensorList entry (First throws if there is none) and the
        /// first RMS channel whose parent is that sensor, then replaces the model's series with a
        /// single RMS line series.
        /// </summary>
        public void UpdatePlotModel(ChartType type)
        {
            mDataLineDictionary = new Dictionary<Guid, DelsysPlot.AndroidPlot.Abstraction.IPlotDataSeries>();
            int channelCount = 0;
            
            foreach (var tmpModel in mPlotModelDictionary.Values)
            {
                var item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(tmpModel.SensorID));
                tmpModel.ClearSeries();
                var channel = mActivity.mOuputChannelDict.Values.Where(t => t.ParentGuid == item.SensorID && t.Type == TrignoChannelTypes.RMS).FirstOrDefault();

                // Target sensors scale to TargetMVC1 times MVCRatio; other sensors scale to the
                // channel's MaxValue times 1000, so a MaxValue of 0.005 gives 5.
                if (item.IsTarget)
                {
                    tmpModel.SetStrengthStep(0, (float)item.TargetMVC1 * item.MVCRatio, 5);
                }
                else
                {
                    tmpModel.SetStrengthStep(0, (float)channel.MaxValue * 1000, 5);
                }

                DelsysPlot.AndroidPlot.Abstraction.IPlotDataSeries tmpSeries = new LineSeries(
                    channel.ChannelGuid,
                    channel.ParentGuid,
                    "RMS",
                    channel.ParentName,
                    (float)channel.Frequency,
                    item.IsTarget,
                    (float) item.TargetMVC1,
                    item.MVCRatio,1000);

                tmpSeries.SeriesPaint.Color = PlotColors.PlotColorsList[channelCount % PlotColors.PlotColorsList.Count];
                // Keyed by channel Guid, which InvalidateFragment matches against
                // TransformData.Id; a duplicate Guid makes Add throw.
                mDataLineDictionary.Add(channel.ChannelGuid, tmpSeries);
                tmpModel.AddSeries(channel.ChannelGuid, tmpSeries);

            }
        }

        protected override void GeneratePlotModel()
        {
        }

        /// <summary>
        /// Samples whose Id has no series are ignored. For a known series, X is the running Index
        /// divided by SeriesFrequency and Y is the sample times GainFactor; for example, Index 4000
        /// at 2000 gives X = 2.
        /// </summary>
        public override void InvalidateFragment(TransformData[] someData)
        {
            for(var i = 0; i < someData.Length; i++)
            {
                var data = someData[i].Data;
                var id = someData[i].Id;

                var dataList = new DataPoint[data.Count];

                if (mDataLineDictionary.ContainsKey(id))
                {
                    for (var j = 0; j < data.Count; j++)
                    {
                        dataList[j] = new Point(mDataLineDictionary[id].Index / mDataLineDictionary[id].SeriesFrequency, (float) data[j] * mDataLineDictionary[id].GainFactor);

                        mDataLineDictionary[id].Index = mDataLineDictionary[id].Index + 1;
                        // Holds the X of the last point processed across all series, so the window
                        // follows whichever series arrived last.
                        mDataIndex = dataList[j].X;
                    }

                    mDataLineDictionary[id].ReadData(dataList);
                }
            }
            
            // Once the data reaches X_Max, the window jumps forward to start at the latest X with
            // the same width; for example, with X_Max 10 and X_Range 10, an X of 10.2 gives a
            // window of 10.2 to 20.2. Otherwise only X_Current moves.
            if (mDataIndex >= X_Max)
            {
                X_Min = mDataIndex;
                X_Max = mDataIndex + X_Range;
                X_Current = mDataIndex;

                mBodymapContainer.InvalidateBodymapContainer(X_Current);
            }
            else
            {
                X_Current = mDataIndex;
                mBodymapContainer.InvalidateBodymapContainer(X_Current);
            }
        }

        /// <summary>
        /// Shows a warning only while plotting is running; at other times a click does nothing.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e)
        {
            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.cannot_change_plot), ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Same as InitBodymapContainer except that it reuses the existing mPlotModelDictionary
        /// instead of rebuilding it.
        /// </summary>
        protected override void AddPlotViewWrapper()
        {
            mBodymapContainer = new BodymapContainer(mActivity, mPlotModelDictionary);
            mBodymapContainer.LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            mBodymapContainerLayout.RemoveAllViews();
            mBodymapContainerLayout.AddView(mBodymapContainer);
        }
    }
}
