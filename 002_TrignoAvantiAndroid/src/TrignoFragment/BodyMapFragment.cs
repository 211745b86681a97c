/*
 * Shows live EMG RMS levels of the selected Trigno sensors on a body map. Finishing a scan or
 * creating the view builds one PlotModel per selected sensor and puts the models in a fresh
 * BodymapContainer. Starting a plot reconfigures pipeline 0 for EMG in LockSensor, attaches an RMS
 * LineSeries to each model and then starts the activity's task. InvalidateFragment turns each
 * incoming TransformData batch into time-stamped points for the matching series, moves the shared
 * X window fields and redraws the container. mStartFlag is set by the task start and complete
 * notifications and decides whether the start button stops or starts plotting.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Util;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils.TrignoBt;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Bodymap;
using DelsysPlot.AndroidPlot.Abstraction;
using System.Threading;
using Android.Graphics.Drawables;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using Android.Content;
using DelsysPlot.AndroidPlot.PlotView;
using DelsysPlot.AndroidPlot.Events;
using TrignoAvantiAndroid.TrignoSensor;
using Android.Content.PM;

namespace TrignoAvantiAndroid.TrignoFragment {
    public class BodyMapFragment : BasePlotFragment {
        private readonly object DataTransmitLock = new object();

        public BodymapContainer mBodymapContainer;
        private static string PACKAGE_NAME;
        /// <summary>
        /// Uses the tag the fragment manager gave this fragment rather than a fixed string.
        /// </summary>
        public override string MajorFragmentTag {
            get {
                return base.Tag;
            }
        }
        private RelativeLayout mPlotViewWrapperContainerLayout;
        private LinearLayout mBodymapContainerLayout;
        private PlotViewWrapperContainer mPlotViewWrapperContainer;

        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;


        protected override TopActivity mActivity { get; set; }
        public override bool mAvailableFlag { get; set; }
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The cast throws if the host is not a TopActivity, so this fragment can only be hosted by
        /// that activity.
        /// </summary>
        public override void OnAttach(Activity activity) {
            base.OnAttach(activity);
            this.mActivity = (TopActivity)activity;
            // Stored in a static field, so every instance shares the last value written here.
            PACKAGE_NAME = Context.PackageName;
        }


        /// <summary>
        /// The set of selected sensors may have changed after a scan, so the models and the
        /// container are rebuilt from scratch.
        /// </summary>
        protected override void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e) {
            SelfCheck();
            InitBodymapContainer();
        }

        /// <summary>
        /// Clearing mStartFlag makes the next start-button press start plotting again and lets the
        /// home button pass without a warning.
        /// </summary>
        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e) {
            Console.WriteLine("Task Complete notifiction received in Bodymap Fragment");
            mStartFlag = false;
        }

        private void MActivity_TaskStart(object sender, TaskStartEventArgs e) {
            Console.WriteLine("Task Start notifiction received in Bodymap Fragment");
            mStartFlag = true;
        }

        /// <summary>
        /// Builds the container on every view creation because each new view has its own empty
        /// BodymapContainer layout.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            var view = inflater.Inflate(Resource.Layout.Layout_Bodymap_Fragment, container, false);
            mPlotViewWrapperContainerLayout = view.FindViewById<RelativeLayout>(Resource.Id.PlotViewContainer);
            mBodymapContainerLayout = view.FindViewById<LinearLayout>(Resource.Id.BodymapContainer);
            InitBodymapContainer();
            RelativeLayout mMenuLayout = view.FindViewById<RelativeLayout>(Resource.Id.MenuLayout_Bodymap);
            CreateMenuButton(mActivity, mMenuLayout);
            return view;
        }

        /// <summary>
        /// Toggles on mStartFlag, which only the task notifications change, so a start request
        /// leaves the button in the start state until TaskStart arrives.
        /// </summary>
        private void MStartButton_Click(object sender, EventArgs e) {
            if (mAvailableFlag) {
                if (mStartFlag) {
                    StopPlot();
                }
                else {

                    StartPlot();
                }
            }
            else {
                Toast.MakeText(Android.App.Application.Context, "Select sensor first", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Order matters: UpdatePlotModel looks up RMS channels in the activity's output channel
        /// dictionary, so it runs only after LockSensor has applied the output configuration from
        /// GenerateTransforms. The task is started only after the series exist, so incoming data
        /// has somewhere to go.
        /// </summary>
        protected override void StartPlot() {
            var newConfig = LockSensor();
            // A null result means some selected sensor lacks a configuration or is not in EMG
            // mode, and nothing is started.
            if (newConfig == null) {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.sensor_config_error), ToastLength.Short).Show();
                return;
            }
            UpdatePlotModel(ChartType.BODYMAP);
            ResetPlotModel();
            mActivity.StartTask();


        }

        /// <summary>
        /// SelfCheck runs only when the fragment becomes visible, so state that changed while it
        /// was hidden is checked again on return.
        /// </summary>
        public override void OnHiddenChanged(bool hidden) {
            base.OnHiddenChanged(hidden);
            if (hidden) {
                Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else {
                Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                SelfCheck();
            }
        }

        /// <summary>
        /// Clears the plot area and shows the message as large black text centred in it.
        /// </summary>
        private void DisplayInfoMessage(string s) {
            TextView mInfoTextView = new TextView(mActivity);
            mInfoTextView.TextSize = 40;
            mInfoTextView.SetTextColor(Android.Graphics.Color.Black);
            var param = new RelativeLayout.LayoutParams(Android.Widget.LinearLayout.LayoutParams.WrapContent, Android.Widget.LinearLayout.LayoutParams.WrapContent);
            param.AddRule(LayoutRules.CenterHorizontal);
            param.AddRule(LayoutRules.CenterVertical);
            mInfoTextView.LayoutParameters = param;
            mInfoTextView.Text = s;
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            mPlotViewWrapperContainerLayout.AddView(mInfoTextView);
        }

        /// <summary>
        /// InitPlotModel must run first because the container is built from mPlotModelDictionary,
        /// and that dictionary is replaced each time.
        /// </summary>
        private void InitBodymapContainer() {
            InitPlotModel();
            mBodymapContainer = new BodymapContainer(mActivity, mPlotModelDictionary);
            mBodymapContainer.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            mBodymapContainerLayout.RemoveAllViews();
            mBodymapContainerLayout.AddView(mBodymapContainer);
        }

        /// <summary>
        /// Copies the global timeline window into this fragment's X fields so it matches the shared
        /// plot position.
        /// </summary>
        public void ResetPlotXaxis() {
            X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }

        /// <summary>
        /// Keeps the new width but anchors the window at the current data time. For example, Xmin 0
        /// and Xmax 10 with X_Current 3 give a window of 3 to 13.
        /// </summary>
        private void MPlotViewWrapperContainer_AxisChangeEvent(object sender, OnAxisChangeEventArgs e) {
            X_Range = e.Xmax - e.Xmin;
            X_Min = X_Current;
            X_Max = X_Min + X_Range;
            mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
        }


        /// <summary>
        /// Applies the sample mode and GPIO stored in TrignoGlobal to each selected sensor. It
        /// returns null as soon as one sensor has no configuration or its channel 0 is not EMG, and
        /// it does this before the pipeline is touched. Settings already applied to earlier sensors
        /// stay in place.
        /// </summary>
        protected override BTDsConfig LockSensor() {
            Console.WriteLine("Lock Sensor");
            TrignoBTConfig trignoBTConfig = new TrignoBTConfig() {
                EOS = EmgOrSimulate.EMG
            };
            var sensorTrignoBTList = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected);
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig() {
                EOS = EmgOrSimulate.EMG
            };
            BTDsConfig newBTDsConfig = new BTDsConfig();
            // Counts every component in the manager, whether or not it is selected.
            newBTDsConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;
            foreach (SensorTrignoBt somecomp in sensorTrignoBTList) {
                var sensorItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                if (somecomp.SensorConfiguration == null) {
                    return null;
                }
                somecomp.SensorConfiguration.SelectSampleMode(sensorItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(sensorItem.SensorGPIO);
                if (somecomp.SensorConfiguration.GetChanOperationTypeEnum(0) != BTCompConfig.OperationType.Emg) {
                    return null;
                }

            }
            // The pipeline is disarmed before new input and output configurations are applied.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.IsArmed || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.IsRunning) {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(newBTDsConfig);
            var TrignoBTOutputConfig = mActivity.GenerateTransforms();

            PipelineController.Instance.PipelineIds[0].ApplyOutputConfigurations(TrignoBTOutputConfig);
            // Setting the largest double as run time means the pipeline never stops by time alone.
            PipelineController.Instance.PipelineIds[0].RunTime = double.MaxValue;
            return newBTDsConfig;
        }

        /// <summary>
        /// Both dictionaries are replaced, so series from an earlier run are dropped. Each selected
        /// component gets a model with a new Guid, titled with its index among all components. For
        /// example, selecting only the third component gives "Trigno Avanti2".
        /// </summary>
        public void InitPlotModel() {
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();

            for (int i = 0; i < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; i++) {
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].State == DelsysAPI.Utils.SelectionState.Selected) {
                    var tmpModel = new PlotModel(Guid.NewGuid(), PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].Id, DataFormat.Exact, "Trigno Avanti" + i, ChartType.BODYMAP, false);
                    mPlotModelDictionary.Add(tmpModel.ID, tmpModel);

                }

            }

        }


        /// <summary>
        /// Rebuilds each model's series around its sensor's RMS output channel. mDataLineDictionary
        /// is keyed by that channel's Guid, which is the Id that InvalidateFragment matches
        /// incoming data against.
        /// </summary>
        public void UpdatePlotModel(ChartType type) {
            int channelCount = 0;
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();

            foreach (PlotModel tmpModel in mPlotModelDictionary.Values) {

                //Construct new DataLineSeries based on new Sensor information
                var item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(tmpModel.SensorID));
                tmpModel.ClearSeries();

                //Add available Line Series to LindModel
                var trignoChannelItem = mActivity.mOuputChannelDict.Values.Where(t => t.ParentGuid == item.SensorID && t.Type == TrignoChannelTypes.RMS).FirstOrDefault();
                // Sets the strength scale top. For target sensors it is TargetMVC1 times MVCRatio,
                // so 0.2 and 0.5 give 0.1. Otherwise it is the channel MaxValue times 1000,
                // matching the 1000 passed to the series.
                if (item.IsTarget) {
                    tmpModel.SetStrengthStep(0, (float)item.TargetMVC1 * item.MVCRatio, 5);
                }
                else {
                    tmpModel.SetStrengthStep(0, (float)trignoChannelItem.MaxValue * 1000, 5);
                }
                IPlotDataSeries newDataSeries = new LineSeries(trignoChannelItem.ChannelGuid, trignoChannelItem.ParentGuid, "RMS", trignoChannelItem.ParentName, (float)trignoChannelItem.Frequency,item.IsTarget, (float)item.TargetMVC1, item.MVCRatio,1000);
                newDataSeries.SeriesPaint.Color = PlotColors.PlotColorsList[channelCount % PlotColors.PlotColorsList.Count];
                mDataLineDictionary.Add(trignoChannelItem.ChannelGuid, newDataSeries);
                tmpModel.AddSeries(trignoChannelItem.ChannelGuid, newDataSeries);

            }


        }

        protected override void GeneratePlotModel() {
        }

        /// <summary>
        /// Each sample's X is the series' running Index divided by its frequency, so at 2000 Hz the
        /// 2000th sample lands at 1.0 s. Y is the raw value times the series GainFactor. Batches
        /// whose Id has no series are skipped.
        /// </summary>
        public override void InvalidateFragment(TransformData[] someData) {
            for (int i = 0; i < someData.Length; i++) {
                var rawData = someData[i].Data;
                var id = someData[i].Id;
                DataPoint[] plotData = new DataPoint[rawData.Count];
                if (mDataLineDictionary.ContainsKey(id)) {
                    for (int j = 0; j < rawData.Count; j++) {
                        plotData[j] = new DataPoint(((double)mDataLineDictionary[id].Index / mDataLineDictionary[id].SeriesFrequency), (float)rawData[j] * mDataLineDictionary[id].GainFactor);
                        mDataLineDictionary[id].Index += 1;
                        // After the loops, mDataIndex holds the X of the last point of the last
                        // matched series, and that value drives the window below.
                        mDataIndex = plotData[j].X;
                    }
                    mDataLineDictionary[id].ReadData(plotData);
                }
            }
            // Once data reaches the window's right edge, the window jumps so that it starts at the
            // data time. For example, with X_Range 5 and X_Max 5, data at 5.0 moves the window to
            // 5 to 10.
            if (mDataIndex >= X_Max) {
                X_Min = mDataIndex;
                X_Max = mDataIndex + X_Range;
                X_Current = mDataIndex;
                mBodymapContainer.InvalidateBodymapContainer(X_Current);
            }
            else {
                X_Current = mDataIndex;
                mBodymapContainer.InvalidateBodymapContainer( X_Current);
            }

        }

        /// <summary>
        /// This only warns when a task is running; it does nothing else in either case.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e) {
            Console.WriteLine("home Button in LinePlotFragment clicked");
            if (mStartFlag) {
                Toast.MakeText(Android.App.Application.Context, "Please stop task first", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Unlike InitBodymapContainer, this reuses the current models without rebuilding them.
        /// </summary>
        protected override void AddPlotViewWrapper() {

            mBodymapContainer = new BodymapContainer(mActivity, mPlotModelDictionary);
            mBodymapContainer.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            mBodymapContainerLayout.RemoveAllViews();
            mBodymapContainerLayout.AddView(mBodymapContainer);
        }




    }


}
