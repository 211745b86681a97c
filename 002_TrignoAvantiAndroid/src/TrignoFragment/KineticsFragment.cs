/*
 * Plots live accelerometer and gyroscope data from the selected Trigno sensors as kinetics pie
 * views and keeps a rolling estimate per channel. StartPlot runs a fixed order: LockSensor
 * registers a Bluetooth config and applies each selected sensor's mode and GPIO, then ArmSensor,
 * then GeneratePlotModel builds models, series and per-channel queues, then AddPlotViewWrapper
 * lays out views, and finally the activity starts the task. InvalidateFragment then turns incoming
 * samples into timed points, feeds series and queues, and redraws every view. Task start and
 * complete handlers set mStartFlag, which the start button reads.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;

using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Kinetics;
using DelsysPlot.AndroidPlot.Global;

using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using DelsysAPI.Contracts;
using DelsysAPI.Pipelines;

namespace TrignoAvantiAndroid.TrignoFragment
{
    /// <summary>
    /// Relies on base-class state. GeneratePlotModel rebuilds mPlotModelDictionary and
    /// mDataLineDictionary, X_Min and X_Max bound each new view, and mDataIndex carries the latest
    /// sample time into redraws.
    /// </summary>
    public class KineticsFragment : BasePlotFragment
    {
        private readonly Object DataTransmitLock = new Object();
        /// <summary>
        /// This field is static, so every instance shares it and it holds the package name of
        /// whichever activity attached last.
        /// </summary>
        static string PACKAGE_NAME;

        /*UI Elements*/
        private Dictionary<Guid, IKineticsView> _KineticsViewDict;
        /// <summary>
        /// Host layout from the inflated view. AddPlotViewWrapper clears it and adds a freshly
        /// built container on every call.
        /// </summary>
        private RelativeLayout mPlotViewWrapperContainerLayout;
        /// <summary>
        /// Per-channel queue of scaled Y values, keyed by the same channel GUIDs as
        /// mDataLineDictionary. InvalidateFragment indexes both with one key, so GeneratePlotModel
        /// must add to them together.
        /// </summary>
        private Dictionary<Guid, ConcurrentQueue<Double>> _DataQueueDictionary;
        /// <summary>
        /// Vertical column built by AddPlotViewWrapper. It holds the plot views directly for up to
        /// two models, or rows of two views otherwise.
        /// </summary>
        private LinearLayout KineticsViewContainerLayout;

        /// <summary>
        /// Raised from OnHiddenChanged when the fragment becomes visible, before SelfCheck and
        /// UpdateUI run. HideFragment is the matching event when the fragment is hidden.
        /// </summary>
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        protected override TopActivity mActivity { get; set; }
        public override bool mAvailableFlag { get; set; }
        /// <summary>
        /// Returns the fragment's own tag, which Android leaves null when the fragment was added
        /// without one.
        /// </summary>
        public override String MajorFragmentTag
        {
            get
            {
                return this.Tag;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // The cast throws InvalidCastException if the host is not a TopActivity. The class
            // reaches TopActivity members such as StartTask and mOuputChannelDict through this
            // field.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }

        /// <summary>
        /// Reruns SelfCheck when the drawer closes, but only while no task is running, so the check
        /// is not repeated during an active task.
        /// </summary>
        private void MActivity_DrawerClose(object sender, OnDrawerCloseEventArgs e)
        {
            if (!mStartFlag)
            {
                SelfCheck();
            }
        }

        /// <summary>
        /// A finished sensor scan always triggers SelfCheck, whatever mStartFlag holds.
        /// </summary>
        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            SelfCheck();
        }

        /// <summary>
        /// Clearing mStartFlag makes the next start-button press call StartPlot and lets the
        /// drawer-close handler run SelfCheck again.
        /// </summary>
        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            Console.WriteLine("Task Complete notifiction received in Kinetics Plot Fragment");
            mStartFlag = false;
        }

        /// <summary>
        /// Setting mStartFlag makes the next start-button press call StopPlot and suppresses
        /// SelfCheck on drawer close.
        /// </summary>
        private void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            Console.WriteLine("Task Start notifiction received in Kinetics Plot Fragment");
            mStartFlag = true;
        }


        /// <summary>
        /// The layout is inflated with attachToRoot false because the fragment manager adds the
        /// returned view to the container itself. The menu buttons go into buttonLayout2.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            /*inflater the outlook */
            View view = inflater.Inflate(Resource.Layout.FragmentTrignoPlot2, container, false);

            mPlotViewWrapperContainerLayout = view.FindViewById<RelativeLayout>(Resource.Id.RelativeLayoutContainer);

            RelativeLayout buttonLayout = view.FindViewById<RelativeLayout>(Resource.Id.buttonLayout2);
            CreateMenuButton(mActivity, buttonLayout);
            return view;
        }

        /// <summary>
        /// When mAvailableFlag is false, the press only shows the sensor-detail message and neither
        /// starts nor stops. Otherwise mStartFlag picks StopPlot while running and StartPlot when
        /// idle.
        /// </summary>
        private void MStartButton_Click(object sender, EventArgs e)
        {
            if (mAvailableFlag == false)
            {
                Toast.MakeText(Application.Context, GetString(Resource.String.stringSensorDetail), ToastLength.Long).Show();
                return;
            }
            if (mStartFlag)
            {
                StopPlot();
            }
            else
            {
                StartPlot();
            }
        }

        /// <summary>
        /// On becoming visible, listeners are notified first, then SelfCheck and UpdateUI refresh
        /// state. On hiding, only the hide event is raised.
        /// </summary>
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
                SelfCheck();
                UpdateUI();
            }
        }

        /// <summary>
        /// Copies the axis bounds, range and current position from the GlobalPlotDataBase
        /// singleton, so this fragment's axis follows the shared timeline values.
        /// </summary>
        public void ResetPlotXaxis()
        {
            X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }

        /// <summary>
        /// Rebuilds every view from mPlotModelDictionary, so it must run after GeneratePlotModel.
        /// It also replaces _KineticsViewDict, which InvalidateFragment redraws.
        /// </summary>
        protected override void AddPlotViewWrapper()
        {
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            KineticsViewContainerLayout = new LinearLayout(mActivity);
            KineticsViewContainerLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            KineticsViewContainerLayout.Orientation = Orientation.Vertical;
            KineticsViewContainerLayout.WeightSum = PlotViewWrapperContainerConstraints.Vertical_WeightSum;


            _KineticsViewDict = new Dictionary<Guid, IKineticsView>();
            // Up to two models stack in a single column. With two, num is 2 and each view gets
            // half of Vertical_WeightSum. num is also capped at MAX_PlotView_Num.
            if (mPlotModelDictionary.Count <= 2)
            {
                Int32 num = mPlotModelDictionary.Count > PlotViewWrapperContainerConstraints.MAX_PlotView_Num ? PlotViewWrapperContainerConstraints.MAX_PlotView_Num : mPlotModelDictionary.Count;
                float wgt = (float)(PlotViewWrapperContainerConstraints.Vertical_WeightSum / num);
                foreach (var x in mPlotModelDictionary)
                {
                    KineticsPieView tempPlotView = new KineticsPieView(mActivity, x.Value, X_Min, X_Max);
                    // A height of 0 with a weight lets the parent split its height among the views
                    // in proportion to wgt.
                    tempPlotView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, wgt);
                    KineticsViewContainerLayout.AddView(tempPlotView);
                    _KineticsViewDict.Add(x.Key, tempPlotView);
                }
            }
            else
            {
                /*total row number*/
                int num = (mPlotModelDictionary.Count + 1) / 2;

                // Rows share the height equally. For example, 5 models give (5 + 1) / 2 = 3 rows,
                // each weighted Vertical_WeightSum / 3.
                float wgt = (float)(PlotViewWrapperContainerConstraints.Vertical_WeightSum / num);

                int plotindex = 0;
                LinearLayout rowMinorLayout = null;
                foreach (var x in mPlotModelDictionary)
                {
                    // Even indexes 0, 2 and 4 start a new row. Each row has WeightSum 2, so two
                    // views of weight 1 split its width evenly.
                    if (plotindex % 2 == 0)
                    {
                        /*create one new row layout*/
                        rowMinorLayout = new LinearLayout(mActivity);
                        rowMinorLayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, wgt);
                        rowMinorLayout.Orientation = Orientation.Horizontal;
                        rowMinorLayout.WeightSum = 2;
                    }
                    KineticsPieView tempPlotView = new KineticsPieView(mActivity, x.Value, X_Min, X_Max);
                    tempPlotView.LayoutParameters = new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 1.0f);
                    rowMinorLayout.AddView(tempPlotView);
                    _KineticsViewDict.Add(x.Key, tempPlotView);
                    // An odd index fills the row's second slot, so the completed pair is attached
                    // to the column here.
                    if (plotindex % 2 == 1)
                    {
                        KineticsViewContainerLayout.AddView(rowMinorLayout);
                    }
                    plotindex++;
                }
                // With an odd model count, the last row holds one view and was not attached in the
                // loop. Because that row's WeightSum stays 2, the lone view takes half its width.
                // For 5 models, plotindex ends at 5 and the third row is added here.
                if (plotindex % 2 == 1)
                {
                    KineticsViewContainerLayout.AddView(rowMinorLayout);
                }
            }
            mPlotViewWrapperContainerLayout.AddView(KineticsViewContainerLayout);
        }



        protected override DelsysAPI.Configurations.DataSource.BTDsConfig LockSensor()
        {
            Console.WriteLine("Lock Sensor");
            // The config is registered in PortableIoc under the same key each time. Any earlier
            // registration is removed first, so resolving the key yields this instance.
            DelsysAPI.Utils.TrignoBt.TrignoBTConfig tbc = new DelsysAPI.Utils.TrignoBt.TrignoBTConfig()
            {
                EOS = DelsysAPI.Utils.TrignoBt.EmgOrSimulate.Emg
            };

            if (DelsysAPI.Utils.PortableIoc.Instance.CanResolve<DelsysAPI.Utils.TrignoBt.TrignoBTConfig>(String.Empty))
            {
                DelsysAPI.Utils.PortableIoc.Instance.Unregister<DelsysAPI.Utils.TrignoBt.TrignoBTConfig>(string.Empty);
            }
            DelsysAPI.Utils.PortableIoc.Instance.Register<DelsysAPI.Utils.TrignoBt.TrignoBTConfig>((ioc) => { return tbc; }, String.Empty);


            var mConfig = new DelsysAPI.Configurations.DataSource.BTDsConfig();
            // NumberOfSensors counts every component the manager holds, selected or not, while the
            // loop below configures only the selected ones. PipelineIds[0] assumes at least one
            // pipeline exists.
            mConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;

            bool accAndGyroFound = false;
            foreach (var somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected))
            {
                // The app's SensorItem with the matching ID supplies the sample mode and GPIO
                // setting applied to the component, so the sensor list needs an entry for every
                // selected component.
                SensorItem tempsensoritem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));

                somecomp.Configuration.SelectSampleMode(tempsensoritem.SensorMode);
                somecomp.Configuration.SetGPIO(tempsensoritem.SensorGPIO);


                if (somecomp.Configuration == null)
                {
                    return null;
                }
                // Every selected sensor is configured, and the config is returned if at least one
                // has both accelerometer and gyroscope enabled. A sensor lacking either one is
                // skipped, and null comes back only when no sensor qualifies.
                if (somecomp.Configuration.IsAccEnabled & somecomp.Configuration.IsGyroEnabled)
                {
                    accAndGyroFound = true;
                }
            }
            return accAndGyroFound ? mConfig : null;
        }

        /// <summary>
        /// Sensors are configured before they are armed. GeneratePlotModel must fill
        /// mPlotModelDictionary before AddPlotViewWrapper builds views from it, and StartTask comes
        /// last so incoming data finds the series, queues and views in place. A null config stops
        /// here with the ACC-and-GYRO message, and nothing is armed.
        /// </summary>
        protected override void StartPlot()
        {
            DelsysAPI.Configurations.DataSource.BTDsConfig mConfig = LockSensor();
            if (mConfig == null)
            {
                Toast.MakeText(Application.Context, Resources.GetString(Resource.String.error_AccAndGyro_needed), ToastLength.Long).Show();
                return;
            }

            ArmSensor(mConfig);
            GeneratePlotModel();
            ResetPlotModel();
            AddPlotViewWrapper();
            mActivity.StartTask();
        }

        /// <summary>
        /// Rebuilds the model, series and queue dictionaries from scratch, so each start discards
        /// the previous plot state. Output channels are grouped by parent sensor and then by
        /// channel type, and only ACC and GYRO groups become plot models.
        /// </summary>
        protected override void GeneratePlotModel()
        {
            ChartType charttype = ChartType.Kinetics;

            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();

            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();
            _DataQueueDictionary = new Dictionary<Guid, ConcurrentQueue<double>>();

            // Counts series across all sensors so each one takes the next colour. Once the count
            // passes the palette length, the colours repeat from the start.
            int count = 0;
            // With no selected component, a toast is shown and the freshly created dictionaries
            // stay empty.
            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count == 0)
            {
                Toast.MakeText(mActivity, GetString(Resource.String.stringNoSensor), ToastLength.Long).Show();
                return;
            }

            foreach (var sensor in mActivity.mOuputChannelDict.Values.GroupBy(x => x.ParentGuid).ToDictionary(t => t.Key, t => t.ToList()).Values)
            {
                // First throws InvalidOperationException when the sensor list has no entry for
                // this parent GUID.
                SensorItem sensoritem = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(sensor[0].ParentGuid));

                foreach (var channelgroup in sensor.GroupBy(r => r.Type).ToDictionary(t => t.Key, t => t.ToList()))
                {
                    if (channelgroup.Key == TrignoChannelTypes.ACC || channelgroup.Key == TrignoChannelTypes.GYRO)
                    {
                        List<TrignoChannel> channellist = channelgroup.Value;

                        DataFormat dataformat = DataFormat.NoneAvailable;
                        float gainfactor = 1;
                        Single mMinvalue = 0;
                        Single mMaxvalue = 0;
                        string titlestring = string.Empty;


                        switch (channelgroup.Key)
                        {
                            case TrignoChannelTypes.EMG:
                                if (Math.Abs(channellist[0].MaxValue - 5.5 / 1000) < 0.0001)
                                {
                                    dataformat = DataFormat.EMG_5p5mv;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 12.0 / 1000) < 0.0001)
                                {
                                    dataformat = DataFormat.EMG_12mv;
                                }
                                gainfactor = 1000;
                                titlestring = "EMG";
                                break;

                            case TrignoChannelTypes.RMS:
                                if (Math.Abs(channellist[0].MaxValue - 5.5 / 1000) < 0.0001)
                                {
                                    dataformat = DataFormat.RMS_5p5mv;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 12.0 / 1000) < 0.0001)
                                {
                                    dataformat = DataFormat.RMS_12mv;
                                }
                                gainfactor = 1000;
                                titlestring = "RMS";
                                break;

                            case TrignoChannelTypes.ACC:
                                // The range follows the channel's MaxValue, compared within
                                // 0.0001. For example, a MaxValue of 4 yields Acc_4g with a 0 to 4
                                // range. A value matching none of 2, 4, 8 or 16 leaves
                                // NoneAvailable and a 0 to 0 range.
                                if (Math.Abs(channellist[0].MaxValue - 2) < 0.0001)
                                {
                                    dataformat = DataFormat.Acc_2g;
                                    mMinvalue = 0;
                                    mMaxvalue = 2;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 4) < 0.0001)
                                {
                                    dataformat = DataFormat.Acc_4g;
                                    mMinvalue = 0;
                                    mMaxvalue = 4;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 8) < 0.0001)
                                {
                                    dataformat = DataFormat.Acc_8g;
                                    mMinvalue = 0;
                                    mMaxvalue = 8;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 16) < 0.0001)
                                {
                                    dataformat = DataFormat.Acc_16g;
                                    mMinvalue = 0;
                                    mMaxvalue = 16;
                                }
                                gainfactor = 1.0f;
                                titlestring = "ACC";
                                break;
                            case TrignoChannelTypes.GYRO:
                                // Gyro ranges work the same way against 250, 500, 1000 and 2000.
                                // For example, a MaxValue of 500 selects Gyro_500dps with a 0 to
                                // 500 range.
                                if (Math.Abs(channellist[0].MaxValue - 250) < 0.0001)
                                {
                                    dataformat = DataFormat.Gyro_250dps;
                                    mMinvalue = 0;
                                    mMaxvalue = 250;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 500) < 0.0001)
                                {
                                    dataformat = DataFormat.Gyro_500dps;
                                    mMinvalue = 0;
                                    mMaxvalue = 500;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 1000) < 0.0001)
                                {
                                    dataformat = DataFormat.Gyro_1000dps;
                                    mMinvalue = 0;
                                    mMaxvalue = 1000;
                                }
                                else if (Math.Abs(channellist[0].MaxValue - 2000) < 0.0001)
                                {
                                    dataformat = DataFormat.Gyro_2000dps;
                                    mMinvalue = 0;
                                    mMaxvalue = 2000;
                                }
                                gainfactor = 1.0f;
                                titlestring = "GYRO";
                                break;
                            case TrignoChannelTypes.MAG:
                                dataformat = DataFormat.Mag;
                                gainfactor = 1.0f;
                                titlestring = "MAG";
                                break;
                            case TrignoChannelTypes.ORIENTATION:
                                dataformat = DataFormat.Quaternion;
                                gainfactor = 1.0f;
                                titlestring = "Quaternion";
                                break;
                            case TrignoChannelTypes.PitchRollYaw:
                                dataformat = DataFormat.PitchRollYaw;
                                gainfactor = 1.0f;
                                titlestring = "PitchRollYaw";
                                break;
                            case TrignoChannelTypes.ACCURACY:
                                dataformat = DataFormat.Accuracy;
                                gainfactor = 1.0f;
                                titlestring = "Accuracy";
                                break;
                            default:
                                throw new Exception("Not supported format");
                        }

                        // Each model gets a new GUID per build, so the _KineticsViewDict keys
                        // change on every start. The title joins the sensor's name with the
                        // channel type.
                        PlotModel p1 = new PlotModel(Guid.NewGuid(), sensoritem.SensorID,
                            dataformat, channellist[0].ParentName + " " + titlestring, mMinvalue, mMaxvalue, charttype, false);

                        foreach (var channel in channellist)
                        {
                            // Each series carries the channel frequency, which InvalidateFragment
                            // divides sample indexes by to get time. It also carries the sensor's
                            // target and MVC settings, and the gain factor that scales every
                            // incoming value.
                            IPlotDataSeries p2 = new DelsysPlot.AndroidPlot.Model.LineSeries(channel.ChannelGuid, p1.SensorID,
                                channel.ChannelName, channel.ParentName, (float)channel.Frequency, sensoritem.IsTarget,
                                (float)sensoritem.TargetMVC1, sensoritem.MVCRatio, gainfactor);
                            p2.SeriesPaint.Color = PlotColors.PlotColorsList[count % PlotColors.PlotColorsList.Count];
                            mDataLineDictionary.Add(channel.ChannelGuid, p2);
                            p1.AddSeries(channel.ChannelGuid, p2);
                            // The queue uses the channel GUID as its key, matching the series
                            // entry added just above.
                            _DataQueueDictionary.Add(channel.ChannelGuid, new ConcurrentQueue<double>());
                            count++;
                        }
                        mPlotModelDictionary.Add(p1.ID, p1);
                    }
                }
            }
        }

        /// <summary>
        /// Each TransformData whose Id names a known channel is turned into points, pushed into its
        /// series and queue, and its estimate is refreshed. Data for unknown GUIDs is skipped.
        /// After all entries, every view is redrawn once up to mDataIndex.
        /// </summary>
        public override void InvalidateFragment(DelsysAPI.Transforms.TransformData[] someData)
        {
            for (int i = 0; i < someData.Length; i++)
            {
                List<Double> temp = someData[i].Data;
                Guid guid = someData[i].Id;
                DataPoint[] tempdata = new DataPoint[temp.Count];

                /*check guid */
                if (mDataLineDictionary.ContainsKey(guid))
                {
                    for (int j = 0; j < temp.Count; j++)
                    {
                        // X is the sample's time in seconds: the index divided by the frequency in
                        // float arithmetic, so at 100 Hz index 250 gives 2.5. Y is the value times
                        // the series gain factor, which is 1 for ACC and GYRO.
                        tempdata[j] = new DataPoint((float)mDataLineDictionary[guid].Index / mDataLineDictionary[guid].SeriesFrequency, (float)temp[j] * mDataLineDictionary[guid].GainFactor);
                        mDataLineDictionary[guid].Index += 1;
                        // This is overwritten for every sample, so after the loops mDataIndex
                        // holds the time of the last sample of the last known channel in this
                        // batch.
                        mDataIndex = tempdata[j].X;//time variable as a coordinate 

                        _DataQueueDictionary[guid].Enqueue(tempdata[j].Y);
                    }
                    mDataLineDictionary[guid].ReadData(tempdata);

                    // Once a queue holds at least 100 values, the estimate is recomputed and the 5
                    // oldest are dropped, or more until fewer than 100 remain. The window therefore
                    // slides at least 5 samples at a time and
                    // settles between 95 and about 100 values, plus however many one packet adds.
                    if (_DataQueueDictionary[guid].Count >= 100)
                    {
                        // The estimate is computed over a snapshot array of the whole queue and
                        // stored on the series.
                        double mRMS = RMSGenerator.Calculate_MVC(_DataQueueDictionary[guid].ToArray());
                        Console.WriteLine("MVC:{0}", mRMS);
                        mDataLineDictionary[guid].RMS = mRMS;
                        // The loop continues while fewer than 5 values have been removed or 100 or
                        // more remain. For example, 103 queued values drop 5 to reach 98, and 120
                        // values drop 21 to reach 99.
                        for (int k = 0; k < 5 || _DataQueueDictionary[guid].Count >= 100; k++)
                        {
                            Double temp_d;
                            _DataQueueDictionary[guid].TryDequeue(out temp_d);
                        }
                    }
                }
            }
            /*update  mplot view*/
            foreach (var x in _KineticsViewDict.Values)
            {
                // This needs _KineticsViewDict, which AddPlotViewWrapper builds, so StartPlot must
                // have laid out the views before data arrives.
                x.InvalidateDataOnly(mDataIndex);
            }
        }

        /// <summary>
        /// While a task runs, the press only shows a stop-first toast. When idle, it does nothing
        /// beyond logging.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e)
        {
            Console.WriteLine("home Button in BarPlotFragment clicked");
            if (mStartFlag)
            {
                Toast.MakeText(Application.Context, "Please stop task first", ToastLength.Long).Show();
            }
        }
    }
}
