using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid;
using TrignoAvantiAndroid.TrignoActivity;
using Com.Syncfusion.Charts;
using Android.Graphics;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysAPI.Pipelines;
using DelsysAPI.Configurations.DataSource;
using static DelsysAPI.Configurations.DataSource.BTDsConfig;
using static TrignoAvantiAndroid.TrignoGlobal.Singleton;
using VelleRel.TrignoTrigger;
using DelsysPlot.AndroidPlot.Model;
using System.Numerics;
using TrignoAvantiAndroid.TrignoEvent;
using DelsysPlot.AndroidPlot.Events;
using TrignoAvantiAndroid.Util;
using VelleRel;
using VelleRel.TrignoSummary;
using VelleRel.TrignoSummaryEvent;
using DelsysAPI.Transforms;

namespace TrignoAvantiAndroid.RealTimeFragments
{
    
    public class OnoffCyclicDataFragment : BaseRealTimeDataFragment
    {
        private readonly object DataTransmitLock = new object();
        int totalWidth = Application.Context.Resources.DisplayMetrics.WidthPixels;
        float weight = 1f;
        private static string PACKAGE_NAME;

        private LinearLayout mPlotViewWrapperContainerLayout;
        private Spinner _ModeSpinner;
        private LinearLayout _AverageLayout;
        private LinearLayout _BarLayout;
        private RelativeLayout _RootLayout;
        private List<CycleViewModel> mRepeatViewModelList;

        private Dictionary<Guid, SfChart> _RealtimeChartDict;
        private Dictionary<Guid, NumericalStripLine> _StripLineDict;
        private CycleViewModel _SelectedRVM;

        private SfChart _RepeatLineChart;
        private SfChart _RepeatBarChart;
        private FastLineSeries _AverageSeries;
        private List<Color> _ColorSet = new ChartColorModel(ChartColorPalette.Natural).GetColors(ChartColorPalette.Natural);

        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public override bool mAvailableFlag { get; set; }
        protected override TopActivity mActivity { get; set; }
        public override string MajorFragmentTag => TrignoGlobal.FragmentTag.PlotTag.CustomizedTriggerRealTimeTag;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            this.mActivity = (TopActivity)activity;

            PACKAGE_NAME = mActivity.PackageName;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View root = inflater.Inflate(Resource.Layout.OnOffRealTimeFragmentLayout, container, false);
            this.mPlotViewWrapperContainerLayout = root.FindViewById<LinearLayout>(Resource.Id.realtime_plotview_wrapper_container_layout);
            _ModeSpinner = root.FindViewById<Spinner>(Resource.Id.on_off_realtime_mode_spinner);
            _AverageLayout = root.FindViewById<LinearLayout>(Resource.Id.on_off_realtime_average_side_layout);
            _BarLayout = root.FindViewById<LinearLayout>(Resource.Id.on_off_realtime_bar_side_layout);
            _RootLayout = root.FindViewById<RelativeLayout>(Resource.Id.on_off_realtime_fragment_root_layout);
            // Create menu button
            CreateMenuButton(mActivity, _RootLayout);

            // initialize x axis value
            X_Min = 0;
            X_Range = 10;
            X_Max = 10;

            // Self Check
            SelfCheck();

            // Update UI
            UpdateUI();

            root.SetOnTouchListener(this);

            return root;
        }

