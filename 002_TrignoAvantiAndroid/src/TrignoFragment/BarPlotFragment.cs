/*
 * Shows the RMS channels of every locked sensor as one combined plot, and starts or stops that
 * plot from a menu button. LockSensor applies each locked sensor's saved mode and GPIO to the
 * first pipeline. GeneratePlotModel builds a single PlotModel with one LineSeries per RMS channel
 * and records each series in mDataLineDictionary by channel Guid. InvalidateFragment then routes
 * each incoming TransformData batch to the series with the same Id and moves the x-axis window as
 * samples pass X_Max. mStartFlag is shared by the task handlers, the start button and the home
 * button, and it decides whether a click starts or stops the plot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.PlotView;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using static TrignoAvantiAndroid.TrignoGlobal.FragmentTag.ConfigTag;
using static TrignoAvantiAndroid.TrignoGlobal.FragmentTag.PlotTag;

namespace TrignoAvantiAndroid.TrignoFragment
{
    public class BarPlotFragment : BasePlotFragment
    {
        /// <summary>
        /// Raised from OnHiddenChanged whenever the fragment's hidden state flips.
        /// </summary>
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        /// <summary>
        /// Gates the start button: while false, a click only shows a "Select sensor first" toast.
        /// </summary>
        public override bool mAvailableFlag { get; set; }
        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// Static, so every instance shares the package name of the activity attached most
        /// recently.
        /// </summary>
        private static string PACKAGE_NAME;

        /// <summary>
        /// Returns the tag the fragment manager assigned to this fragment.
        /// </summary>
        public override string MajorFragmentTag
        {
            get { return Tag; }
        }

        protected override TopActivity mActivity { get; set; }

        // Plot View Wrapper
        private RelativeLayout mPlotViewWrapperContainerLayout;
        /// <summary>
        /// Rebuilt by AddPlotViewWrapper; it must exist before InvalidateFragment or an axis change
        /// runs, because both call into it.
        /// </summary>
        public PlotViewWrapperContainer mPlotViewWrapperContainer;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        // 1. Fragment reference the Parent Class, and update
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // Throws InvalidCastException if the host activity is not a TopActivity.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }

        /// <summary>
        /// Reruns the self-check after the drawer closes, but only while no task is running.
        /// </summary>
        private void MActivity_DrawerClose(object sender, OnDrawerCloseEventArgs e)
        {
            if (!mStartFlag)
            {
                SelfCheck();
            }
        }

        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            SelfCheck();
        }

        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            Console.WriteLine("Task Complete notifiction received in Bar Plot Fragment");
            // Clearing the flag makes the next start-button click call StartPlot.
            mStartFlag = false;
        }

        private void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            Console.WriteLine("Task Start notifiction received in Bar Plot Fragment");
            // Setting the flag makes the next start-button click call StopPlot, and the home
            // button refuses to act.
            mStartFlag = true;
        }

        public override View OnCreateView(LayoutInflater inflater,
            ViewGroup container, Bundle savedInstanceState)
        {
            // The last argument is false because the fragment manager, not the inflater, attaches
            // the returned view to the container.
            View lOutPutView = inflater.Inflate(Resource.Layout.FragmentEmgRealtimePlot, container, false);

            mPlotViewWrapperContainerLayout = lOutPutView
                .FindViewById<RelativeLayout>(Resource.Id.plot_container);

            RelativeLayout tBButtonLinearLayout = lOutPutView
                .FindViewById<RelativeLayout>(Resource.Id.buttonslayout);

            // Fills buttonslayout with this fragment's menu buttons.
            CreateMenuButton(mActivity, tBButtonLinearLayout);

            return lOutPutView;
        }

        /// <summary>
        /// Toggles between StartPlot and StopPlot on mStartFlag, but only once a sensor is
        /// available.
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
                Toast.MakeText(Android.App.Application.Context, "Select sensor first", ToastLength.Long).Show();
            }
        }

        //============================Fragment Visibility Callback============================

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            if (hidden)
            {
                Console.WriteLine("hidden detect*************************");
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                Console.WriteLine("Visible detect*************************");
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                // On becoming visible, listeners are told first, then the self-check and UI
                // refresh run.
                SelfCheck();
                UpdateUI();
            }
        }

        //============================User Deifned Function============================
        protected override void AddPlotViewWrapper()
        {
            // Clearing the host layout first keeps repeated calls from stacking one container on
            // top of another.
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            mPlotViewWrapperContainer = new PlotViewWrapperContainer(mActivity, mPlotModelDictionary,
                                                                     X_Min, X_Max, ChartType.PlotAlone,
                                                                     PlotterTheme.WhiteTheme);
            mPlotViewWrapperContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // Removing the handler before adding it leaves exactly one subscription.
            mPlotViewWrapperContainer.AxisChangeEvent -= MPlotViewWrapperContainer_AxisChangeEvent;
            mPlotViewWrapperContainer.AxisChangeEvent += MPlotViewWrapperContainer_AxisChangeEvent;

            mPlotViewWrapperContainerLayout.AddView(mPlotViewWrapperContainer);
        }

        private void MPlotViewWrapperContainer_AxisChangeEvent(object sender, OnAxisChangeEventArgs e)
        {
            // NiceNumber rounds the requested Xmin to Xmax span into new X_Min, X_Max and X_Range,
            // using X_Current, and then the whole view is redrawn with that window.
            AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, out X_Range, X_Current, e.Xmax, e.Xmin);
            mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
        }

        /// <summary>
        /// Forces an EMG configuration onto the first pipeline's manager, then pushes mode and GPIO
        /// from the matching SensorItem into each locked component. It returns null as soon as a
        /// locked component has no SensorConfiguration or its channel 0 is not of RF operation
        /// type. By then, components handled earlier have already been changed.
        /// </summary>
        protected override BTDsConfig LockSensor()
        {
            Console.WriteLine("Lock Sensor");

            TrignoBTConfig someConfig = new TrignoBTConfig()
            {
                EOS = EmgOrSimulate.EMG
            };

            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig()
            {
                EOS = EmgOrSimulate.EMG
            };

            BTDsConfig mBTConfig = new BTDsConfig();
            // Counts every component on the manager, whatever its selection state, not only the
            // locked ones.
            mBTConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;
            foreach (SensorTrignoBt somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Locked))
            {
                // Each locked component must have a matching SensorItem, or SelectSampleMode below
                // throws on null.
                SensorItem curSensorItem = Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                if (somecomp.SensorConfiguration == null)
                    return null;
                somecomp.SensorConfiguration.SelectSampleMode(curSensorItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(curSensorItem.SensorGPIO);

                // Only channel 0 is checked for each component.
                if (somecomp.SensorConfiguration.GetChanOperationTypeEnum(0) != DelsysAPI.Configurations.Component.BTCompConfig.OperationType.RF)
                    return null;
            }
            return mBTConfig;
        }

        /// <summary>
        /// Rebuilds both dictionaries from scratch and always ends with exactly one PlotModel in
        /// mPlotModelDictionary.
        /// </summary>
        protected override void GeneratePlotModel()
        {
            ChartType tmpPlotType = ChartType.PlotAlone;
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();

            int counter = 0;
            int activeSensorCount = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Locked).ToList().Count;
            // With no locked sensors, a placeholder "No Sensor" model is added and
            // mDataLineDictionary stays empty, so InvalidateFragment ignores every batch.
            if (activeSensorCount == 0)
            {
                PlotModel tmpPlotModel = new PlotModel(Guid.NewGuid(), Guid.NewGuid(),
                                                 DataFormat.RF, "No Sensor",
                                                 tmpPlotType, false);
                mPlotModelDictionary.Add(tmpPlotModel.ID, tmpPlotModel);
                return;
            }

            Dictionary<TrignoChannelTypes, List<TrignoChannel>> dctChannelTypes = mActivity.mOuputChannelDict.Values.GroupBy(r => r.Type)
                                                                                    .ToDictionary(t => t.Key, t => t.ToList());


            List<TrignoChannel> lstRMSChannels = mActivity.mOuputChannelDict.Values.Where(r => r.Type == TrignoChannelTypes.RMS).ToList();
            // Series order follows SensorIndex of each channel's parent SensorItem; First throws
            // if a parent is missing from SensorList.
            List<TrignoChannel> lstSortByLocationChannels = lstRMSChannels
                                                            .OrderBy(x => Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.ParentGuid)).SensorIndex).ToList();
            // With no RMS output channels, only a placeholder model is added.
            if (lstRMSChannels.Count == 0)
            {
                PlotModel tmpPlotModel = new PlotModel(Guid.NewGuid(), Guid.NewGuid(),
                                                 DataFormat.RF, "Trigno Avanti Sensor",
                                                 tmpPlotType, false);
                mPlotModelDictionary.Add(tmpPlotModel.ID, tmpPlotModel);
                return;
            }
            double currentChannelMaxValue;
            DataFormat dFormat = DataFormat.EMG;
            // The largest MaxValue across RMS channels picks the format: a value within 0.0001 of
            // 0.0055 gives RF, one within 0.0001 of 0.012 gives Kinetics, and anything else stays
            // EMG. For example, a maximum of 0.0121 gives Kinetics.
            currentChannelMaxValue = lstRMSChannels.Select(x => x.MaxValue).Max();
            if (Math.Abs(currentChannelMaxValue - 0.0055) < 0.0001)
            {
                dFormat = DataFormat.RF;
            }
            else if (Math.Abs(currentChannelMaxValue - 0.012) < 0.0001)
            {
                dFormat = DataFormat.Kinetics;
            }

            PlotModel tmpPlotModels = new PlotModel(Guid.NewGuid(), Guid.NewGuid(),
                                                 dFormat, "Trigno Avanti Sensor",
                                                 tmpPlotType, true);
            // Ratio changes from the plot are written back to SensorList by
            // TmpPlotModel_OnTargetRatioChange.
            tmpPlotModels.OnTargetRatioChange -= TmpPlotModel_OnTargetRatioChange;
            tmpPlotModels.OnTargetRatioChange += TmpPlotModel_OnTargetRatioChange;

            // Each series carries its parent sensor's target flag, TargetMVC1 and MVCRatio, so the
            // bar settings persist per sensor.
            foreach (TrignoChannel channelItem in lstSortByLocationChannels)
            {
                var curCh = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(channelItem.ParentGuid));
                IPlotDataSeries tmpPlotDataSeries = new LineSeries(
                    channelItem.ChannelGuid,
                    curCh.SensorID,
                    channelItem.ChannelName,
                    channelItem.ParentName,
                    (float)channelItem.Frequency,
                    curCh.IsTarget,
                    (float)curCh.TargetMVC1,
                    curCh.MVCRatio,
                    1000f);
                // Colors cycle through the palette. With eight colors, the ninth channel (counter
                // 8) reuses the first one.
                tmpPlotDataSeries.SeriesPaint.Color = PlotColors.PlotColorsList[counter
                                                          % PlotColors.PlotColorsList.Count];
                // Dictionary.Add throws if two RMS channels share a ChannelGuid.
                mDataLineDictionary.Add(channelItem.ChannelGuid, tmpPlotDataSeries);
                tmpPlotModels.AddSeries(channelItem.ChannelGuid, tmpPlotDataSeries);
                counter++;
            }
            mPlotModelDictionary.Add(tmpPlotModels.ID, tmpPlotModels);
        }

        /// <summary>
        /// Stores the new ratio on the SensorItem whose SensorID matches; First throws if none
        /// does.
        /// </summary>
        private void TmpPlotModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            var curCh = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
            curCh.MVCRatio = e.Ratio;
        }

        /// <summary>
        /// Each point gets X = series Index / SeriesFrequency and Y = sample × GainFactor, and
        /// Index advances by one per sample. For example, a 1000 Hz series at Index 2000 yields X =
        /// 2. Batches whose Id has no series are skipped.
        /// </summary>
        public override void InvalidateFragment(TransformData[] someData)
        {
            for (int i = 0; i < someData.Length; i++)
            {
                List<double> tmpListData = someData[i].Data;
                Guid currentID = someData[i].Id;
                DataPoint[] tmpInput = new DataPoint[tmpListData.Count];
                if (mDataLineDictionary.ContainsKey(currentID))
                {
                    for (int j = 0; j < tmpListData.Count; j++)
                    {
                        tmpInput[j] = new DataPoint(mDataLineDictionary[currentID].Index
                                                    / mDataLineDictionary[currentID].SeriesFrequency,
                                                    (float)tmpListData[j] * mDataLineDictionary[currentID].GainFactor);
                        mDataLineDictionary[currentID].Index += 1;
                        // Ends up holding the X of the last sample processed across all matching
                        // series, so the axis follows the series handled last.
                        mDataIndex = tmpInput[j].X;
                    }
                    mDataLineDictionary[currentID].ReadData(tmpInput);
                }
            }

            // Once the newest X reaches X_Max, NiceNumber computes a new window from mDataIndex,
            // with X_Range passed by ref, and the whole view is redrawn. Otherwise only the data
            // is redrawn up to mDataIndex.
            if (mDataIndex >= X_Max)
            {
                AvantiNumberFormat.
                    NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);
                X_Current = mDataIndex;

                mPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
            }
            else
            {
                X_Current = mDataIndex;
                mPlotViewWrapperContainer.InvalidatePlotViewWrapperOnlyData(mDataIndex);
            }
        }

        /// <summary>
        /// Refuses with a toast while a task is running; otherwise this handler does nothing
        /// further.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e)
        {
            Console.WriteLine("home Button in BarPlotFragment clicked");
            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, "Please stop task first", ToastLength.Long).Show();
                return;
            }
        }
    }
}
