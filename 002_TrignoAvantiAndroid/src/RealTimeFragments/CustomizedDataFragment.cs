/*
 * Configures the Trigno sensors named in a summary template's trigger list, then plots each
 * trigger live and summarises its repeated cycles. LockSensor picks and applies a sample mode for
 * every sensor the triggers need and deselects the rest. GeneratePlotModel builds one
 * CycleViewModel per trigger, pairing an input channel with its trigger channel. It must run
 * before AddPlotViewWrapper, because the spinner and chart builders read mRepeatViewModelList and
 * _SelectedRVM. InvalidateFragment then feeds each data batch into the models, and their
 * DataMarkerStart and DataMarkerStop events draw marker lines on the live charts and redraw the
 * repeat chart for the model chosen in the spinner.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Newtonsoft.Json;
using TrignoAvantiAndroid.TrignoActivity;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Events;
using TrignoAvantiAndroid.TrignoEvent;


using DelsysAPI.Pipelines;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Transforms;
using DelsysAPI.Components;
using DelsysAPI.Configurations;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Contracts;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;
using TrignoAvantiAndroid.TrignoSensor;
using System.Linq;

using Com.Syncfusion.Charts;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoLayout;
using static Android.Widget.AdapterView;
using VelleRel.TrignoTrigger;
using VelleRel.TrignoSummary;
using VelleRel.TrignoSummaryEvent;
using VelleRel.TrignoAttribute;

namespace TrignoAvantiAndroid.RealTimeFragments
{
    /// <summary>
    /// Real-time fragment that shows one live line chart per model, plus a repeat-cycle chart and a
    /// peak bar chart for the model picked in the spinner.
    /// </summary>
    public class CustomizedDataFragment : BaseRealTimeDataFragment
    {
        /// <summary>
        /// Static, so it holds the package name of whichever activity attached most recently and is
        /// shared by every instance.
        /// </summary>
        private static string PACKAGE_NAME;
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        /// <summary>
        /// Gates MStartButton_Click: when false, the click only shows a "sensors not configured"
        /// toast instead of starting or stopping the plot.
        /// </summary>
        public override bool mAvailableFlag
        {
            get; set;
        }

        protected override TopActivity mActivity
        {
            get;set;
        }

        readonly Object DataTransmitLock = new Object();

        /// <summary>
        /// Holds one live chart per model; CreateRealTimeCharts empties and refills it on every
        /// rebuild.
        /// </summary>
        private LinearLayout mPlotViewWrapperContainerLayout;

        /// <summary>
        /// Lists the models; its selection decides which model feeds the repeat and bar charts.
        /// </summary>
        private Spinner _ModeSpinner;
        /// <summary>
        /// Hosts the repeat line chart, which holds overlaid cycles and the average line.
        /// </summary>
        private LinearLayout _AverageLayout;
        /// <summary>
        /// Hosts the bar chart bound to the selected model's peak data.
        /// </summary>
        private LinearLayout _BarLayout;

        private RelativeLayout _RootLayout;

        //param of Layout
        int totalWidth = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
        /// <summary>
        /// Each live chart gets height 0 and this layout weight, so all charts share the container
        /// height equally.
        /// </summary>
        float weight = 1.0f;

        /// <summary>
        /// Models in trigger-list order; a model's position here also picks its palette colour,
        /// both in its ModelColor and in its live chart.
        /// </summary>
        List<CycleViewModel> mRepeatViewModelList;
        /// <summary>
        /// Maps a model ID to its live chart so marker events can find the chart; it is replaced on
        /// every rebuild, so the lookups always hit the current charts.
        /// </summary>
        Dictionary<Guid, SfChart> _RealtimeChartDict;
        /// <summary>
        /// Compared by reference in the spinner handler and by ID in Rvm_DataMarkerStop.
        /// </summary>
        private CycleViewModel _SelectedRVM;
        /// <summary>
        /// The repeat line chart currently shown; UpdateRepeatChart adds cycle and average series
        /// to it.
        /// </summary>
        private SfChart _RepeatLineChart;
        private SfChart _RepeatBarChart;
        /// <summary>
        /// The average line currently on the repeat chart; null means the next update adds a fresh
        /// one.
        /// </summary>
        private FastLineSeries _AverageSeries;


        /// <summary>
        /// Colours are taken by index modulo the palette size, so any number of models gets a
        /// colour.
        /// </summary>
        List<Color> _ColorSet = new ChartColorModel(ChartColorPalette.Natural).GetColors(ChartColorPalette.Natural);
        public override void OnCreate(Bundle savedInstanceState) 
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Context activity)
        {
            // The cast throws InvalidCastException if the host activity is not a TopActivity.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
            
            base.OnAttach(activity);
        }

        public override string MajorFragmentTag
        {
            get
            {
                return TrignoGlobal.FragmentTag.PlotTag.CustomizedTriggerRealTimeTag;
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.RealTime_CustomizedData_Fragment,container,false);

            mPlotViewWrapperContainerLayout = (LinearLayout)view.FindViewById(Resource.Id.data_vg);

            _ModeSpinner = (Spinner)view.FindViewById(Resource.Id.CustomizedPlot_Mode_Container);
            _AverageLayout = (LinearLayout)view.FindViewById(Resource.Id.LastSummary);
            _BarLayout = (LinearLayout)view.FindViewById(Resource.Id.NormalizeLayout);

            _RootLayout = (RelativeLayout)view.FindViewById(Resource.Id.RealTimeRoot);

            // Menu button is added to the root RelativeLayout.
            CreateMenuButton(mActivity, _RootLayout);

            // Initial X window is 0 to 10, in the units of the point X values (sample index
            // divided by channel frequency).
            X_Min = 0;
            X_Range = 10;
            X_Max = 10;

            SelfCheck();
            UpdateUI();


            // The fragment itself handles touches on the whole view.
            view.SetOnTouchListener(this);
            return view;
        }

        private void CreateModeSelectionSpinner(Context context)
        {
            // ArrayAdapter shows each model by its string form, in list order.
            ArrayAdapter dataAdapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, mRepeatViewModelList.ToArray());
            dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _ModeSpinner.Adapter = dataAdapter;

            // GeneratePlotModel sets _SelectedRVM to the list's first model, so this normally
            // restores position 0 after a rebuild.
            int index = mRepeatViewModelList.IndexOf(_SelectedRVM);
            _ModeSpinner.SetSelection(index);
            // Removing before adding keeps exactly one handler when the spinner is rebuilt.
            _ModeSpinner.ItemSelected -= _ModeSpinner_ItemSelected;
            _ModeSpinner.ItemSelected += _ModeSpinner_ItemSelected;

        }

        /// <summary>
        /// Android also raises ItemSelected when a selection is set programmatically or first laid
        /// out; the reference check below stops those from rebuilding charts for the same model.
        /// </summary>
        private void _ModeSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Console.WriteLine($"selecte position :{e.Position}");
            Spinner spinner = (Spinner)sender;

            CycleViewModel last = _SelectedRVM;
            CycleViewModel now = ObjectTypeHelper.Cast<CycleViewModel>(spinner.GetItemAtPosition(e.Position));
            if (!object.ReferenceEquals(now, last))
            {
                _SelectedRVM = now;

                // Rebuilds every chart, including all the live ones, not only the repeat and bar
                // charts.
                CreateAllChart(mActivity, _SelectedRVM, X_Min, X_Max);

            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Raised on every resume so listeners learn this fragment is visible again.
            ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
        }

        /// <summary>
        /// Restores the default window from 0 to 10 and moves the current position back to 0.
        /// </summary>
        protected override void ResetPlotXaxis()
        {
            X_Min = 0f;
            X_Max = 10f;
            X_Range = 10f;
            X_Current = 0f;
        }

        /// <summary>
        /// Toggles plotting on mStartFlag, but only once the sensors are configured.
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
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(Resource.String.hint1_sensorsnotconfigured), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Hiding raises HideFragment; showing raises ShowFragment and reruns the self-check and UI
        /// refresh, because sensors may have changed while hidden.
        /// </summary>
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

                SelfCheck();
                UpdateUI();
            }
        }


        /// <summary>
        /// Builds the spinner first and then the charts; both read mRepeatViewModelList and
        /// _SelectedRVM, so models must exist by this point.
        /// </summary>
        protected override void AddPlotViewWrapper()
        {
            CreateModeSelectionSpinner(mActivity);
            CreateAllChart(mActivity, _SelectedRVM, X_Min, X_Max);
        }
        
        /// <summary>
        /// Rebuilds the live charts for all models, then replaces the repeat and bar charts with
        /// new ones for rvm.
        /// </summary>
        private void CreateAllChart(Context context, CycleViewModel rvm, float min, float max)
        {

            CreateRealTimeCharts();


            #region Repeat
            // Old charts are removed before adding, so each layout holds exactly one chart.
            _AverageLayout.RemoveAllViews();
            SfChart lineChart = CreateRepeatChart(context, rvm);
            _RepeatLineChart = lineChart;
            _AverageLayout.AddView(lineChart);

            _BarLayout.RemoveAllViews();
            SfChart barChart = CreatBarChart(context, rvm, X_Min, X_Max);
            _RepeatBarChart = barChart;
            _BarLayout.AddView(barChart);

            // The new repeat chart has no average series yet, so clearing this makes
            // UpdateRepeatChart add one instead of removing a series the chart doesn't hold.
            _AverageSeries = null;
            #endregion
        }

        /// <summary>
        /// Replaces the dictionary and the container's views, so markers drawn on earlier charts
        /// are gone after a rebuild.
        /// </summary>
        private void CreateRealTimeCharts()
        {

            _RealtimeChartDict = new Dictionary<Guid, SfChart>();
            _RealtimeChartDict.Clear();

            int index = 0;
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            foreach (CycleViewModel rvm in mRepeatViewModelList)
            {

                // Example: with 3 models and a palette of at least 3 colours, they get palette
                // entries 0, 1 and 2, the same indexes GeneratePlotModel used for ModelColor.
                SfChart syncfusionChart = CreateRealTimeChart(mActivity, rvm, X_Min, X_Max, _ColorSet[index % _ColorSet.Count]);
                // Add throws on a duplicate key; each model built by GeneratePlotModel gets a
                // fresh Guid.NewGuid ID.
                _RealtimeChartDict.Add(rvm.ID, syncfusionChart);
                mPlotViewWrapperContainerLayout.AddView(syncfusionChart);
                index++;
            }

        }

        /// <summary>
        /// Builds one live chart: white background, weighted height, the model name as title, an X
        /// axis fixed to min..max, and a line bound to the model's ObservableDataSeries through its
        /// XValue and YValue properties.
        /// </summary>
        public SfChart CreateRealTimeChart(Context context, CycleViewModel rvm, float min, float max, Color color)
        {
            SfChart syncfusionChart = new SfChart(context);
            syncfusionChart.SetBackgroundColor(Color.White);
            syncfusionChart.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, weight);

            syncfusionChart.Title.Text = rvm.ModelName;
            syncfusionChart.Title.TextSize = 20;
            syncfusionChart.Title.SetTextColor(Color.Black);

            // The X range is fixed here; InvalidateFragment moves it by rebuilding the charts with
            // a new X_Min and X_Max.
            syncfusionChart.PrimaryAxis = new NumericalAxis() { Minimum = min, Maximum = max };

            NumericalAxis numericalAxis = new NumericalAxis();
            syncfusionChart.SecondaryAxis = numericalAxis;
            syncfusionChart.SecondaryAxis.LabelExtent = 50;
            numericalAxis.Title.Text = rvm.SecondAxisName;
            numericalAxis.Title.TextColor = Color.Black;

            // Target models are fed values divided by their target in InvalidateFragment, so their
            // axis labels are shown as percentages.
            if (rvm.IsTarget)
            {
                syncfusionChart.SecondaryAxis.LabelCreated -= SecondaryAxis_LabelCreated;
                syncfusionChart.SecondaryAxis.LabelCreated += SecondaryAxis_LabelCreated;
            }

            // Animation is off because points keep arriving in real time.
            FastLineSeries source = new FastLineSeries()
            {
                ItemsSource = rvm.ObservableDataSeries,
                XBindingPath = "XValue",
                YBindingPath = "YValue",
                EnableAnimation = false,
                Color = color
            };

            syncfusionChart.Series.Add(source);

            // Default behaviours are replaced, leaving only zoom and pan.
            syncfusionChart.Behaviors.Clear();
            syncfusionChart.Behaviors.Add(new ChartZoomPanBehavior());


            return syncfusionChart;

        }

        /// <summary>
        /// Turns an axis label into a percentage: "0.5" becomes "50%". If the label does not parse,
        /// ratio stays 0 and the label reads "0%". Parsing uses the current culture.
        /// </summary>
        private void SecondaryAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            string label = e.AxisLabel.LabelContent.ToString();
            float.TryParse(label,out float ratio);

            e.AxisLabel.LabelContent = (ratio * 100) + "%";
        }

        /// <summary>
        /// Builds an empty repeat chart whose X axis spans the model's NormalMin..NormalMax;
        /// UpdateRepeatChart adds the cycle and average lines later.
        /// </summary>
        private SfChart CreateRepeatChart(Context context, CycleViewModel rmv)
        {
            SfChart _RepeatSyncfusionChart = new SfChart(context);
            _RepeatSyncfusionChart.SetBackgroundColor(Color.White);
            _RepeatSyncfusionChart.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);


            // The label text is appended straight after the model name, with no space.
            _RepeatSyncfusionChart.Title.Text = rmv.ModelName + Resources.GetString(Resource.String.trigger_label_repeattrigger);
            _RepeatSyncfusionChart.Title.TextSize = 20;
            _RepeatSyncfusionChart.Title.SetTextColor(Color.Black);

            _RepeatSyncfusionChart.PrimaryAxis = new NumericalAxis()
            {
                Minimum = rmv.NormalMin,
                Maximum = rmv.NormalMax
            };

            NumericalAxis numericalAxis = new NumericalAxis();
            numericalAxis.Title.Text = "mV";
            numericalAxis.Title.TextColor = Color.Black;
            _RepeatSyncfusionChart.SecondaryAxis = numericalAxis;

            // Percentage labels are used only when the model is a target model with a target above
            // 1e-6.
            if (rmv.IsTarget && rmv.Target > 1e-6)
            {
                _RepeatSyncfusionChart.SecondaryAxis.LabelCreated -= SecondaryAxis_LabelCreated1;
                _RepeatSyncfusionChart.SecondaryAxis.LabelCreated += SecondaryAxis_LabelCreated1;
            }

            return _RepeatSyncfusionChart;
        }

        /// <summary>
        /// Same percentage conversion as SecondaryAxis_LabelCreated, used by the repeat chart:
        /// "0.25" becomes "25%".
        /// </summary>
        private void SecondaryAxis_LabelCreated1(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            string label = e.AxisLabel.LabelContent.ToString();
            float.TryParse(label, out float ratio);

            e.AxisLabel.LabelContent = (ratio * 100) + "%";
        }

        /// <summary>
        /// Builds the bar chart, whose columns are bound to the model's _PeakData and tinted with
        /// ModelColor; data labels and tooltips are on.
        /// </summary>
        private SfChart CreatBarChart(Context context, CycleViewModel rmv, float min, float max)
        {
            SfChart _RepeatBarSyncfusionChart = new SfChart(context);
            _RepeatBarSyncfusionChart.SetBackgroundColor(Color.White);
            _RepeatBarSyncfusionChart.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            // Unlike the repeat title, a space separates the model name from the label.
            _RepeatBarSyncfusionChart.Title.Text = rmv.ModelName + " " + Resources.GetString(Resource.String.trigger_label_singletrigger);
            _RepeatBarSyncfusionChart.Title.TextSize = 20;
            _RepeatBarSyncfusionChart.Title.SetTextColor(Color.Black);

            _RepeatBarSyncfusionChart.PrimaryAxis = new NumericalAxis();

            NumericalAxis numericalAxis = new NumericalAxis();
            numericalAxis.Title.Text = "mV";
            numericalAxis.Title.TextColor = Color.Black;
            _RepeatBarSyncfusionChart.SecondaryAxis = numericalAxis;

            ColumnSeries source = new ColumnSeries()
            {
                ColorModel = { ColorPalette = ChartColorPalette.Natural },
                ItemsSource = rmv._PeakData,
                XBindingPath = "XValue",
                YBindingPath = "YValue",
                TooltipEnabled = true,
                EnableAnimation = false,
                Color = Color.ParseColor(rmv.ModelColor),
                DataMarker = { ShowLabel = true }


            };

            _RepeatBarSyncfusionChart.Series.Add(source);


            return _RepeatBarSyncfusionChart;

        }

        /// <summary>
        /// Throws if the trigger list is null or empty. It works out which channel types each
        /// sensor must deliver for the triggers, deselects selected sensors that no trigger uses,
        /// and picks a sample mode for each needed sensor from its type code and those channel
        /// types. It then applies mode and GPIO to every selected component and returns a config
        /// sized to the manager's components.
        /// </summary>
        protected override DelsysAPI.Configurations.DataSource.BTDsConfig LockSensor()
        {
            Console.WriteLine("Lock Sensor");

            TrignoBTConfig pipelineConfig = new TrignoBTConfig
            {
                EOS = EmgOrSimulate.EMG   
            };
            // Puts the first pipeline's manager into EMG (not simulated) mode.
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig
            {
                EOS = EmgOrSimulate.EMG
            };
            // Counts every component in the manager, whatever its selection state.
            BTDsConfig dataSourceConfig = new BTDsConfig
            {
                NumberOfSensors = (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count)
            };
            
            

            #region fetch sensors

            // Every step below needs at least one trigger.
            if (TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList == null || TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList.Count == 0)
            {

                throw new Exception("No Trigger is selected");

            }
            //get input sensor list;
            var continues = (from t in TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList
                             group t by t.InputSensorID into h
                             select new { Key = h.Key, typelist = (from k in h select k.InputChannelType).ToList() });
            //get OutputSensorAndfilter List;
            var filterAndOutputChannel = (from t in (from t in TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList select t.TrignoTriggerInfo).Distinct()
                                          group t by t.TriggerSensorID
                                            into k
                                          select new { Key = k.Key, typelist = (from z in k select z.TriggerChannelType).Distinct().ToList() });


            // Merges the input and trigger requirements per sensor. Example: if sensor A is an
            // input for EMG_RMS and the trigger source for an ACC channel, A's list becomes
            // {EMG_RMS, that ACC type}.
            var unif = from t in continues.Concat(filterAndOutputChannel) group t by t.Key into z select new { Key = z.Key, typelist = z.SelectMany(p => p.typelist).Distinct() };

            // Selected components are ordered by their SensorIndex; First throws if a selected
            // component has no entry in SensorList.
            List<Guid> IDListTemp = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Id)).SensorIndex).Select(t => t.Id).ToList();

            
            // Selected sensors that appear in no trigger, either as input or as trigger source.
            List<Guid> noNeedSensor = IDListTemp.Where(t => (!unif.Select(p => p.Key).ToList().Contains(t))).ToList();

            foreach (Guid id in noNeedSensor)
            {
                SensorItem tempSensor = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.SensorID.Equals(id)).FirstOrDefault();
                if (tempSensor.IsSelected)
                {

                    // Result blocks until the deselection finishes; IsSelected stays true only if
                    // the deselection reported failure.
                    bool res = PipelineController.Instance.PipelineIds[0].TrignoBtManager.DeselectComponentAsync(tempSensor.Sensor).Result;
                    tempSensor.IsSelected = !res;
                }
            }

            //so all sensor is selected,need change modes;
            foreach (var item in unif)
            {
                // A sensor missing from SensorList is skipped, since type is then null and the
                // null check below excludes it.
                SensorItem tempSensor = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(t => t.SensorID == item.Key);
                string type = tempSensor?.Sensor.Properties.SensorType;
                
                if (tempSensor != null)
                {
                    // These four type codes carry a single EMG channel, and asking for both raw
                    // and RMS EMG at once is rejected.
                    if (type.Equals("14") || type.Equals("18") || type.Equals("24") || type.Equals("19"))
                    {
                        if (item.typelist.Contains(TransformChannelTypes.EMG_RAW) && item.typelist.Contains(TransformChannelTypes.EMG_RMS))
                        {
                            throw new Exception("Not supported");
                        }

                        SensorTrignoBt somecomp = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.Id == item.Key).FirstOrDefault();
                        if (somecomp.SensorConfiguration == null)
                        {
                            throw new Exception("No available configuraion");
                        }

                        string mode = null;
                        // The first matching branch wins. Example: {EMG_RAW} alone gives "EMG
                        // (1000 Hz)"; {EMG_RMS, an Acc type, a Gyro type} gives the RMS+IMU mode;
                        // a list with only Acc or Gyro types falls through to the IMU mode.
                        if (item.typelist.Contains(TransformChannelTypes.EMG_RAW) && item.typelist.ToList().Count == 1)
                        {
                            mode = "EMG (1000 Hz)";
                        }
                        else if (item.typelist.Contains(TransformChannelTypes.EMG_RMS) && item.typelist.ToList().Count == 1)
                        {
                            mode = "EMG RMS";
                        }
                        else if (item.typelist.Contains(TransformChannelTypes.EMG_RMS) && item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG RMS+IMU,ACC:+/-16g,GYRO:+/-2000dps";
                        }
                        else if (item.typelist.Contains(TransformChannelTypes.EMG_RAW) && item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG+IMU,ACC:+/-16g,GYRO:+/-2000dps";
                        }
                        else if (item.typelist.Contains(TransformChannelTypes.EMG_RMS) && item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && !item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG RMS+ACC,ACC:+/-16g";
                        }
                        else if (item.typelist.Contains(TransformChannelTypes.EMG_RMS) && !item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG RMS+GYRO,GYRO:+/-2000dps";
                        }
                        else if (item.typelist.Contains(TransformChannelTypes.EMG_RAW) && item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && !item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG+ACC,ACC:+/-16g";
                        }
                        else if (item.typelist.Contains(TransformChannelTypes.EMG_RAW) && !item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG+GYRO,GYRO:+/-2000dps";
                        }
                        else if (item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) || item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "IMU,ACC:+/-16g,GYRO:+/-2000dps";
                        }
                        else
                        {
                            throw new Exception("Not supported");
                        }

                        // The mode is stored on the SensorItem too, because the loop at the end
                        // reapplies every selected sensor's stored mode; this throws if the item
                        // is missing.
                        SensorItem tmpItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                        tmpItem.SensorMode = mode;
                        somecomp.SensorConfiguration.SelectSampleMode(tmpItem.SensorMode);
                        somecomp.SensorConfiguration.SetGPIO(tmpItem.SensorGPIO);
                    }
                    else if (type.Equals("16") || type.Equals("17") || type.Equals("20") || type.Equals("25"))
                    {
                        SensorTrignoBt somecomp = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.Id == item.Key).FirstOrDefault();
                        if (somecomp.SensorConfiguration == null)
                        {
                            throw new Exception("No available configuraion");
                        }

                        string mode = null;
                        if (item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            if (type.Equals("20"))
                            {
                                mode = "FSR RMS x4 plus IMU,ACC:+/-16g,GYRO:+/-2000dps";
                            }
                            else if (type.Equals("25"))
                            {
                                mode = "Analog RMS x4 plus IMU,ACC:+/-16g,GYRO:+/-2000dps";
                            }
                            else
                            {
                                mode = "EMG RMS x4 plus IMU,ACC:+/-16g,GYRO:+/-2000dps";
                            }
                        }
                        else if (item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && !item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            if (type.Equals("20"))
                            {
                                mode = "FSR RMS x4 plus ACC,ACC:+/-16g";
                            }
                            else if (type.Equals("25"))
                            {
                                mode = "Analog RMS x4 plus ACC,ACC:+/-16g";
                            }
                            else
                            {
                                mode = "EMG RMS x4 plus ACC,ACC:+/-16g";
                            }
                        }
                        else if (!item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            if (type.Equals("20"))
                            {
                                mode = "FSR RMS x4 plus Gyro,GYRO:+/-2000dps";
                            }
                            else if (type.Equals("25"))
                            {
                                mode = "Analog RMS x4 plus Gyro,GYRO:+/-2000dps";
                            }
                            else
                            {
                                mode = "EMG RMS x4 plus Gyro,GYRO:+/-2000dps";
                            }
                        }
                        else if (type.Equals("20"))
                        {
                            mode = "FSR RMS x4";
                        }
                        else if (type.Equals("25"))
                        {
                            mode = "Analog RMS x4";
                        }
                        else
                        {
                            mode = "EMG RMS x4";
                        }
                        SensorItem tmpItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                        tmpItem.SensorMode = mode;
                        somecomp.SensorConfiguration.SelectSampleMode(tmpItem.SensorMode);
                        somecomp.SensorConfiguration.SetGPIO(tmpItem.SensorGPIO);
                    }
                    else if (type.Equals("27") || type.Equals("28"))
                    {
                        SensorTrignoBt somecomp = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.Id == item.Key).FirstOrDefault();
                        if (somecomp.SensorConfiguration == null)
                        {
                            throw new Exception("No available configuraion");
                        }

                        string mode = null;
                        if (item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG RMS x2 plus IMU,ACC:+/-16g,GYRO:+/-1000dps";
                        }
                        else if (item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && !item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG RMS x2 plus ACC,ACC:+/-16g";
                        }
                        else if (!item.typelist.Any(t => t.IsEnumContainAttribute<AccAttribute>()) && item.typelist.Any(t => t.IsEnumContainAttribute<GyroAttribute>()))
                        {
                            mode = "EMG RMS x2 plus Gyro,GYRO:+/-1000dps";
                        }
                        else
                        {
                            mode = "EMG RMS x2";
                        }
                        SensorItem tmpItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                        tmpItem.SensorMode = mode;
                        somecomp.SensorConfiguration.SelectSampleMode(tmpItem.SensorMode);
                        somecomp.SensorConfiguration.SetGPIO(tmpItem.SensorGPIO);
                    }
                    else
                    {
                        // Any other sensor type is rejected.
                        throw new Exception("Not supported");
                    }

                }

            }
            
            // Runs over every still-selected component, including ones no trigger changed above,
            // and reapplies its stored mode and GPIO; a selected component without a SensorItem
            // throws.
            foreach (SensorTrignoBt item in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected))
            {
                if (item.SensorConfiguration == null)
                {
                    throw new Exception("No available configuraion");
                }
                SensorItem item1 = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(item.Id));
                item.SensorConfiguration.SelectSampleMode(item1.SensorMode);
                item.SensorConfiguration.SetGPIO(item1.SensorGPIO);
            }
            
            #endregion


            return dataSourceConfig;
        }


        
        /// <summary>
        /// Rebuilds the plot dictionaries and the model list. With no selected sensors it adds a
        /// single "No Sensor" placeholder model; otherwise it builds one model per trigger, pairing
        /// its input channel with its trigger channel.
        /// </summary>
        protected override void GeneratePlotModel()
        {
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();


            mRepeatViewModelList = new List<CycleViewModel>();
            mRepeatViewModelList.Clear();

            int _colorPos = 0;
            int sensorCount = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count;

            if (sensorCount == 0)
            {
                // The placeholder gets fresh random IDs and yellow as its colour, so the spinner
                // and charts still have one entry to show.
                CycleViewModel _RepeatViewModel = new OnSetCycleViewModel(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), 1, 1, "No Sensor", 80, 0, 1.0f, 1, 0, 1.0f, 1.0f, string.Format("#{0:X}", Color.Yellow.ToArgb()), false, 0f);
                mRepeatViewModelList.Add(_RepeatViewModel);
                // Returning early skips the trigger list entirely.
                _SelectedRVM = mRepeatViewModelList[0];
                return;
            }


            List<TriggerListItem> target = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList;
            foreach (TriggerListItem triggerItem in target)
            {
                // Exactly one output channel must match the input sensor and type with a Normal
                // trigger type; zero or several matches throw.
                List<KeyValuePair<Guid, TrignoChannel>> res = mActivity.mOuputChannelDict.Where(t => t.Value.ParentGuid.Equals(triggerItem.InputSensorID) && t.Value.TransformChannelType == triggerItem.InputChannelType && t.Value.TriggerType == TrignoTriggerType.Normal).ToList();
                if (res == null || res.Count() != 1)
                {
                    throw new Exception("Not Supported");

                }

                // The trigger channel is matched the same way, but on the trigger's own sensor,
                // channel type and trigger type.
                List<KeyValuePair<Guid, TrignoChannel>> res1 = mActivity.mOuputChannelDict.Where(t => t.Value.ParentGuid.Equals(triggerItem.TrignoTriggerInfo.TriggerSensorID) && t.Value.TransformChannelType == triggerItem.TrignoTriggerInfo.TriggerChannelType && t.Value.TriggerType == triggerItem.TrignoTriggerInfo.TriggerType).ToList();
                if (res1 == null || res1.Count() != 1)
                {
                    throw new Exception("Not Supported");

                }

                TrignoChannel sourceChannel = res.FirstOrDefault().Value;
                TrignoChannel sourceChannel1 = res1.FirstOrDefault().Value;

                // EMG and RMS channels get gain 1000 and all others 1; the value goes to the model
                // and is carried into its series.
                float gain = 1f;
                if (sourceChannel.Type == TrignoChannelTypes.EMG || sourceChannel.Type == TrignoChannelTypes.RMS)
                {

                    gain = 1000f;

                }
                TrignoSensor.SensorItem tmp = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(sourceChannel.ParentGuid));
                string type = tmp.Sensor.Properties.SensorType;

                bool IsTarget = sourceChannel.Type == TrignoChannelTypes.RMS && tmp.IsTarget && tmp.TargetMVC1 > 1E-06;
                double target1 = 0;
                
                // Single-channel types always use TargetMVC1; multi-channel types map channel 1..4
                // to TargetMVC1..4. Example: type "16" with EMG_RMS3 uses TargetMVC3, and a
                // channel matching no case leaves the target at 0.
                if (type.Equals("14") || type.Equals("18") || type.Equals("24") || type.Equals("19"))
                {
                    target1 = tmp.TargetMVC1;
                }
                else if (type.Equals("16") || type.Equals("17") || type.Equals("27") || type.Equals("28"))
                {
                    switch (sourceChannel.TransformChannelType)
                    {
                        case TransformChannelTypes.EMG_RMS1: target1 = tmp.TargetMVC1; break;
                        case TransformChannelTypes.EMG_RMS2: target1 = tmp.TargetMVC2; break;
                        case TransformChannelTypes.EMG_RMS3: target1 = tmp.TargetMVC3; break;
                        case TransformChannelTypes.EMG_RMS4: target1 = tmp.TargetMVC4; break;
                        default: break;
                    }
                }
                else if (type.Equals("20"))
                {
                    switch (sourceChannel.TransformChannelType)
                    {
                        case TransformChannelTypes.FSR_RMS1: target1 = tmp.TargetMVC1; break;
                        case TransformChannelTypes.FSR_RMS2: target1 = tmp.TargetMVC2; break;
                        case TransformChannelTypes.FSR_RMS3: target1 = tmp.TargetMVC3; break;
                        case TransformChannelTypes.FSR_RMS4: target1 = tmp.TargetMVC4; break;
                        default: break;
                    }
                }else if (type.Equals("25"))
                {
                switch (sourceChannel.TransformChannelType)
                    {
                        case TransformChannelTypes.ANALOG_RMS1: target1 = tmp.TargetMVC1; break;
                        case TransformChannelTypes.ANALOG_RMS2: target1 = tmp.TargetMVC2; break;
                        case TransformChannelTypes.ANALOG_RMS3: target1 = tmp.TargetMVC3; break;
                        case TransformChannelTypes.ANALOG_RMS4: target1 = tmp.TargetMVC4; break;
                        default: break;
                    }
                }
                else
                {
                    // Trigger inputs on any other sensor type are rejected.
                    throw new Exception("Not supported");
                }

                // Example: an RMS2 channel whose TargetMVC2 is 0 ends with IsTarget false, so its
                // data is plotted unscaled and without percentage labels.
                IsTarget = IsTarget && target1 > 1E-06;
                // The source and reference IDs are the two channels' GUIDs, which
                // InvalidateFragment matches against the incoming TransformData IDs; the colour is
                // the palette entry at this model's position, written as "#AARRGGBB".
                CycleViewModel _RepeatViewModel = new OnSetCycleViewModel(Guid.NewGuid(), sourceChannel.ChannelGuid, sourceChannel1.ChannelGuid,
                    sourceChannel.Frequency, sourceChannel1.Frequency, sourceChannel.ChannelName,
                    80, (float)sourceChannel.MinValue, (float)sourceChannel.MaxValue, 5, 0, 1.0f, gain, string.Format("#{0:X}", _ColorSet[_colorPos % _ColorSet.Count].ToArgb()), IsTarget, (float)target1);

               // Y-axis title is chosen from the channel type; a type matching no branch keeps the
               // model's default.
               if(sourceChannel.TransformChannelType == TransformChannelTypes.EMG_RMS || sourceChannel.TransformChannelType == TransformChannelTypes.EMG_RMS1 || sourceChannel.TransformChannelType == TransformChannelTypes.EMG_RMS2||sourceChannel.TransformChannelType == TransformChannelTypes.EMG_RMS3||sourceChannel.TransformChannelType == TransformChannelTypes.EMG_RMS4)
                {
                    _RepeatViewModel.SecondAxisName = "EMG RMS(mV)";
                }
                else if (sourceChannel.TransformChannelType == TransformChannelTypes.FSR_RMS1 || sourceChannel.TransformChannelType == TransformChannelTypes.FSR_RMS2 || sourceChannel.TransformChannelType == TransformChannelTypes.FSR_RMS3 || sourceChannel.TransformChannelType == TransformChannelTypes.FSR_RMS4)
                {
                    _RepeatViewModel.SecondAxisName = "FSR RMS(mV)";
                }
                else if (sourceChannel.TransformChannelType == TransformChannelTypes.ANALOG_RMS1 || sourceChannel.TransformChannelType == TransformChannelTypes.ANALOG_RMS2 || sourceChannel.TransformChannelType == TransformChannelTypes.ANALOG_RMS3 || sourceChannel.TransformChannelType == TransformChannelTypes.ANALOG_RMS4)
                {
                    _RepeatViewModel.SecondAxisName = "Analog RMS(mV)";
                }
                else if(sourceChannel.TransformChannelType.IsEnumContainAttribute<AccAttribute>())
                {
                    _RepeatViewModel.SecondAxisName = "ACC(g)";
                }
                else if (sourceChannel.TransformChannelType.IsEnumContainAttribute<GyroAttribute>())
                {
                    _RepeatViewModel.SecondAxisName = "Gyro(°/s)";
                }
                
                // Remove-then-add leaves exactly one subscription per handler.
                _RepeatViewModel.DataMarkerStop -= Rvm_DataMarkerStop;
                _RepeatViewModel.DataMarkerStop += Rvm_DataMarkerStop;
                _RepeatViewModel.DataMarkerStart -= Rvm_DataMarkerStart;
                _RepeatViewModel.DataMarkerStart += Rvm_DataMarkerStart;
                    mRepeatViewModelList.Add(_RepeatViewModel);

                // Advances once per model, keeping ModelColor in step with the index
                // CreateRealTimeCharts uses for the live line colour.
                _colorPos++;
            }
            // An empty trigger list leaves the model list empty, and this indexing then throws
            // ArgumentOutOfRangeException.
            _SelectedRVM = mRepeatViewModelList[0];
        }

        /// <summary>
        /// Draws a vertical line at the cycle's start point on the live chart of the model that
        /// raised the event; an ID with no chart throws KeyNotFoundException.
        /// </summary>
        private void Rvm_DataMarkerStart(object sender, DataMarkerStartEventArgs e)
        {
            SfChart chart = _RealtimeChartDict[e.ID];
                AvantiLineAnnotation marker = new AvantiLineAnnotation()
                {
                    X1 = e.StartPoint,
                    ShowAxisLabel = false,
                    StrokeWidth = 2.0f,
                };

                chart.Annotations.Add(marker);
        }

        /// <summary>
        /// A finished cycle only redraws the repeat chart when it belongs to the selected model;
        /// other models' cycles do not change it.
        /// </summary>
        private void Rvm_DataMarkerStop(object sender, DataMarkerStopEventArgs e)
        {
            if (_SelectedRVM.ID.Equals(e.ID))
            {
                UpdateRepeatChart(_RepeatLineChart, _SelectedRVM);

            }

        }

        /// <summary>
        /// Shades the X span from start to end on the chart; e.g. start 2.0 and end 3.5 give a
        /// strip of width 1.5.
        /// </summary>
        private void UpdateRealTimeChart(SfChart chart, double start, double end)
        {

            var stripLine = new NumericalStripLine()
            {
                Start = start,
                Width = end - start

            };

            var axis = chart.PrimaryAxis as NumericalAxis;
            axis.StripLines.Add(stripLine);
        }

        /// <summary>
        /// Adds the next queued cycle as a faint grey line and moves the average line to the end.
        /// Once more than five series exist, the oldest (index 0) is dropped first. Trace from an
        /// empty chart: one cycle plus the average gives 2 series, then 3, 4, 5, 6; from then on
        /// each update stays at 6, that is five cycles and the average.
        /// </summary>
        private void UpdateRepeatChart(SfChart chart, CycleViewModel rvm)
        {
            if (chart.Series.Count > 5)
            {
                chart.Series.RemoveAt(0);
            }

            // A null at the head of the queue adds no cycle, so only the average line is
            // refreshed.
            if (rvm._PlotQueue.Peek() != null)
            {
                FastLineSeries source = new FastLineSeries()
                {
                    Color = new Color(220, 220, 220, 128),
                    ItemsSource = rvm._PlotQueue.Dequeue(),
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = false,
                };

                chart.Series.Add(source);
            }

           

            // The first update after CreateAllChart creates the average line; later ones remove it
            // and add it again, so it stays last, is drawn above the cycles and is never removed
            // as the oldest series.
            if (_AverageSeries == null)
            {
                FastLineSeries source = new FastLineSeries()
                {
                    Color = Color.ParseColor(rvm.ModelColor),
                    ItemsSource = rvm._AverageData,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = false,
                };

                chart.Series.Add(source);
                _AverageSeries = source;

            }
            else
            {
                if (_AverageSeries != null)
                {
                    chart.Series.Remove(_AverageSeries);

                    FastLineSeries source = new FastLineSeries()
                    {
                        Color = Color.ParseColor(rvm.ModelColor),
                        ItemsSource = rvm._AverageData,
                        XBindingPath = "XValue",
                        YBindingPath = "YValue",
                        EnableAnimation = false,
                    };

                    chart.Series.Add(source);
                    _AverageSeries = source;
                }
            }

        }

        /// <summary>
        /// Copies a new target ratio onto the matching SensorItem; First throws if no sensor has
        /// that ID.
        /// </summary>
        private void TmpModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            TrignoSensor.SensorItem tmp = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
            tmp.MVCRatio = e.Ratio;
        }

        /// <summary>
        /// Feeds one batch into every model. When the data index has reached X_Max, it first
        /// computes a new rounded X window, gives each model an empty live series that keeps its
        /// settings and running index, and rebuilds the live charts.
        /// </summary>
        public override void InvalidateFragment(TransformData[] someData)
        {
            if (mDataIndex >= X_Max)
            {
                // NiceNumber sets the new X_Min, X_Max and X_Range from the current data index.
                TrignoAvantiAndroid.Util.AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);
                foreach (CycleViewModel rvm in mRepeatViewModelList)
                {
                    ObservableSummarySeries os = rvm.ObservableDataSeries;
                    int index = os.Index;
                    // The new series copies the old one's key, tag, frequency, target settings and
                    // gain, so only its points are dropped.
                    rvm.ObservableDataSeries = new ObservableSummarySeries(os.SeriesKey, os.SeriesTag, os.ParentModelName, os.SeriesFrequency, os.IsTarget, os.Target, os.TargetRatio, os.GainFactor);
                    rvm.ObservableDataSeries.Index = index;
                }
                // Rebuilt charts use the new window and bind to the new series; marker lines from
                // before are not redrawn.
                CreateRealTimeCharts();

            }
            else
            {
                X_Current = mDataIndex;
            }


            foreach (CycleViewModel model in mRepeatViewModelList)
            {

                // Each model's source and reference channels are taken from the batch by ID; a
                // matched entry whose Data list is null raises "Incompatible Mode".
                List<double> datasou = someData.Where(t => t.Id.Equals(model.SourceID)).FirstOrDefault().Data;
                List<double> dataref = someData.Where(t => t.Id.Equals(model.RefID)).FirstOrDefault().Data;

                if (datasou == null || dataref == null)
                {
                    throw new Exception("Incompatible Mode");
                }

                List<SummaryDataPoint>source = new List<SummaryDataPoint>();
                List<SummaryDataPoint> source1;

                // X is the running sample count divided by the channel frequency, e.g. sample 4000
                // at 2000 Hz lands at X = 2. Target models plot value divided by Target, e.g. 0.3
                // / 0.6 = 0.5, shown as 50%.
                for (var i = 0; i < datasou.Count; ++i)
                {
                    SummaryDataPoint _Point = new SummaryDataPoint((model.SourceIndex / model.SourceFrequency), 
                        model.IsTarget ? datasou[i] / model.Target : datasou[i]);
                    model.SourceIndex++;
                    // mDataIndex ends at the last model's source position, and the next call tests
                    // that value against X_Max.
                    mDataIndex = (float)(model.SourceIndex / model.SourceFrequency);
                    source.Add(_Point);
                }

                source1 = new List<SummaryDataPoint>();
                // The reference channel keeps its own counter and frequency, and its values are
                // not scaled.
                for (var i = 0; i < dataref.Count; ++i)
                {
                    SummaryDataPoint _Point1 = new SummaryDataPoint((model.RefIndex / model.RefFrequency),
                      dataref[i]);
                    model.RefIndex++;
                    source1.Add(_Point1);
                }

                // Both lists go to the model together, with source points first.
                model.ReadData(source, source1);

            }

        }
        
        /// <summary>
        /// Home click only shows a toast, and only while plotting is running.
        /// </summary>
        private void MHomeButton_Click(object sender,EventArgs e)
        {
            Console.WriteLine("home Button in LinePlotFragment clicked");
            if (mStartFlag)
            {
                Toast.MakeText(Android.App.Application.Context, Resources.GetString(2131296378), ToastLength.Short).Show();
            }
        }

    }
}
