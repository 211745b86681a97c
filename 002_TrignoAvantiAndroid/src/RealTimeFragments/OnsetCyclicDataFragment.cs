/*
 * Shows live cyclic sensor data. Each trigger in the global summary template becomes a
 * CycleViewModel, which pairs a source channel with a reference (trigger) channel. Every model
 * gets its own real-time line chart. A spinner picks one model, whose average chart and bar chart
 * are also shown. LockSensor derives each sensor's sample mode from the channel types that the
 * triggers need. InvalidateFragment turns each incoming TransformData batch into timed points,
 * feeds them to every model, and rebuilds the real-time charts once time passes the axis maximum.
 * Marker events from the models draw start lines and refresh the average chart. GeneratePlotModel
 * must fill the model list before AddPlotViewWrapper builds the charts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Content;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysAPI.Transforms;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoSensor;
using Path = System.IO.Path;
using DelsysAPI.Pipelines;
using Android.Graphics;
using Android.Widget;
using TrignoAvantiAndroid.TrignoGlobal;
using Android.Provider;
using System.Xml.Serialization;
using DelsysAPI.Configurations;
using DelsysAPI.Configurations.DataSource;
using Com.Syncfusion.Charts;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoEvent;
using VelleRel.TrignoSummary;
using VelleRel.TrignoTrigger;
using VelleRel.TrignoSummaryEvent;
using VelleRel.TrignoAttribute;
using DelsysAPI.Utils.TrignoBt;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Utils;

namespace TrignoAvantiAndroid.RealTimeFragments
{
    public class OnsetCyclicDataFragment : BaseRealTimeDataFragment
    {
        /// <summary>
        /// Static, so every instance of this fragment shares it; OnAttach sets it from the host
        /// activity's package name.
        /// </summary>
        private static string PACKAGE_NAME;
        private readonly Object DataTransmitLock = new Object();
        private LinearLayout mPlotViewWrapperContainerLayout;
        private Spinner _ModeSpinner;
        private LinearLayout _AverageLayout;
        private LinearLayout _BarLayout;
        private RelativeLayout _RootLayout;
        /// <summary>
        /// One model per trigger entry, or a single placeholder when no sensor is selected; the
        /// list order sets the spinner order and each model's palette colour. GeneratePlotModel
        /// rebuilds it, and it stays null until then.
        /// </summary>
        private List<CycleViewModel> mRepeatViewModelList;
        private int totalWidth = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;

        /// <summary>
        /// Each real-time chart is created with a zero size plus this weight, so the charts divide
        /// the container's space in proportion to their weights, equally here.
        /// </summary>
        private float weight = 1;

        /// <summary>
        /// Keyed by model ID; Rvm_DataMarkerStart looks charts up here, so it must hold an entry
        /// for every model. CreateRealTimeCharts replaces it on each rebuild.
        /// </summary>
        private Dictionary<Guid, SfChart> _RealtimeChartDict;
        /// <summary>
        /// The model shown in the average and bar charts; GeneratePlotModel sets it to the first
        /// model and the spinner changes it.
        /// </summary>
        private CycleViewModel _SelectedRVM;
        private SfChart _RepeatLineChart;
        private SfChart _RepeatBarChart;
        /// <summary>
        /// The average line currently on _RepeatLineChart; CreateAllChart sets it to null so that
        /// the next UpdateRepeatChart adds a fresh line to the new chart.
        /// </summary>
        private FastLineSeries _AverageSeries;
        /// <summary>
        /// Palette colours; callers index it modulo its count, so with N colours the model at
        /// position N reuses the first colour.
        /// </summary>
        private List<Color> _ColorSet = new ChartColorModel(ChartColorPalette.Default).GetColors(ChartColorPalette.Default);

        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public override bool mAvailableFlag
        {
            get;
            set;
        }

        protected override TrignoAvantiAndroid.TrignoActivity.TopActivity mActivity
        {
            get;
            set;
        }

        public override string MajorFragmentTag
        {
            get
            {
                return FragmentTag.PlotTag.CyclicRealTimeTag;
            }
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            // Create your fragment here
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // The cast throws InvalidCastException if the host activity is not a TopActivity.
            mActivity = (TrignoAvantiAndroid.TrignoActivity.TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.OnsetCyclicDataFragment, container, false);
            mPlotViewWrapperContainerLayout = view.FindViewById<LinearLayout>(Resource.Id.plot_view_wrapper_container_layout);
            _ModeSpinner = view.FindViewById<Spinner>(Resource.Id.ModeSelectionSpinner);
            _AverageLayout = view.FindViewById<LinearLayout>(Resource.Id.averageLayout);
            _BarLayout = view.FindViewById<LinearLayout>(Resource.Id.barLayout);
            _RootLayout = view.FindViewById<RelativeLayout>(Resource.Id.onsetrootlayout);
            CreateMenuButton(mActivity, _RootLayout);
            // Xlabel reset
            X_Min = 0f;
            X_Range = 10f;
            X_Max = 10f;

            // OnHiddenChanged repeats this same check-then-update order when the fragment is shown
            // again.
            SelfCheck();
            UpdateUI();

            view.SetOnTouchListener(this);
            return view;
        }

        /// <summary>
        /// The adapter lists the models, with display text from their ToString, and the selection
        /// is restored to _SelectedRVM's position. The handler is detached before being attached,
        /// so repeated calls leave exactly one subscription.
        /// </summary>
        private void CreateModeSelectionSpinner(Context context)
        {
            var adapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, mRepeatViewModelList.ToArray());
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _ModeSpinner.Adapter = adapter;
            int pos = mRepeatViewModelList.IndexOf(_SelectedRVM);
            _ModeSpinner.SetSelection(pos);
            _ModeSpinner.ItemSelected -= _ModeSpinner_ItemSelected;
            _ModeSpinner.ItemSelected += _ModeSpinner_ItemSelected;
        }

        private void _ModeSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Console.WriteLine("selecte position :{0}", e.Position);
            Spinner spinner = (Spinner)sender;
            // The spinner hands back a Java object, so the helper casts it to the managed model.
            CycleViewModel rvm = TrignoAvantiAndroid.Util.ObjectTypeHelper.Cast<CycleViewModel>(spinner.GetItemAtPosition(e.Position));
            // Reference comparison skips a full chart rebuild when the current model is selected
            // again, as happens when the spinner reports its initial selection.
            if (!ReferenceEquals(rvm, _SelectedRVM))
            {
                _SelectedRVM = rvm;
                // This rebuilds the real-time charts too, so start-line annotations already drawn
                // on them are not carried over.
                CreateAllChart(mActivity, _SelectedRVM, X_Min, X_Max);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
        }
        /// <summary>
        /// Restores the same 0 to 10 window that OnCreateView sets, and also resets the current
        /// position.
        /// </summary>
        protected override void ResetPlotXaxis()
        {
            X_Min = 0f;
            X_Max = 10f;
            X_Range = 10f;
            X_Current = 0;
        }

        private void MStartButton_Click(object sender, EventArgs e)
        {

            // Starting or stopping is only possible once mAvailableFlag is set; otherwise a toast
            // asks for sensors.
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
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.PressSensors), ToastLength.Long).Show();
            }

        }

        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            // Hiding only raises HideFragment. Showing raises ShowFragment and re-runs the same
            // check and UI update as OnCreateView.
            if (hidden)
            {
                HideFragment?.Invoke(this, new OnHideFragmentEventArgs(this));
            }
            else
            {
                ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
                SelfCheck();
                UpdateUI();
            }
        }

        /// <summary>
        /// Needs mRepeatViewModelList and _SelectedRVM from GeneratePlotModel; the spinner is built
        /// before the charts.
        /// </summary>
        protected override void AddPlotViewWrapper()
        {
            CreateModeSelectionSpinner(mActivity);
            CreateAllChart(mActivity, _SelectedRVM, X_Min, X_Max);
        }
        /// <summary>
        /// Rebuilds the real-time charts for every model, then replaces the average chart and the
        /// bar chart with new ones for rvm. The bar chart's axis values are read from the X_Min and
        /// X_Max fields.
        /// </summary>
        private void CreateAllChart(Context context, CycleViewModel rvm, float min, float max)
        {
            // Realtime charts will be added directly
            CreateRealTimeCharts();

            _AverageLayout.RemoveAllViews();
            var avglayout = _AverageLayout;
            SfChart  averageLineChart = CreateRepeatChart(context,rvm);
            _RepeatLineChart = averageLineChart;
            avglayout.AddView(averageLineChart);

            _BarLayout.RemoveAllViews();
            var peaklayout = _BarLayout;
            SfChart barChart = CreatBarChart(context, rvm, X_Min,X_Max);
            _RepeatBarChart = barChart;
            peaklayout.AddView(barChart);

            // The previous average line belonged to the discarded chart, so clearing it makes
            // UpdateRepeatChart add a new one rather than remove it from _RepeatLineChart.
            _AverageSeries = null;
        }
        /// <summary>
        /// Creates a new dictionary and clears the container on every call. Colours use the same
        /// index-modulo rule as GeneratePlotModel, so each real-time line matches the model's
        /// ModelColor except for the placeholder model.
        /// </summary>
        private void CreateRealTimeCharts()
        {
            _RealtimeChartDict = new Dictionary<Guid, SfChart>();
            _RealtimeChartDict.Clear();
            int index = 0;
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            foreach (CycleViewModel rvm in mRepeatViewModelList)
            {
                // Charts are added in list order, so the container order matches the spinner
                // order.
                SfChart chart = CreateRealTimeChart(mActivity, rvm, X_Min, X_Max, _ColorSet[index % _ColorSet.Count]);

                _RealtimeChartDict.Add(rvm.ID, chart);
                mPlotViewWrapperContainerLayout.AddView(chart);
                index++;
            }
        }

        /// <summary>
        /// The line series binds to the model's ObservableDataSeries object as it is at creation
        /// time. InvalidateFragment replaces that object and then calls CreateRealTimeCharts, so
        /// the binding follows the new series. The x axis is fixed to min..max, while the y axis
        /// sets its own range.
        /// </summary>
        public SfChart CreateRealTimeChart(Context context, CycleViewModel rvm, float min, float max, Color color)
        {
            SfChart chart = new SfChart(context);

            chart.SetBackgroundColor(Android.Graphics.Color.White);
            chart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, weight);

            // Initialize Title
            chart.Title.Text = rvm.ModelName;
            chart.Title.TextSize = 20f;
            chart.Title.SetTextColor(Android.Graphics.Color.Black);
            // Initialize the Primary and Secondary axis.
            chart.PrimaryAxis = new NumericalAxis { Minimum = min, Maximum = max };
            var SecondaryAxis = new NumericalAxis();
            chart.SecondaryAxis = SecondaryAxis;
            SecondaryAxis.Title.Text = rvm.SecondAxisName;
            SecondaryAxis.Title.TextColor = Android.Graphics.Color.Black;

            // Only target models show y labels as percentages; the handler is detached first so it
            // is attached once per axis.
            if(rvm.IsTarget == true)
            {
                // modify labels
                chart.SecondaryAxis.LabelCreated -= SecondaryAxis_LabelCreated;
                chart.SecondaryAxis.LabelCreated += SecondaryAxis_LabelCreated;
            }
           

            // Initialize the New series
            FastLineSeries series = new FastLineSeries();
            
            series.ItemsSource = rvm.ObservableDataSeries;
            series.XBindingPath = "XValue";
            series.YBindingPath = "YValue";
            series.EnableAnimation = true;
            series.Color = color;
            chart.Series.Add(series);
            chart.Behaviors.Clear();
            chart.Behaviors.Add(new ChartZoomPanBehavior());
            return chart;
        }

        /// <summary>
        /// Turns a ratio label into a percentage: label "0.5" becomes "50%". If the label text does
        /// not parse, f stays 0 and the label reads "0%".
        /// </summary>
        private void SecondaryAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            string s = e.AxisLabel.LabelContent.ToString();
            float f;
            float.TryParse(s, out f);
            e.AxisLabel.LabelContent = (f * 100) + "%"; ;
        }


        /// <summary>
        /// Creates an empty chart whose x axis spans the model's NormalMin..NormalMax;
        /// UpdateRepeatChart adds the cycle lines and the average line when the selected model
        /// raises DataMarkerStop.
        /// </summary>
        private SfChart CreateRepeatChart(Context context, CycleViewModel rmv)
        {
	    SfChart chart = new SfChart(context);

            chart.SetBackgroundColor(Android.Graphics.Color.White);
            chart.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            // Initialize Title
            chart.Title.Text = rmv.ModelName + Resources.GetString(Resource.String.RepeatAverage);
            chart.Title.TextSize = 20f;
            chart.Title.SetTextColor(Android.Graphics.Color.Black);
            // Initialize the Primary and Secondary axis.
            chart.PrimaryAxis = new NumericalAxis { Minimum = rmv.NormalMin, Maximum = rmv.NormalMax };
            var SecondaryAxis = new NumericalAxis();
            SecondaryAxis.Title.Text = "mV";
            SecondaryAxis.Title.TextColor = Android.Graphics.Color.Black;
            chart.SecondaryAxis = SecondaryAxis;
            return chart;

        }
        /// <summary>
        /// Creates a column chart bound to the model's _PeakData, with labels shown on the data
        /// markers; the x axis sets its own range.
        /// </summary>
        private SfChart CreatBarChart(Context context, CycleViewModel rmv, float min,float max )
        {
            SfChart chart = new SfChart(context);
            chart.SetBackgroundColor(Android.Graphics.Color.White);
            chart.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            // Initialize Title
            chart.Title.Text = rmv.ModelName + " " + Resources.GetString(Resource.String.BarChart);
            chart.Title.TextSize = 20f;
            chart.Title.SetTextColor(Android.Graphics.Color.Black);
         
            chart.PrimaryAxis = new NumericalAxis();
            var SecondaryAxis = new NumericalAxis();
            SecondaryAxis.Title.Text = "mV";
            SecondaryAxis.Title.TextColor = Android.Graphics.Color.Black;
            chart.SecondaryAxis = SecondaryAxis;

            ColumnSeries series = new ColumnSeries();
            series.ColorModel.ColorPalette = ChartColorPalette.Default;
            series.ItemsSource = rmv._PeakData;
            series.XBindingPath = "XValue";
            series.YBindingPath = "YValue";
            series.TooltipEnabled = true;
            series.EnableAnimation = true;
            // ModelColor comes from "#{0:X}" of an ARGB value, so an opaque colour with ARGB
            // FF112233 arrives as "#FF112233", which ParseColor reads as alpha, red, green and
            // blue.
            series.Color = Color.ParseColor(rmv.ModelColor);
            series.DataMarker.ShowLabel = true;
            // Adding series to the chart.
            chart.Series.Add(series);
            return chart;
        }

        /// <summary>
        /// Sets the first pipeline's Trigno BT manager to EMG. It then works out, for each sensor
        /// that a trigger uses, which channel types it must deliver, maps that set to a sample-mode
        /// string, and applies the mode and GPIO. A second pass applies the stored modes to every
        /// selected component. Throws when there are no triggers, when a channel-type set has no
        /// mode, or when a component has no configuration.
        /// </summary>
        protected override BTDsConfig LockSensor()
        {
            Console.WriteLine("Lock Sensor");
            var TrignoBTConfig = new TrignoBTConfig();
            TrignoBTConfig.EOS = EmgOrSimulate.Emg;

            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig()
            {
                EOS = EmgOrSimulate.Emg,
            };


            var config = new BTDsConfig();
            // Counts all of the manager's components, selected or not; in the code here, this
            // count is the only value the returned config carries.
            config.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;


            #region OutputSetting
            if (TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList == null || TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList.Count ==0)
            {
                throw new Exception("No Trigger is selected");
            }
            List<TriggerListItem> totaltigger = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList;

            // Groups the input channel types by input sensor; duplicates are allowed here and
            // removed after the merge.
            var sensorOutput = totaltigger.GroupBy(t => t.InputSensorID)
                             .Select(z => new { key = z.Key, typelist = z.Select(k => k.InputChannelType).ToList() });

            // Distinct trigger infos, grouped by trigger sensor, give the channel types that each
            // trigger sensor must deliver.
            var triggerOutput = totaltigger.Select(t => t.TrignoTriggerInfo)
                                .Distinct().GroupBy(m => m.TriggerSensorID).Select(k => new { key = k.Key, typelist = k.Select(z => z.TriggerChannelType).Distinct().ToList() }).ToList();


            // A sensor that is both an input and a trigger gets the union of both lists. For
            // example, input Emg on sensor A plus a trigger on A's XLinearAccel gives {Emg,
            // XLinearAccel}, which maps to the EMG+IMU mode.
            var Output = sensorOutput.Concat(triggerOutput).GroupBy(t => t.key).Select(z => new { key = z.Key, typelist = z.SelectMany(t => t.typelist).Distinct() });

            foreach (var item in Output)
            {
                // No mode string below covers raw EMG and RMS together, so that combination is
                // rejected.
                if (item.typelist.Contains(TransformChannelTypes.Emg) && item.typelist.Contains(TransformChannelTypes.Rms))
                {
                    throw new Exception("Not supported");
                }
                var somecomp = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.Id == item.key).FirstOrDefault();
                if (somecomp.SensorConfiguration == null)
                {
                    throw new Exception("No available configuraion");
                }

                string modestring = null;
                // Checks run in order: EMG alone, RMS alone, EMG plus IMU, RMS plus IMU, then IMU
                // only. The IMU tests look at the three linear accelerations and, among angular
                // velocities, only XAngularVelocity. Any other set throws.
                if (item.typelist.Contains(TransformChannelTypes.Emg) && item.typelist.ToList().Count == 1)
                {
                    modestring = "EMG, 1KHz";
                }
                else if (item.typelist.Contains(TransformChannelTypes.Rms) && item.typelist.ToList().Count == 1)
                {
                    modestring = "EMG RMS";
                }
                else if (item.typelist.Contains(TransformChannelTypes.Emg)
                    && (item.typelist.Contains(TransformChannelTypes.XLinearAccel)
                        || item.typelist.Contains(TransformChannelTypes.YLinearAccel)
                        || item.typelist.Contains(TransformChannelTypes.ZLinearAccel)
                        || item.typelist.Contains(TransformChannelTypes.XAngularVelocity)
                        ))
                {
                    modestring = "EMG+IMU,ACC:+/-16g,GYRO:+/-2000dps";
                }
                else if (item.typelist.Contains(TransformChannelTypes.Rms)
                    && (item.typelist.Contains(TransformChannelTypes.XLinearAccel)
                       || item.typelist.Contains(TransformChannelTypes.YLinearAccel)
                       || item.typelist.Contains(TransformChannelTypes.ZLinearAccel)
                       || item.typelist.Contains(TransformChannelTypes.XAngularVelocity)
                       ))
                {
                    modestring = "EMG RMS+IMU,ACC:+/-16g,GYRO:+/-2000dps";
                }
                else if (item.typelist.Contains(TransformChannelTypes.XLinearAccel)
                   || item.typelist.Contains(TransformChannelTypes.YLinearAccel)
                   || item.typelist.Contains(TransformChannelTypes.ZLinearAccel)
                   || item.typelist.Contains(TransformChannelTypes.XAngularVelocity)
                   )
                {
                    modestring = "IMU,ACC:+/-16g,GYRO:+/-2000dps";
                }

                else
                {
                    throw new Exception("Not supported");
                }

                // The chosen mode is stored on the global sensor item, where the second pass below
                // reads it back.
                var  SensorItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                SensorItem.SensorMode = modestring;



                somecomp.SensorConfiguration.SelectSampleMode(SensorItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(SensorItem.SensorGPIO);
      
            }



            // Every selected component, including those that no trigger uses, gets its stored
            // SensorMode and GPIO; sensors handled above receive the same mode again.
            List<DelsysAPI.Components.TrignoBT.SensorTrignoBt> sensorList = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList();

            foreach (var somecomp in sensorList)
            {
                if (somecomp.SensorConfiguration == null)
                {
                    throw new Exception("No available configuraion");
                }
                var SensorItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                somecomp.SensorConfiguration.SelectSampleMode(SensorItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(SensorItem.SensorGPIO);
            }
            #endregion

            return config;
        }

        /// <summary>
        /// Rebuilds the plot dictionaries and the model list from the selected sensors and the
        /// trigger list, and selects the first model.
        /// </summary>
        protected override void GeneratePlotModel()
        {
            // Initialize the dictionary for sensors being plotted
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, DelsysPlot.AndroidPlot.Model.PlotModel>();

            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();
            mRepeatViewModelList = new List<CycleViewModel>();
            mRepeatViewModelList.Clear();
            var index = 0;

            int pipelineCount = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count;

            // With no selected sensor, one yellow "No Sensor" placeholder with fresh random IDs is
            // used. The method returns before any marker handlers are attached.
            if (pipelineCount == 0)
            {
                CycleViewModel rvm = new OnSetCycleViewModel(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), 1, 1, "No Sensor", 80, 0, 1, 1, 0f, 1f, 1f, String.Format("#{0:X}", Color.Yellow.ToArgb()),false,1);
                mRepeatViewModelList.Add(rvm);
                _SelectedRVM = mRepeatViewModelList[0];
                return;
            }


            #region Output Summary
            List<TriggerListItem> alltrigger = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList;
            // Each trigger entry needs exactly one Regular output channel that matches its input
            // sensor and channel type. It also needs exactly one channel that matches its trigger
            // sensor, trigger channel type and trigger type. Zero or several matches throw.
            foreach (TriggerListItem triggerItem in alltrigger)
            {
                var sourceChannels = mActivity.mOuputChannelDict.Where(t => t.Value.ParentGuid.Equals(triggerItem.InputSensorID)
                && t.Value.TransformChannelType == triggerItem.InputChannelType && t.Value.TriggerType == TrignoTriggerType.Regular);
                if (sourceChannels == null || sourceChannels.Count() != 1)
                {
                    throw new Exception("Not Supported");
                }
                var refChannels = mActivity.mOuputChannelDict.Where(t => t.Value.ParentGuid.Equals(triggerItem.TrignoTriggerInfo.TriggerSensorID)
                && t.Value.TransformChannelType == triggerItem.TrignoTriggerInfo.TriggerChannelType && t.Value.TriggerType == triggerItem.TrignoTriggerInfo.TriggerType);
                if (refChannels == null || refChannels.Count() != 1)
                {
                    throw new Exception("Not Supported");
                }
                TrignoChannel sourceChannel = sourceChannels.FirstOrDefault().Value;
                TrignoChannel refChannel = refChannels.FirstOrDefault().Value;

                // EMG and RMS sources are passed to the model with a gain factor of 1000; every
                // other channel type uses 1.
                float gain = 1;
                if (sourceChannel.Type == TrignoChannelTypes.EMG || sourceChannel.Type == TrignoChannelTypes.RMS)
                {
                    gain = 1000f;
                }



                var item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(sourceChannel.ParentGuid));
                // Only RMS sources on a sensor flagged as a target qualify, and TargetMVC1 must
                // exceed 1e-6, so a near-zero target is never used.
                bool istarget = sourceChannel.Type == TrignoChannelTypes.RMS && item.IsTarget && item.TargetMVC1 > 0.000001;
                float target = (float)item.TargetMVC1;

                // The colour index counts triggers and wraps around when there are more triggers
                // than palette colours.
                CycleViewModel rvm = new OnSetCycleViewModel(Guid.NewGuid(), sourceChannel.ChannelGuid, refChannel.ChannelGuid, sourceChannel.Frequency, refChannel.Frequency, sourceChannel.ChannelName, 80, (float)sourceChannel.MinValue, (float)sourceChannel.MaxValue, 5, 0f, 1f, gain, String.Format("#{0:X}", _ColorSet[index % _ColorSet.Count].ToArgb()),istarget, target);


                // Sets the y-axis title by channel type; any other type keeps the model's default
                // SecondAxisName.
                if (sourceChannel.TransformChannelType == TransformChannelTypes.Rms)
                {
                    rvm.SecondAxisName = "EMG RMS(mV)";
                }
                else if (StringUtils.IsEnumContainAttribute<AccAttribute>(sourceChannel.TransformChannelType))
                {
                    rvm.SecondAxisName = "ACC(G)";
                }
                else if (StringUtils.IsEnumContainAttribute<GyroAttribute>(sourceChannel.TransformChannelType))
                {
                    rvm.SecondAxisName = "Gyro(Dps)";
                }
                //DataMarker
                rvm.DataMarkerStop -= Rvm_DataMarkerStop;
                rvm.DataMarkerStop += Rvm_DataMarkerStop;
                rvm.DataMarkerStart -= Rvm_DataMarkerStart;
                rvm.DataMarkerStart += Rvm_DataMarkerStart;
                mRepeatViewModelList.Add(rvm);
                index++;
            }
            #endregion
            
            _SelectedRVM = mRepeatViewModelList[0];
        }

        /// <summary>
        /// Draws a line annotation at the cycle start on the real-time chart of the model that
        /// raised the event. The dictionary lookup throws if that model has no chart.
        /// </summary>
        private void Rvm_DataMarkerStart(object sender, DataMarkerStartEventArgs e)
        {
            SfChart chart = _RealtimeChartDict[e.ID];
            AvantiLineAnnotation start = new AvantiLineAnnotation()
            {
                X1 = e.StartPoint,
                ShowAxisLabel = false,
                StrokeWidth = 2f,
            };
            //XAxis
            chart.Annotations.Add(start);
        }

        /// <summary>
        /// Only the selected model's cycle end redraws the average chart; cycle ends from other
        /// models change nothing here.
        /// </summary>
        private void Rvm_DataMarkerStop(object sender, DataMarkerStopEventArgs e)
        {
            if (_SelectedRVM.ID.Equals(e.ID))
            {
                UpdateRepeatChart(_RepeatLineChart, _SelectedRVM);
            }
        }

        private void UpdateRealTimeChart(SfChart chart, double start, double end)
        {
            NumericalStripLine strip = new NumericalStripLine();
            strip.Start = start;
            strip.Width = end - start;
            NumericalAxis axis = chart.PrimaryAxis as NumericalAxis;
            axis.StripLines.Add(strip);
        }
        /// <summary>
        /// Adds the next queued cycle as a translucent grey line and keeps the average line last.
        /// Trace: after five calls the chart holds five grey lines plus the average, six series. On
        /// the sixth call the count exceeds 5, so index 0, the oldest grey line, is removed. A new
        /// grey line is added and the average is moved to the end, so at most five past cycles stay
        /// visible.
        /// </summary>
        private void UpdateRepeatChart(SfChart chart, CycleViewModel rvm)
        {


            if (chart.Series.Count > 5)
            {
                chart.Series.RemoveAt(0);
            }

            if (rvm._PlotQueue.Peek() != null)
            {
                var tmpSeries = new FastLineSeries();

                // Light grey at alpha 128 keeps past cycles visible but subdued behind the
                // coloured average line.
                tmpSeries.Color = new Color(220, 220, 220, 128);
                tmpSeries.ItemsSource = rvm._PlotQueue.Dequeue();
                tmpSeries.XBindingPath = "XValue";
                tmpSeries.YBindingPath = "YValue";
                tmpSeries.EnableAnimation = true;
                chart.Series.Add(tmpSeries);
            }

            if (_AverageSeries == null)
            {
                FastLineSeries series = new FastLineSeries();
                series.Color = Color.ParseColor(rvm.ModelColor);
                series.ItemsSource = rvm._AverageData;
                series.XBindingPath = "XValue";
                series.YBindingPath = "YValue";
                series.EnableAnimation = true;
                chart.Series.Add(series);
                _AverageSeries = series;
                return;
            }

            else
            {
                // Removing the average line and adding a new one over the same _AverageData keeps
                // it after the newest grey line, so it is drawn on top.
                if (_AverageSeries != null)
                {
                    chart.Series.Remove(_AverageSeries);
                    FastLineSeries series = new FastLineSeries();
                    series.Color = Color.ParseColor(rvm.ModelColor);
                    series.ItemsSource = rvm._AverageData;
                    series.XBindingPath = "XValue";
                    series.YBindingPath = "YValue";
                    series.EnableAnimation = true;
                    chart.Series.Add(series);
                    _AverageSeries = series;
                }
            }
        }



        /// <summary>
        /// Copies the reported ratio onto the global sensor item with the matching ID; First throws
        /// if no sensor matches.
        /// </summary>
        private void TmpModel_OnTargetRatioChange(object sender, DelsysPlot.AndroidPlot.Events.TargetRatioEventArgs e)
        {
            {
                TrignoAvantiAndroid.TrignoSensor.SensorItem item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
                item.MVCRatio = e.Ratio;
            }
        }



        /// <summary>
        /// Once the data time reaches X_Max, NiceNumber computes a new window from mDataIndex. Each
        /// model then gets a new series built from the old series' settings, with its Index carried
        /// over, and the real-time charts are rebuilt to bind to those new series. Otherwise only
        /// X_Current advances. Every model then converts its source and reference samples into
        /// timed points and passes them to ReadData.
        /// </summary>
        public override void InvalidateFragment(TransformData[] someData)
        {

            if (mDataIndex >= X_Max)
            {
               
                AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range,mDataIndex);
                
                foreach (CycleViewModel model in mRepeatViewModelList)
                {
                    var tmpsummary = model.ObservableDataSeries;
                    int tmpindex = tmpsummary.Index;
                    model.ObservableDataSeries = new ObservableSummarySeries(tmpsummary.SeriesKey, tmpsummary.SeriesTag, tmpsummary.ParentModelName, tmpsummary.SeriesFrequency, tmpsummary.IsTarget, tmpsummary.Target, tmpsummary.TargetRatio, tmpsummary.GainFactor);
                    model.ObservableDataSeries.Index = tmpindex;
                }
                CreateRealTimeCharts();
            }
            else
            {
                X_Current = mDataIndex;
            }
            foreach (CycleViewModel model in mRepeatViewModelList)
            {
                // A model's source and reference data are found by channel ID among the batch
                // entries.
                var mateList = someData.Where(t => t.Id.Equals(model.SourceID)).FirstOrDefault().Data;
                var refList = someData.Where(t => t.Id.Equals(model.RefID)).FirstOrDefault().Data;
                if (mateList == null || refList == null)
                {
                    throw new Exception("Incompatible Mode");
                }
                //Add everything to observable plot series
                List<SummaryDataPoint> mateDataPoints = new List<SummaryDataPoint>();
                
                for (var i = 0; i < mateList.Count; i++)
                {
                    // x is the sample count divided by the sampling frequency. Target models plot
                    // the ratio to their target: with Target 0.2, a sample of 0.1 plots as 0.5,
                    // which the label handler shows as 50%.
                    SummaryDataPoint item = new SummaryDataPoint(model.SourceIndex / model.SourceFrequency,  model.IsTarget? mateList[i] / model.Target : mateList[i]);
                    model.SourceIndex++;
                    // mDataIndex is overwritten by each model in turn, so the last model in the
                    // list sets the time that the next call compares with X_Max.
                    mDataIndex = (float)(model.SourceIndex / model.SourceFrequency);
                    mateDataPoints.Add(item);
                }

                List<SummaryDataPoint> refDataPoints = new List<SummaryDataPoint>();
                for (var i = 0; i < refList.Count; i++)
                {
                    // Reference points use the same time rule at the reference frequency, with no
                    // target scaling.
                    SummaryDataPoint item = new SummaryDataPoint(model.RefIndex / model.RefFrequency, refList[i]);
                    model.RefIndex++;
                    refDataPoints.Add(item);
                }
                // The source points are passed first and the reference points second, both from
                // the same batch.
                model.ReadData(mateDataPoints,refDataPoints);
            }

        }



        private void MHomeButton_Click(object sender, EventArgs e)
        {
            Console.WriteLine("home Button in LinePlotFragment clicked");
            // While recording, pressing home only shows a toast; otherwise this handler does
            // nothing further.
            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.IsRecording), ToastLength.Long).Show();
            }
        }
    }
}