        private void CreateModeSelectionSpinner(Context context)
        {
            var adapter =
                new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleSpinnerItem, mRepeatViewModelList.ToArray());
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _ModeSpinner.Adapter = adapter;
            var index = mRepeatViewModelList.IndexOf(_SelectedRVM);
            _ModeSpinner.SetSelection(index);
            _ModeSpinner.ItemSelected -= _ModeSpinner_ItemSelected;
            _ModeSpinner.ItemSelected += _ModeSpinner_ItemSelected;
        }

        private void _ModeSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            System.Console.WriteLine($"selecte position :{e.Position}");
            var senderSpinner = (Spinner)sender;
            var item = (ObjectTypeHelper.Cast<OnOffCycleViewModel>(senderSpinner.GetItemAtPosition(e.Position)));

            if (item != _SelectedRVM)
            {
                _SelectedRVM = item;
                // update linechart
                // update barchart
                CreateAllChart(mActivity, _SelectedRVM, X_Min, X_Max);
            }
        }


        public override void OnResume()
        {
            base.OnResume();
            ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
        }

        protected override void ResetPlotXaxis()
        {
            X_Min = 0;
            X_Max = 10;
            X_Range = 10;
            X_Current = 0;
        }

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
                Toast.MakeText(global::Android.App.Application.Context, Resources.GetString(Resource.String.ERROR_NO_QUAILED_SENSOR), ToastLength.Long).Show();
            }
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
                // Self Check
                SelfCheck();
                // Update UI
                UpdateUI();
            }
        }

        protected override void AddPlotViewWrapper()
        {
            CreateModeSelectionSpinner(mActivity);
            CreateAllChart(mActivity, _SelectedRVM, X_Min, X_Max);
        }

        // The actual creation of the charts
        private void CreateAllChart(Context context, CycleViewModel rvm, float min, float max)
        {
            CreateRealTimeCharts();
            _AverageLayout.RemoveAllViews();
            var lineChart = CreateRepeatChart(context, rvm);
            _RepeatLineChart = lineChart;
            _AverageLayout.AddView(lineChart);
            _BarLayout.RemoveAllViews();
            var barChart = CreatBarChart(context, rvm, X_Min, X_Max);
            _RepeatBarChart = barChart;
            _BarLayout.AddView(barChart);
            _AverageSeries = null;
        }

        private void CreateRealTimeCharts()
        {
            _RealtimeChartDict = new Dictionary<Guid, SfChart>();
            _RealtimeChartDict.Clear();
            _StripLineDict = new Dictionary<Guid, NumericalStripLine>();
            _StripLineDict.Clear();
            int j = 0;
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            foreach (var vm in mRepeatViewModelList)
            {
                var realTimeChart = CreateRealTimeChart(mActivity, vm, X_Min, X_Max, _ColorSet[j % _ColorSet.Count]);
                _RealtimeChartDict.Add(vm.ID, realTimeChart);
                mPlotViewWrapperContainerLayout.AddView(realTimeChart);
                j++;
            }
        }

        public SfChart CreateRealTimeChart(Context context, CycleViewModel rvm, float min, float max, Color color)
        {
            var realTimeChart = new SfChart(context);
            realTimeChart.SetBackgroundColor(Color.White);
            realTimeChart.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, weight);
            realTimeChart.Title.Text = rvm.ModelName;
            realTimeChart.Title.TextSize = 20;
            realTimeChart.Title.SetTextColor(Color.Black);
            realTimeChart.PrimaryAxis = new NumericalAxis() { Minimum = min, Maximum = max };
            var xAxis = new NumericalAxis();
            realTimeChart.SecondaryAxis = xAxis;
            xAxis.Title.Text = "EMG RMS(mV)";
            xAxis.Title.TextColor = Color.Black;
            FastLineSeries emgLine = new FastLineSeries();
            emgLine.ItemsSource = rvm.ObservableDataSeries;
            emgLine.XBindingPath = "XValue";
            emgLine.YBindingPath = "YValue";
            emgLine.EnableAnimation = true;
            emgLine.Color = color;
            realTimeChart.Series.Add(emgLine);
            realTimeChart.Behaviors.Clear();
            realTimeChart.Behaviors.Add(new ChartZoomPanBehavior());
            return realTimeChart;
        }

        private SfChart CreateRepeatChart(Context context, CycleViewModel rmv)
        {
            var mSfChart = new SfChart(context);
            mSfChart.SetBackgroundColor(Color.White);
            mSfChart.LayoutParameters =
                new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            mSfChart.Title.Text = rmv.ModelName + Resources.GetString(Resource.String.RepeatOverTimeRealTime);
            mSfChart.Title.TextSize = 20;
            mSfChart.Title.SetTextColor(Color.Black);

            mSfChart.PrimaryAxis = new NumericalAxis() { Minimum = rmv.NormalMin, Maximum = rmv.NormalMax };

            var yAxis = new NumericalAxis();
            yAxis.Minimum = rmv.Min;
            yAxis.Maximum = rmv.Max;
            yAxis.Title.Text = $"mV";
            yAxis.Title.TextColor = Color.Black;
            mSfChart.SecondaryAxis = yAxis;
            return mSfChart;
        }


        private SfChart CreatBarChart(Context activity, CycleViewModel rmv, float min, float max)
        {
            var chart = new SfChart(activity);
            chart.SetBackgroundColor(Color.White);
            chart.LayoutParameters =
                new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            chart.Title.Text = rmv.ModelName + " " + Resources.GetString(Resource.String.RepeatSummary);
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Color.Black);
            chart.PrimaryAxis = new NumericalAxis();
            var yAxis = new NumericalAxis();
            yAxis.Minimum = rmv.Min;
            yAxis.Maximum = rmv.Max;
            yAxis.Title.Text = $"mV";
            yAxis.Title.TextColor = Color.Black;
            chart.SecondaryAxis = yAxis;
            var series = new ColumnSeries();
            series.ColorModel.ColorPalette = ChartColorPalette.Natural;
            series.ItemsSource = rmv._PeakData;
            series.XBindingPath = "XValue";
            series.YBindingPath = "YValue";
            series.TooltipEnabled = true;
            series.EnableAnimation = true;
            series.Color = Color.ParseColor(rmv.ModelColor);
            series.DataMarker.ShowLabel = true;
            chart.Series.Add(series);
            return chart;
        }

        protected override BTDsConfig LockSensor()
        {
            Console.WriteLine("Lock Sensor");
            // Set the emg modes of every selected trigno BT sensor
            var config = new DelsysAPI.Utils.TrignoBt.TrignoBTConfig()
            {
                EOS = DelsysAPI.Utils.TrignoBt.EmgOrSimulate.Emg
            };
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new DelsysAPI.Utils.TrignoBt.TrignoBTConfig
            {
                EOS = DelsysAPI.Utils.TrignoBt.EmgOrSimulate.Emg
            };


            var btconfig = new BTDsConfig();
            btconfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;
            if(Instance._SummaryTemplate._TriggerList == null || Instance._SummaryTemplate._TriggerList.Count == 0)
            {
                throw new Exception("No Trigger is selected");
            }
            var componentPairList = Instance._SummaryTemplate._TriggerList
                .GroupBy(t => t.InputSensorID).Select(z => new
                {
                    key = z.Key,
                    typelist = z.Select(k => k.InputChannelType).ToList()
                });
            var trignoInfoPairList = Instance._SummaryTemplate._TriggerList
            .Select(t => t.TrignoTriggerInfo)
            .Distinct()
            .GroupBy(m => m.TriggerSensorID)
            .Select(k => new
            {
                key = k.Key,
                typelist = k.Select(z => z.TriggerChannelType).Distinct().ToList()
            });

            var grouped = componentPairList.Concat(trignoInfoPairList).GroupBy(t => t.key).Select(z => new { key = z.Key, typelist = z.SelectMany(t => t.typelist).Distinct() });

            foreach (var item in grouped)
            {
                if(item.typelist.Contains(TransformChannelTypes.EMG) && item.typelist.Contains(TransformChannelTypes.RMS))
                {
                    throw new Exception("Not supported");
                }
                var somecomp = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.Id == item.key).FirstOrDefault();
                if (somecomp.SensorConfiguration == null)
                {
                    throw new Exception("No available configuraion");
                }
                bool hasImu = item.typelist.Contains(TransformChannelTypes.ACC) || item.typelist.Contains(TransformChannelTypes.GYRO) || item.typelist.Contains(TransformChannelTypes.MAG);
                string modedefine = null;
                if (item.typelist.Contains(TransformChannelTypes.EMG) && item.typelist.ToList().Count == 1)
                {
                    modedefine = "EMG, 1KHz";
                }
                else if (item.typelist.Contains(TransformChannelTypes.RMS) && item.typelist.ToList().Count == 1)
                {
                    modedefine = "EMG RMS";
                }
                else if (item.typelist.Contains(TransformChannelTypes.EMG) && hasImu)
                {
                    modedefine = "EMG+IMU,ACC:+/-16g,GYRO:+/-2000dps";
                }
                else if (item.typelist.Contains(TransformChannelTypes.RMS) && hasImu)
                {
                    modedefine = "EMG RMS+IMU,ACC:+/-16g,GYRO:+/-2000dps";
                }
                else if (hasImu)
                {
                    modedefine = "IMU,ACC:+/-16g,GYRO:+/-2000dps";
                }
                else
                {
                    throw new Exception("Not supported");
                }
                var sensor= Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                sensor.SensorMode = modedefine;
                somecomp.SensorConfiguration.SelectSampleMode(sensor.SensorMode);

                somecomp.SensorConfiguration.SetGPIO(sensor.SensorGPIO);
            }

            foreach (var somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected))
            {
                if (somecomp.SensorConfiguration == null)
                {
                    throw new Exception("No available configuraion");
                }
                var innerSensorItem = Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                somecomp.SensorConfiguration.SelectSampleMode(innerSensorItem.SensorMode);
                somecomp.SensorConfiguration.SetGPIO(innerSensorItem.SensorGPIO);

            }
            return btconfig;
        }

        protected override void GeneratePlotModel()
        {
            mDataLineDictionary = new Dictionary<Guid, DelsysPlot.AndroidPlot.Abstraction.IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();

            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();
            mRepeatViewModelList = new List<CycleViewModel>();
            mRepeatViewModelList.Clear();
            int j = 0;


            int count = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count;
            if (count==0)
            {
                OnOffCycleViewModel noSensorModel = new OnOffCycleViewModel(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), 1.0, 1.0, "No Sensor", 0f, 1f, 1, 0f, 1f, 1f, string.Format("#{0:X}", Color.Yellow.ToArgb()), false, 0f);
                mRepeatViewModelList.Add(noSensorModel);
                _SelectedRVM = mRepeatViewModelList[0];
                return;
            }

            Dictionary<Guid, List<TrignoChannel>> groupedChannelDic =
            mActivity.mOuputChannelDict.Values.GroupBy(x => x.ParentGuid).ToDictionary(t => t.Key, t => t.ToList());

            List<List<TrignoChannel>> groupedChannelList = groupedChannelDic.OrderBy(x => Instance.SensorList.First(t => t.SensorID.Equals(x.Key)).SensorIndex)
                .Select(p => p.Value).ToList();

            foreach (var sensorgroup in groupedChannelList)
            {
                var parentSensor = Instance.SensorList.First(t => t.SensorID.Equals(sensorgroup[0].ParentGuid));

                Dictionary<TrignoChannelTypes, List<TrignoChannel>> smallGroup =
                (from r in sensorgroup
                 group r by r.Type into g
                 select g).ToDictionary(t => t.Key, t => t.ToList());


                if (!smallGroup.ContainsKey(TrignoChannelTypes.RMS) || !smallGroup.ContainsKey(TrignoChannelTypes.Trigger))
                {
                    throw new Exception("Not supported plotmodel");
                }
                List<TrignoChannel> rmsChannelGroup = smallGroup[TrignoChannelTypes.RMS];

                List<TrignoChannel> channelGroup = smallGroup[TrignoChannelTypes.Trigger];
                

                for (int i = 0; i < rmsChannelGroup.Count; i++)
                {
                    var channel = channelGroup[i];
                    OnOffCycleViewModel tmpModel = new OnOffCycleViewModel(Guid.NewGuid(), rmsChannelGroup[i].ChannelGuid, channel.ChannelGuid, rmsChannelGroup[i].Frequency, channel.Frequency, rmsChannelGroup[i].ChannelName, (float)rmsChannelGroup[i].MinValue,(float) rmsChannelGroup[i].MaxValue, 5, 0, 1, 1000, string.Format("#{0:X}", _ColorSet[j % _ColorSet.Count].ToArgb()), false, 0f);
                    tmpModel.DataMarkerStop -= Rvm_DataMarkerStop;
                    tmpModel.DataMarkerStop += Rvm_DataMarkerStop;
                    tmpModel.DataMarkerStart -= Rvm_DataMarkerStart;
                    tmpModel.DataMarkerStart += Rvm_DataMarkerStart;
                    mRepeatViewModelList.Add(tmpModel);
                    j++;
                }
            }
            _SelectedRVM = mRepeatViewModelList[0];
        }

        private void Rvm_DataMarkerStart(object sender, DataMarkerStartEventArgs e)
        {
            if (_StripLineDict.ContainsKey(e.ID))
            {
                _StripLineDict[e.ID] = new NumericalStripLine();
                _StripLineDict[e.ID].Start = e.StartPoint;
                _StripLineDict[e.ID].Width = 2;
            }
            else
            {
                _StripLineDict.Add(e.ID, new NumericalStripLine());
                _StripLineDict[e.ID].Start = e.StartPoint;
                _StripLineDict[e.ID].Width = 2;
            }
            
            var realtimeChart = _RealtimeChartDict[e.ID];
            var xAxis = realtimeChart.PrimaryAxis as NumericalAxis;
            xAxis.StripLines.Add(_StripLineDict[e.ID]);
        }

        private void Rvm_DataMarkerStop(object sender, DataMarkerStopEventArgs e)
        {
            if (_SelectedRVM.ID.Equals(e.ID))
            {
                UpdateRepeatChart(_RepeatLineChart, _SelectedRVM);
            }
            _StripLineDict[e.ID] = null;
        }

        private void UpdateRealTimeChart(SfChart chart, double start, double end)
        {
            var dataMark = new NumericalStripLine();
            dataMark.Start = start;
            dataMark.Width = end - start;
            var xAxis = chart.PrimaryAxis as NumericalAxis;
            xAxis.StripLines.Add(dataMark);
        }

        private void UpdateRepeatChart(SfChart chart, CycleViewModel rvm)
        {
            if (chart.Series.Count > 5)
            {
                chart.Series.RemoveAt(0);
            }
            if (rvm._PlotQueue.Peek() != null)
            {
                //Update Feature Chart
                FastLineSeries series = new FastLineSeries();
                series.Color = Color.Argb(128,220, 220, 220);
                series.ItemsSource = rvm._PlotQueue.Dequeue();
                series.XBindingPath = "XValue";
                series.YBindingPath = "YValue";
                series.EnableAnimation = true;
                chart.Series.Add(series);
            }
            if (_AverageSeries==null)
            {
                FastLineSeries lineSeries = new FastLineSeries();
                lineSeries.Color = Color.ParseColor(rvm.ModelColor);
                lineSeries.ItemsSource = rvm._AverageData;
                lineSeries.XBindingPath = "XValue";
                lineSeries.YBindingPath = "YValue";
                lineSeries.EnableAnimation = true;
                chart.Series.Add(lineSeries);
                _AverageSeries = lineSeries;
            }
            else if (_AverageSeries!=null)
            {
                chart.Series.Remove(_AverageSeries);
                FastLineSeries lineSeries = new FastLineSeries();
                lineSeries.Color = Color.ParseColor(rvm.ModelColor);
                lineSeries.ItemsSource = rvm._AverageData;
                lineSeries.XBindingPath = "XValue";
                lineSeries.YBindingPath = "YValue";
                lineSeries.EnableAnimation = true;
                chart.Series.Add(lineSeries);
                _AverageSeries = lineSeries;
            }
        }

        private void TmpModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            var sensorItem = Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
            sensorItem.MVCRatio = e.Ratio;
        }


        public override void InvalidateFragment(TransformData[] someData)
        {
            if (mDataIndex >= X_Max)
            {
                AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);
                foreach (OnOffCycleViewModel rvm in mRepeatViewModelList)
                {
                    var tmparc = rvm.ObservableDataSeries;
                    var newindex = tmparc.Index;
                    rvm.ObservableDataSeries = new ObservableSummarySeries(tmparc.SeriesKey, tmparc.SeriesTag, tmparc.ParentModelName, tmparc.SeriesFrequency, tmparc.IsTarget, tmparc.Target, tmparc.TargetRatio, tmparc.GainFactor);
                    rvm.ObservableDataSeries.Index = newindex;
                }
                CreateRealTimeCharts();
            }
            else
            {
                X_Current = mDataIndex;
            }

            foreach (OnOffCycleViewModel model in mRepeatViewModelList)
            {
                // Find target data
                var targetdata = someData.Where(t => t.Id.Equals(model.SourceID)).FirstOrDefault().Data;
                var comparedata = someData.Where(t => t.Id.Equals(model.RefID)).FirstOrDefault().Data;
                if (targetdata == null || comparedata == null)
                {
                    throw new Exception("Incompatible Mode");
                }

                List<SummaryDataPoint> targetpointlist = new List<SummaryDataPoint>();
                for (int i = 0; i < targetdata.Count; i++)
                {
                    SummaryDataPoint sp = new SummaryDataPoint(model.SourceIndex / model.SourceFrequency, targetdata[i]);
                    model.SourceIndex += 1;
                    mDataIndex = (float)(model.SourceIndex / model.SourceFrequency);
                    targetpointlist.Add(sp);
                }

                List<SummaryDataPoint> referpointlist = new List<SummaryDataPoint>();
                for (int i = 0; i < comparedata.Count; i++)
                {
                    SummaryDataPoint sp = new SummaryDataPoint(model.RefIndex / model.RefFrequency, comparedata[i]);
                    model.RefIndex += 1;
                    referpointlist.Add(sp);
                }

                
                model.ReadData(targetpointlist, referpointlist);
                
            }

            foreach (var markLine in _StripLineDict.Values)
            {
                if (markLine != null)
                {
                    markLine.Width = X_Current - markLine.Start;
                }
            }
        }

        private void MHomeButton_Click(object sender, EventArgs e)
        {
            Console.WriteLine("home Button in LinePlotFragment clicked");
            if (mStartFlag)
            {

                Toast.MakeText(global::Android.App.Application.Context, Resources.GetString(Resource.String.PLEASE_STOP_FIRST), ToastLength.Long).Show();
            }
        }

    }
}
