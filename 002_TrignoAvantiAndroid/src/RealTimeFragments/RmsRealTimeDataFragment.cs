/*
 * Configures the selected sensors for RMS sampling, builds one line chart per RMS channel plus a
 * column chart and two percentage tables, and feeds incoming data batches into them. LockSensor
 * sets each selected sensor's sample mode from its type code. GeneratePlotModel turns the
 * activity's output channels into plot models, series and peak/mean channels, all keyed by channel
 * Guid. AddPlotViewWrapper builds charts and tables from that state, so it needs GeneratePlotModel
 * to have run first. InvalidateFragment needs both, since it uses _BarChart and the label
 * dictionaries. For each batch it routes samples by channel Guid, scales and time-stamps them,
 * rebuilds the charts when X passes X_Max, and refreshes the percentage labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using DelsysAPI.Components;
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
using VelleRel.TrignoSummary;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using Color = Android.Graphics.Color;
using Application = Android.App.Application;

namespace TrignoAvantiAndroid.RealTimeFragments
{
    public class RmsRealTimeDataFragment : BaseRealTimeDataFragment
    {
        private readonly object DataTransmitLock = new object();
        #region Class View Widget
        //==============================Exist Plot================================

        /// <summary>
        /// Add Actual mPlotViewWrapper
        /// </summary>
        private LinearLayout mPlotViewWrapperContainerLayout;
        /// <summary>
        /// Cleared and refilled with a newly built column chart each time AddPlotViewWrapper runs.
        /// </summary>
        private LinearLayout _BarLayout;
        /// <summary>
        /// Holds the Peak and Mean ratio tables that CreateMetricsBox rebuilds from scratch on each
        /// call.
        /// </summary>
        private LinearLayout _MetricsLayout;

        /// <summary>
        /// Maps each plot model ID to the line chart drawing it. The whole dictionary is replaced
        /// in AddPlotViewWrapper and again when InvalidateFragment rebuilds the charts at the end
        /// of the X window.
        /// </summary>
        private Dictionary<Guid, SfChart> mRealTimeSfChartDict;
        /// <summary>
        /// Recreated in GeneratePlotModel with one PeakMeanChannel per RMS channel.
        /// InvalidateFragment passes every data batch to it through ReadData, and it supplies the
        /// column chart data and the peak and mean values behind the percentage labels.
        /// </summary>
        private PeakMeanViewModel _PeakMeanViewModel;

        /// <summary>
        /// The column chart currently on screen. InvalidateFragment suspends and resumes its series
        /// notifications in cycles of 100 calls.
        /// </summary>
        private SfChart _BarChart;
        private SfChart _Peakpiechart;
        private SfChart _Meanpiechart;

        /// <summary>
        /// Channel Guid to the TextView showing that channel's share of the summed peak. Keys come
        /// from _PeakMeanViewModel._ChannelDict, so the update methods can index it with the same
        /// keys.
        /// </summary>
        private Dictionary<Guid, TextView> _PeakValueRatioTextDict;
        private Dictionary<Guid, TextView> _MeanValueRatioTextDict;


        //==============================Exist Plot================================
        #endregion

        #region Member variable. 
        private int numHeight;
        /// <summary>
        /// Every chart line and table label picks its colour as index % _ColorSet.Count, so colours
        /// repeat once there are more channels than palette entries.
        /// </summary>
        private List<Color> _ColorSet = new ChartColorModel(ChartColorPalette.Metro).GetColors(ChartColorPalette.Metro);
        private int width;
        /// <summary>
        /// Each line chart is given height 0 and this layout weight, so the charts split the
        /// container height equally.
        /// </summary>
        private float weight = 1f;
        /// <summary>
        /// The average line currently on the repeat chart. UpdateRepeatChart removes it before
        /// adding its replacement, so at most one average line is shown.
        /// </summary>
        private FastLineSeries _AverageSeries;
        #endregion

        #region Delegate Event

        /// <summary>
        /// Raised from OnResume and whenever OnHiddenChanged reports that the fragment became
        /// visible again.
        /// </summary>
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        #endregion

        #region Override Function
        /// <summary>
        /// Read by MStartButton_Click. While it is false, start and stop are refused and a toast
        /// asks the user to connect a sensor.
        /// </summary>
        public override bool mAvailableFlag
        {
            get;
            set;
        }

        protected override TopActivity mActivity
        {
            get;
            set;
        }
        public override string MajorFragmentTag
        {
            get
            {
                return Tag;
            }
        }
        /// <summary>
        /// Static, so every instance shares it. It is overwritten with the host activity's package
        /// name on each attach.
        /// </summary>
        private static string PACKAGE_NAME;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // The host must be a TopActivity, otherwise this cast throws InvalidCastException.
            // Later code reads mOuputChannelDict from it.
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }


        /// <summary>
        /// Counts InvalidateFragment calls since the column chart's notifications were last
        /// suspended. At 0 they are suspended, and at 100 they are resumed and the counter returns
        /// to 0.
        /// </summary>
        private int suspendloop;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            //拿到對應的view,並且對view底下的Widget進行相關操作
            View RmsFragmentView = inflater.Inflate(Resource.Layout.RmsRealTimeDataFragment, container, false);
            // The three layout lookups must come before the plot-building code runs, because
            // AddPlotViewWrapper and CreateMetricsBox write straight into these containers.
            mPlotViewWrapperContainerLayout = RmsFragmentView.FindViewById<LinearLayout>(Resource.Id.RealTimePlotFrameLayout);
            _BarLayout = RmsFragmentView.FindViewById<LinearLayout>(Resource.Id.BarLayout);
            _MetricsLayout = RmsFragmentView.FindViewById<LinearLayout>(Resource.Id.LayoutMetric);

            RelativeLayout tmpRelativeLayout = RmsFragmentView.FindViewById<RelativeLayout>(Resource.Id.ButtonArea);
            CreateMenuButton(mActivity, tmpRelativeLayout);


            // Every new view starts with an X window of 0 to 10, the same values ResetPlotXaxis
            // restores.
            X_Min = 0;
            X_Range = 10;
            X_Max = 10;

            SelfCheck();
            UpdateUI();

            // The fragment itself handles touches on the whole root view.
            RmsFragmentView.SetOnTouchListener(this);

            return RmsFragmentView;
        }

        public override void OnResume()
        {
            base.OnResume();
            ShowFragment?.Invoke(this, new OnShowFragmentEventArgs(this));
        }

        /// <summary>
        /// Puts the X window back to 0 to 10, as OnCreateView does, and also resets the current X
        /// position to 0.
        /// </summary>
        protected override void ResetPlotXaxis()
        {
            X_Min = 0;
            X_Max = 10;
            X_Range = 10;
            X_Current = 0;
        }


        /// <summary>
        /// Toggles plotting: it stops if mStartFlag is set and starts otherwise, but only when
        /// mAvailableFlag allows it.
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

                return;
            }
            // Reached only when no sensor is available, because both branches above return first.
            Toast.MakeText(Application.Context, Resources.GetString(Resource.String.connect_to_sensor), ToastLength.Long).Show();
        }


        /// <summary>
        /// When Java Homebutton switch fragment will trigger it
        /// </summary>
        /// <param name="hidden"></param>
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);

            // Hiding raises HideFragment only. Showing raises ShowFragment and then reruns
            // SelfCheck and UpdateUI, the same pair OnCreateView calls.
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
        }


        #endregion

        #region If you want to add Custom View Or modify RealtimeFragment Layout
        /// <summary>
        /// Rebuilds every view from the current models: the column chart from _PeakMeanViewModel,
        /// one line chart per entry of mPlotModelDictionary over X_Min to X_Max, then the metrics
        /// tables. Both models must already be filled by GeneratePlotModel.
        /// </summary>
        protected override void AddPlotViewWrapper()
        {
            mPlotViewWrapperContainerLayout.RemoveAllViews();
            mRealTimeSfChartDict = new Dictionary<Guid, SfChart>();
            mRealTimeSfChartDict.Clear();


            _BarLayout.RemoveAllViews();
            // A new column chart is created on each rebuild, so _BarChart always refers to the one
            // in the layout. InvalidateFragment suspends and resumes notifications on that chart.
            _BarChart = CreateBarChart(mActivity,_PeakMeanViewModel);

            _BarLayout.AddView(_BarChart);

            int index = 0;
            foreach (PlotModel model in mPlotModelDictionary.Values)
            {
                // The color index follows the model order and wraps around when there are more
                // models than palette colors.
                SfChart tmpSfChart = CreateChart(mActivity, model, X_Min, X_Max, _ColorSet[index % _ColorSet.Count]);
                mPlotViewWrapperContainerLayout.AddView(tmpSfChart);
                // Add throws on a duplicate ID. GeneratePlotModel gives every model a new Guid, so
                // duplicates do not arise from it.
                mRealTimeSfChartDict.Add(model.ID, tmpSfChart);
                index++;
            }
            // The tables are built last. They replace both label dictionaries, which
            // UpdateLatestMetrics then indexes by channel Guid.
            CreateMetricsBox(mActivity, _MetricsLayout, _PeakMeanViewModel);

        }

        /// <summary>
        /// Clears the container and builds a Peak table and then a Mean table, each with one row
        /// per channel holding the channel name and a value label in that channel's palette colour.
        /// Each value label is stored under its channel Guid so the update methods can rewrite its
        /// text. With no channels, only the two headings appear.
        /// </summary>
        private void CreateMetricsBox(Context context, LinearLayout container, PeakMeanViewModel pvm)
        {
            container.RemoveAllViews();
            _PeakValueRatioTextDict = new Dictionary<Guid, TextView>();
            _PeakValueRatioTextDict.Clear();
            _MeanValueRatioTextDict = new Dictionary<Guid, TextView>();
            _MeanValueRatioTextDict.Clear();

            TextView PeakTitle = new TextView(context);
            PeakTitle.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            PeakTitle.Text = Resources.GetString(Resource.String.Title_Peak);
            PeakTitle.TextSize = 20;
            PeakTitle.SetTextColor(Color.Black);

            TableLayout PeakTable = new TableLayout(context);
            TableLayout.LayoutParams tableParams = new TableLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            TableRow.LayoutParams rowParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            PeakTable.LayoutParameters = tableParams;
            // Column 1, the value column, stretches to fill the row. Together with right gravity
            // on the value text, this pushes the percentages to the right edge.
            PeakTable.SetColumnStretchable(1, true);
            int index = 0;
            // Every row starts with an equal share. For example, 4 channels give 1/4 = 0.25, shown
            // as "25%" until UpdateLatestMetrics replaces it.
            float tmppercent = 1.0f / pvm._ChannelDict.Count;
            string tmpvalue = (tmppercent * 100) + "%";
            foreach (KeyValuePair<Guid, PeakMeanChannel> item in pvm._ChannelDict)
            {
                TableRow tableRow = new TableRow(context);
                tableRow.LayoutParameters = rowParams;
                TextView channelNametv = new TextView(context);
                channelNametv.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                channelNametv.Text = item.Value.ChannelName;
                // The row position picks the colour, so the first channel uses _ColorSet[0], the
                // second _ColorSet[1], and so on, wrapping at the palette size.
                channelNametv.SetTextColor(_ColorSet[index % _ColorSet.Count]);
                channelNametv.TextSize = 20;
                channelNametv.SetPadding(10, 2, 2, 2);

                TextView valuetv = new TextView(context);
                valuetv.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                valuetv.Text = tmpvalue;

                valuetv.SetTextColor(_ColorSet[index % _ColorSet.Count]);
                valuetv.TextSize = 20;
                valuetv.TextAlignment = TextAlignment.TextStart;
                valuetv.Gravity = GravityFlags.Right;
                valuetv.SetPadding(2, 2, 10, 2);

                tableRow.AddView(channelNametv);
                tableRow.AddView(valuetv);
                PeakTable.AddView(tableRow);

                // Dictionary.Add throws on a repeated key. The keys come straight from
                // _ChannelDict, so each one is unique.
                _PeakValueRatioTextDict.Add(item.Key, valuetv);
                index++;
            }
            // A horizontal wrapper centres the title and leaves 15 px below it before the table.
            LinearLayout PeakHeadingContainer = new LinearLayout(context);
            PeakHeadingContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            PeakHeadingContainer.Orientation = Orientation.Horizontal;
            PeakHeadingContainer.SetGravity(GravityFlags.Center);
            PeakHeadingContainer.AddView(PeakTitle);
            PeakHeadingContainer.SetPadding(0, 0, 0, 15);


            LinearLayout PeakBoxContainer = new LinearLayout(context);
            PeakBoxContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            PeakBoxContainer.Orientation = Orientation.Vertical;
            PeakBoxContainer.AddView(PeakTable);

            // The order of these AddView calls sets the vertical order: Peak heading, Peak table,
            // then the Mean heading and table added below.
            container.AddView(PeakHeadingContainer);
            container.AddView(PeakBoxContainer);



            TextView MeanTitle = new TextView(context);
            MeanTitle.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            MeanTitle.Text = Resources.GetString(Resource.String.Title_Mean);
            MeanTitle.TextSize = 20;
            MeanTitle.SetTextColor(Color.Black);

            TableLayout MeanTable = new TableLayout(context);
            TableLayout.LayoutParams meantableParams = new TableLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            TableRow.LayoutParams meanrowParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            MeanTable.LayoutParameters = meantableParams;
            MeanTable.SetColumnStretchable(1, true);
            // Resetting the index lets each Mean row reuse the colour its channel got in the Peak
            // table.
            index = 0;
            foreach (KeyValuePair<Guid, PeakMeanChannel> item in pvm._ChannelDict)
            {
                TableRow tableRow = new TableRow(context);
                tableRow.LayoutParameters = meanrowParams;
                TextView channelNametv = new TextView(context);
                channelNametv.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                channelNametv.Text = item.Value.ChannelName;
                channelNametv.SetTextColor(_ColorSet[index % _ColorSet.Count]);
                channelNametv.TextSize = 20;
                channelNametv.SetPadding(10, 2, 2, 2);

                TextView valuetv = new TextView(context);
                valuetv.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                valuetv.Text = tmpvalue;

                valuetv.SetTextColor(_ColorSet[index % _ColorSet.Count]);
                valuetv.TextSize = 20;
                valuetv.TextAlignment = TextAlignment.TextStart;
                valuetv.Gravity = GravityFlags.Right;
                valuetv.SetPadding(2, 2, 10, 2);

                tableRow.AddView(channelNametv);
                tableRow.AddView(valuetv);
                MeanTable.AddView(tableRow);

                _MeanValueRatioTextDict.Add(item.Key, valuetv);
                index++;
            }
            LinearLayout MeanHeadingContainer = new LinearLayout(context);
            MeanHeadingContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            MeanHeadingContainer.Orientation = Orientation.Horizontal;
            MeanHeadingContainer.SetGravity(GravityFlags.Center);
            MeanHeadingContainer.AddView(MeanTitle);
            MeanHeadingContainer.SetPadding(0, 0, 0, 15);


            LinearLayout MeanBoxContainer = new LinearLayout(context);
            MeanBoxContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            MeanBoxContainer.Orientation = Orientation.Vertical;
            MeanBoxContainer.AddView(MeanTable);

            container.AddView(MeanHeadingContainer);
            container.AddView(MeanBoxContainer);

        }
        /// <summary>
        /// Builds only the Mean table, the same way the second half of CreateMetricsBox does. It
        /// clears the whole container and replaces _MeanValueRatioTextDict, but leaves
        /// _PeakValueRatioTextDict as it was.
        /// </summary>
        private void CreateMeanBox(Context context, LinearLayout container, PeakMeanViewModel pvm)
        {
            container.RemoveAllViews();
            _MeanValueRatioTextDict = new Dictionary<Guid, TextView>();
            _MeanValueRatioTextDict.Clear();

            TextView MeanTitle = new TextView(context);
            MeanTitle.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            MeanTitle.Text = Resources.GetString(Resource.String.Title_Mean);
            MeanTitle.TextSize = 20;
            MeanTitle.SetTextColor(Color.Black);

            TableLayout MeanTable = new TableLayout(context);
            TableLayout.LayoutParams meantableParams = new TableLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            TableRow.LayoutParams meanrowParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            MeanTable.LayoutParameters = meantableParams;
            MeanTable.SetColumnStretchable(1, true);
            int index = 0;
            float tmppercent = 1.0f / pvm._ChannelDict.Count;
            string tmpvalue = (tmppercent * 100) + "%";
            foreach (KeyValuePair<Guid, PeakMeanChannel> item in pvm._ChannelDict)
            {
                TableRow tableRow = new TableRow(context);
                tableRow.LayoutParameters = meanrowParams;
                TextView channelNametv = new TextView(context);
                channelNametv.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                channelNametv.Text = item.Value.ChannelName;
                channelNametv.SetTextColor(_ColorSet[index % _ColorSet.Count]);
                channelNametv.TextSize = 20;
                channelNametv.SetPadding(10, 2, 2, 2);

                TextView valuetv = new TextView(context);
                valuetv.LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                valuetv.Text = tmpvalue;

                valuetv.SetTextColor(_ColorSet[index % _ColorSet.Count]);
                valuetv.TextSize = 20;
                valuetv.TextAlignment = TextAlignment.TextStart;
                valuetv.Gravity = GravityFlags.Right;
                valuetv.SetPadding(2, 2, 10, 2);

                tableRow.AddView(channelNametv);
                tableRow.AddView(valuetv);
                MeanTable.AddView(tableRow);

                _MeanValueRatioTextDict.Add(item.Key, valuetv);
                index++;
            }
            LinearLayout MeanHeadingContainer = new LinearLayout(context);
            MeanHeadingContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            MeanHeadingContainer.Orientation = Orientation.Horizontal;
            MeanHeadingContainer.SetGravity(GravityFlags.Center);
            MeanHeadingContainer.AddView(MeanTitle);
            MeanHeadingContainer.SetPadding(0, 0, 0, 15);


            LinearLayout MeanBoxContainer = new LinearLayout(context);
            MeanBoxContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
            MeanBoxContainer.Orientation = Orientation.Vertical;
            MeanBoxContainer.AddView(MeanTable);

            container.AddView(MeanHeadingContainer);
            container.AddView(MeanBoxContainer);
        }

        /// <summary>
        /// Converts a dimension resource ID into whole pixels for the given context's display.
        /// </summary>
        private int getDimensionPixelSize(Context con, int id)
        {
            return con.Resources.GetDimensionPixelSize(id);
        }
        /// <summary>
        /// Builds a line chart for one plot model. X is fixed to min..max, Y is titled in mV, and
        /// each data series becomes a FastLineSeries in the given colour bound to its points'
        /// XValue and YValue. When the model has exactly one series with a target above 1e-6, the Y
        /// labels are shown as percentages. Zoom and pan is the only behaviour left on the chart.
        /// </summary>
        public SfChart CreateChart(Context context, PlotModel pm, float min, float max, Color color)
        {
            SfChart chart = new SfChart(context);
            chart.SetBackgroundColor(Color.White);
            // Height 0 plus a weight lets the parent LinearLayout share its height among all the
            // line charts.
            chart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, 0, weight);
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Color.Black);

            chart.PrimaryAxis = new NumericalAxis() { Minimum = min, Maximum = max };
            NumericalAxis numericalAxis = new NumericalAxis();
            chart.SecondaryAxis = numericalAxis;
            numericalAxis.Title.Text = "EMG RMS(mV)";
            numericalAxis.Title.TextColor = Color.Black;
            foreach (IPlotDataSeries series in pm.SeriesDictionary.Values)
            {
                // The series object itself is the items source, so points that InvalidateFragment
                // later adds through ReadFastData go to the collection this chart is bound to.
                IEnumerable<FastDataPoint> point = series;
                FastLineSeries signalseries = new FastLineSeries
                {
                    ItemsSource = point,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = true,
                    Color = color
                };
                chart.Series.Add(signalseries);
                // The title is overwritten on every pass, so a model with several series shows the
                // last one's tag.
                chart.Title.Text = series.SeriesTag;
            }
            // These checks use the same test InvalidateFragment uses to divide samples by Target,
            // so Y values here are ratios to the target and the label handler turns them into
            // percentages.
            if (pm.SeriesDictionary.Count == 1)
            {
                if (pm.SeriesDictionary.First().Value.IsTarget)
                {
                    if (pm.SeriesDictionary.First().Value.Target > 0.000001)
                    {
                        // Removing before adding keeps the handler attached at most once, even if
                        // this path runs again for the same axis.
                        chart.SecondaryAxis.LabelCreated -= SecondaryAxis_LabelCreated;
                        chart.SecondaryAxis.LabelCreated += SecondaryAxis_LabelCreated;
                    }
                }
            }
            chart.Behaviors.Clear();
            chart.Behaviors.Add(new ChartZoomPanBehavior());
            return chart;
        }

        /// <summary>
        /// Parses each Y label as a float and multiplies it by 100, so "0.5" becomes "50%". If
        /// parsing fails, oriFloat stays 0 and the label reads "0%".
        /// </summary>
        private void SecondaryAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            string tmpvalue = e.AxisLabel.LabelContent.ToString();
            float oriFloat;
            float.TryParse(tmpvalue, out oriFloat);
            e.AxisLabel.LabelContent = (oriFloat * 100) + "%";
        }
        /// <summary>
        /// Forces the manager into EMG mode, sizes a BTDsConfig by the total component count, then
        /// gives each selected sensor an RMS sample mode chosen by its type code plus the GPIO
        /// setting from its SensorItem. It throws if a selected sensor has no configuration. It
        /// shows a toast and returns null on an unlisted type code, leaving any sensors already
        /// handled in this loop configured.
        /// </summary>
        protected override BTDsConfig LockSensor()
        {
            #region lockSensor
            Console.WriteLine("Lock Sensor");

            // Only the first pipeline is configured. Every later lookup in this class also goes
            // through PipelineIds[0].
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig() { EOS = EmgOrSimulate.Emg };

            BTDsConfig TrignoDsConfig = new BTDsConfig();

            // Counts every component of the manager, selected or not, while the loop below touches
            // only the selected ones.
            TrignoDsConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;

            //對被選擇到的Sensor進行針對性裝置設定
            foreach (SensorTrignoBt somecomp in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected))
            {
                if (somecomp.SensorConfiguration==null)
                {
                    throw new Exception("No available configuraion");
                }
                // Each selected component needs a SensorItem with the same ID. Without one,
                // mSensorItem is null and the SetGPIO call below throws NullReferenceException.
                SensorItem mSensorItem = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(s => s.SensorID.Equals(somecomp.Id));
                //對每個sensor進行使用者在ui選擇的configuraion配置
                if (somecomp.Properties.SensorType.Equals("14") || somecomp.Properties.SensorType.Equals("18") || somecomp.Properties.SensorType.Equals("24") || somecomp.Properties.SensorType.Equals("19"))
                {
                    somecomp.SensorConfiguration.SelectSampleMode("EMG RMS");
                }
                else if (somecomp.Properties.SensorType.Equals("16") || somecomp.Properties.SensorType.Equals("17"))
                {
                    somecomp.SensorConfiguration.SelectSampleMode("EMG RMS x4");
                }
                else if (somecomp.Properties.SensorType.Equals("20"))// FSR X4
                {
                    somecomp.SensorConfiguration.SelectSampleMode("FSR RMS x4");
                }
                else if (somecomp.Properties.SensorType.Equals("25"))// Analog x4
                {
                    somecomp.SensorConfiguration.SelectSampleMode("Analog RMS x4");
                }
                else if (somecomp.Properties.SensorType.Equals("21"))
                {
                    somecomp.SensorConfiguration.SelectSampleMode("EKG RMS");
                }
                else if (somecomp.Properties.SensorType.Equals("27") || somecomp.Properties.SensorType.Equals("28"))
                {
                    somecomp.SensorConfiguration.SelectSampleMode("EMG RMS x2");
                }
                else
                {
                    Toast.MakeText(mActivity, Resource.String.sensoroptionerr, ToastLength.Long).Show();
                    // Returning null stops the loop, so selected sensors after this one are
                    // neither given a mode nor a GPIO setting.
                    return null;
                }

                // Applies the GPIO choice stored on the matching SensorItem once the sample mode
                // is set.
                somecomp.SensorConfiguration.SetGPIO(mSensorItem.SensorGPIO);

            }

            return TrignoDsConfig;

            #endregion
        }

        /// <summary>
        /// 內圈起手Generate 包括DataSeries 以及PlotModels
        /// </summary>
        protected override void GeneratePlotModel()
        {
            ChartType point = ChartType.Line;
            //Clear!!! pre-exist PlotModel!!!
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            mPlotModelDictionary.Clear();
            mDataLineDictionary.Clear();




            // A new view model on each call drops channels from any earlier run. SetMin and SetMax
            // below then change its range once for each sensor group.
            _PeakMeanViewModel = new PeakMeanViewModel(Guid.NewGuid(), "PeakMeanModel", 0f, 0.006f, 1000, false);

            // Only sensors in the Selected state are counted here, but the channels below come
            // from the activity's output channel dictionary.
            int numSensorSelected = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count;

            // With nothing selected, a single placeholder model with no series is stored and the
            // method returns. _PeakMeanViewModel is then left with no channels.
            if (numSensorSelected == 0)
            {
                // should never happen
                PlotModel tmp = new PlotModel(Guid.NewGuid(), Guid.NewGuid(), DataFormat.New, "No SensorNo RMS", point, true);
                mPlotModelDictionary.Add(tmp.ID, tmp);
                return;
            }



            // Groups output channels by their parent sensor Guid, then orders the groups by each
            // sensor's SensorIndex so charts appear in that order. First throws if a channel's
            // parent has no SensorItem.
            var sensorgroup = mActivity.mOuputChannelDict.Values.GroupBy(x => x.ParentGuid).ToDictionary(t => t.Key, t => t.ToList());
            var sensorgroups = sensorgroup.OrderBy(x => TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Key)).SensorIndex).Select(p => p.Value).ToList();//可以抽取出Sensor 同一個ID的channel
            //Generate PlotModel
            foreach (var sensorgp in sensorgroups)
            {
                SensorItem tmpSensor = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(sensorgp[0].ParentGuid));
                // Splits one sensor's channels by type. Only RMS channels are plotted, and a
                // sensor with none throws "Not Supported", which ends the whole build.
                var channelgroup = sensorgp.GroupBy(r => r.Type).ToDictionary(t => t.Key, t => t.ToList());
                if (channelgroup.ContainsKey(TrignoChannelTypes.RMS))
                {
                    var dataChannel = channelgroup[TrignoChannelTypes.RMS];
                    // The highest MaxValue and lowest MinValue across this sensor's RMS channels
                    // become the view model's range.
                    double maxrange = dataChannel.Select(t => t.MaxValue).Max();
                    double minrange = dataChannel.Select(t => t.MinValue).Min();


                    _PeakMeanViewModel.SetMax((float)maxrange);
                    _PeakMeanViewModel.SetMin((float)minrange);

                    // Each RMS channel gets its own PlotModel holding one series, plus a matching
                    // PeakMeanChannel under the same channel Guid.
                    for (int i = 0; i < dataChannel.Count; i++)//update data to model (whole channelgroup) 
                    {
                        DataFormat tmpDataFormat = DataFormat.BavgRMS;
                        bool isTarget = false;
                        float gainfactor = 1.0f;
                        string addstring = string.Empty;


                        // The format comes from the channel's MaxValue: within 0.0001 of 0.0055 it
                        // is SmallRMS, within 0.0001 of 0.012 it is LargeRMS, and otherwise it
                        // stays BavgRMS. For example, a MaxValue of 0.0055 gives SmallRMS.
                        if (Math.Abs(dataChannel[i].MaxValue - 5.5 / 1000.0) < 0.0001)
                        {
                            tmpDataFormat = DataFormat.SmallRMS;
                        }
                        else if (Math.Abs(dataChannel[i].MaxValue - 12.0 / 1000.0) < 0.0001)
                        {
                            tmpDataFormat = DataFormat.LargeRMS;
                        }

                        isTarget = tmpSensor.IsTarget;
                        // InvalidateFragment multiplies every sample by this gain, so a raw value
                        // of 0.0021 is plotted as 2.1.
                        gainfactor = 1000;
                        addstring = "RMS";

                        PlotModel someModel = new PlotModel( Guid.NewGuid(), tmpSensor.SensorID, tmpDataFormat, dataChannel[i].ParentName + " " + addstring, point, true);
                        // Unsubscribing first keeps a single handler on this model, so a ratio
                        // change is copied to its SensorItem once.
                        someModel.OnTargetRatioChange -= TmpModel_OnTargetRatioChange;
                        someModel.OnTargetRatioChange += TmpModel_OnTargetRatioChange;
                        double targetvalue = 0.0;
                        string sensorType = tmpSensor.Sensor.Properties.SensorType;
                        // Single-channel type codes use TargetMVC1 for every channel. The listed
                        // multi-channel codes pick TargetMVC1 to TargetMVC4 by channel position,
                        // and a position of 4 or more keeps 0. Any other code gets 0. A target of
                        // 0 fails the 1e-6 test, so that channel is plotted unscaled.
                        if(sensorType.Equals("14") || sensorType.Equals("18") || sensorType.Equals("19") || sensorType.Equals("21") || sensorType.Equals("24"))
                        {
                            targetvalue = tmpSensor.TargetMVC1;
                        }
                        else if(sensorType.Equals("16") || sensorType.Equals("17") || sensorType.Equals("20") || sensorType.Equals("25") || sensorType.Equals("27") || sensorType.Equals("28"))
                        {
                            switch (i)
                            {
                                case 0:
                                    targetvalue =tmpSensor.TargetMVC1;
                                    break;
                                case 1:
                                    targetvalue = tmpSensor.TargetMVC2;
                                    break;
                                case 2:
                                    targetvalue = tmpSensor.TargetMVC3;
                                    break;
                                case 3:
                                    targetvalue = tmpSensor.TargetMVC4;
                                    break;
                                default:
                                    break;
                            }
                        
                        }
                        else
                        {
                            //the others sensor
                            targetvalue = 0;
                        }
                        // The channel Guid is the series key. InvalidateFragment finds the series
                        // by matching that key against each incoming TransformData Id, so it must
                        // match the data source's channel ID.
                        IPlotDataSeries channelModel = new ObservableSeries(dataChannel[i].ChannelGuid, someModel.SensorID, dataChannel[i].ChannelName, dataChannel[i].ParentName, (float)dataChannel[i].Frequency, isTarget, (float)targetvalue, tmpSensor.MVCRatio, gainfactor);
                        someModel.AddSeries(dataChannel[i].ChannelGuid, channelModel);

                        // Registered under the same channel Guid, so ReadData(tmpKey) in
                        // InvalidateFragment reaches this channel.
                        PeakMeanChannel tmpMaxModel = new PeakMeanChannel(dataChannel[i].ChannelGuid, dataChannel[i].ParentGuid, dataChannel[i].ChannelName, dataChannel[i].Frequency, gainfactor,2);
                        _PeakMeanViewModel.AddSeries(tmpMaxModel.ChannelID, tmpMaxModel);

                        mPlotModelDictionary.Add(someModel.ID, someModel);
                    }
                }
                else
                {
                    throw new Exception("Not Supported");
                }

            }
        }

        /// <summary>
        /// Builds the column chart with one ColumnSeries per channel bound to that channel's
        /// BarData. The legend at the bottom scrolls on overflow and toggles series visibility. Y
        /// gridlines are spaced at a fifth of the model's range, so Min 0 and Max 10 put a gridline
        /// every 2.
        /// </summary>
        public SfChart CreateBarChart(Context context, PeakMeanViewModel model)
        {
            SfChart normalBarChart = new SfChart(context);
            normalBarChart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);

            normalBarChart.SetBackgroundColor(Color.White);

            normalBarChart.Legend.Visibility = Visibility.Visible;
            normalBarChart.Legend.ToggleSeriesVisibility = true;
            normalBarChart.Legend.DockPosition = ChartDock.Bottom;
            normalBarChart.Legend.OverflowMode = ChartLegendOverflowMode.Scroll;
            normalBarChart.Legend.LabelStyle.TextSize = 20;
            CategoryAxis x = new CategoryAxis();
            x.LabelPlacement = LabelPlacement.BetweenTicks;
            x.LabelStyle.TextColor = Color.Black;
            x.LabelStyle.TextSize = 15;
            normalBarChart.PrimaryAxis = x;
            NumericalAxis y = new NumericalAxis();
            y.Interval = (model.Max - model.Min) / 5;
            y.Title.Text = model._Bar_Title;
            y.Title.TextColor = Color.Black;
            normalBarChart.SecondaryAxis = y;
            normalBarChart.Series.Clear();

            foreach (PeakMeanChannel tmpChannel in model._ChannelDict.Values)
            {
                ColumnSeries columnSeries = new ColumnSeries();

                columnSeries.Label = tmpChannel.ChannelName;
                columnSeries.LegendIcon = ChartLegendIcon.SeriesType;
                columnSeries.ItemsSource = tmpChannel.BarData;
                columnSeries.XBindingPath = "XValue";
                columnSeries.YBindingPath = "YValue";
                columnSeries.TooltipEnabled = true;
                columnSeries.DataMarker.ShowLabel = true;
                // With property-change listening on, the chart reacts when properties of the bound
                // BarData items change, not only when items are added or removed.
                columnSeries.ListenPropertyChange = true;
                normalBarChart.Series.Add(columnSeries);
            }


            return normalBarChart;
        }


        /// <summary>
        /// Builds a pie chart over model._PeakValue with percentage labels placed outside on curved
        /// connectors. Any exception during construction is logged, and the method returns null,
        /// which callers have to handle.
        /// </summary>
        public SfChart CreatePeakPieChart(Context context, PeakMeanViewModel model)
        {
            try
            {
                SfChart pieChart = new SfChart(context);

                pieChart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
                pieChart.Title.Text = model._Peak_EMG_Ratio_Pie_Title;
                pieChart.Title.TextSize = 15;
                pieChart.SetBackgroundColor(Color.White);
                pieChart.Series.Clear();

                PieSeries pieseries = new PieSeries();
                pieseries.DataMarker.LabelContent = LabelContent.Percentage;
                pieseries.ItemsSource = model._PeakValue;
                pieseries.ListenPropertyChange = true;
                pieseries.XBindingPath = "XValue";
                pieseries.YBindingPath = "YValue";
                pieseries.LegendIcon = ChartLegendIcon.SeriesType;
                pieseries.DataMarkerPosition = CircularSeriesDataMarkerPosition.OutsideExtended;
                // Start 90 and end 450 span a full 360 degrees, so the first slice begins at 90
                // degrees rather than at 0.
                pieseries.StartAngle = 90;
                pieseries.SmartLabelsEnabled = true;

                pieseries.EndAngle = 450;
                pieseries.DataMarker.ShowLabel = true;
                pieseries.ConnectorType = ConnectorType.Curve;
                pieseries.EnableAnimation = true;
                pieseries.CircularCoefficient = 0.65f;

                pieseries.StrokeWidth = 1;

                pieseries.StrokeColor = Color.White;

                pieChart.Series.Add(pieseries);

                return pieChart;
            }
            catch (Exception e)
            {
                Console.WriteLine("fatal error");
                return null;
            }
        }
        /// <summary>
        /// Same pie layout as CreatePeakPieChart, but over model._MeanValue with the mean title. It
        /// also returns null if construction throws.
        /// </summary>
        public SfChart CreateMeanPieChart(Context context, PeakMeanViewModel model)
        {

            try
            {
                SfChart pieChart = new SfChart(context);

                pieChart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
                pieChart.Title.Text = model._Mean_EMG_Ratio_Pie_Title;
                pieChart.Title.TextSize = 15;
                pieChart.SetBackgroundColor(Color.White);

                pieChart.Series.Clear();


                PieSeries pieseries = new PieSeries();
                pieseries.DataMarker.LabelContent = LabelContent.Percentage;
                pieseries.ItemsSource = model._MeanValue;
                pieseries.XBindingPath = "XValue";
                pieseries.YBindingPath = "YValue";
                pieseries.LegendIcon = ChartLegendIcon.SeriesType;
                pieseries.DataMarkerPosition = CircularSeriesDataMarkerPosition.OutsideExtended;
                pieseries.StartAngle = 90;
                pieseries.SmartLabelsEnabled = true;

                pieseries.EndAngle = 450;
                pieseries.DataMarker.ShowLabel = true;
                pieseries.ConnectorType = ConnectorType.Curve;
                pieseries.EnableAnimation = true;
                pieseries.CircularCoefficient = 0.65f;

                pieseries.StrokeWidth = 1;

                pieseries.StrokeColor = Color.White;

                pieseries.ListenPropertyChange = true;

                pieChart.Series.Add(pieseries);

                return pieChart;
            }
            catch (Exception e)
            {
                Console.WriteLine("fatal error");
                return null;
            }


        }

        /// <summary>
        /// Adds a strip line to the chart's X axis covering start to end, so 2 to 5 gives Start 2
        /// and Width 3. The as-cast relies on CreateChart having set a NumericalAxis as the primary
        /// axis.
        /// </summary>
        private void UpdateRealTimeChart(SfChart chart, double start, double end)
        {
            NumericalStripLine plot8_0Strip = new NumericalStripLine();
            plot8_0Strip.Start = start;
            plot8_0Strip.Width = end - start;
            NumericalAxis y = chart.PrimaryAxis as NumericalAxis;

            y.StripLines.Add(plot8_0Strip);
        }

        /// <summary>
        /// Adds the next queued cycle as a green line and moves the purple average line to the end.
        /// Because the average line is always re-added last, index 0 is the oldest cycle line. With
        /// the trim below, steady state is five cycle lines plus the average.
        /// </summary>
        private void UpdateRepeatChart(SfChart chart, OnOffCycleViewModel rvm)
        {
            if (chart.Series.Count > 5)
            {
                chart.Series.RemoveAt(0);
            }

            // Peek throws InvalidOperationException on an empty queue. A null entry at the head is
            // peeked but not dequeued, so it stays in place.
            if (rvm._PlotQueue.Peek() != null)
            {
                FastLineSeries singleseries = new FastLineSeries
                {

                    Color = Color.Green,
                    ItemsSource = rvm._PlotQueue.Dequeue(),
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = true
                };
                chart.Series.Add(singleseries);
            }

            if (_AverageSeries == null)
            {
                FastLineSeries averageseries = new FastLineSeries
                {

                    Color = Color.Purple,
                    ItemsSource = rvm._AverageData,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = true
                };
                chart.Series.Add(averageseries);
                _AverageSeries = averageseries;
            }
            else if (_AverageSeries != null)
            {
                // The old average line is removed before a new one bound to the same _AverageData
                // is added, so the chart never holds two.
                chart.Series.Remove(_AverageSeries);

                FastLineSeries averageseries = new FastLineSeries
                {

                    Color = Color.Purple,
                    ItemsSource = rvm._AverageData,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    EnableAnimation = true
                };
                chart.Series.Add(averageseries);
                _AverageSeries = averageseries;
            }
        }

        /// <summary>
        /// Copies the ratio from the event onto the SensorItem with the same ID. First throws if no
        /// such item exists.
        /// </summary>
        private void TmpModel_OnTargetRatioChange(object sender, TargetRatioEventArgs e)
        {
            //update the  TargetMVCRatio to sensor->the sensor will be used in report
            SensorItem somewhere = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(e.SensorID));
            somewhere.MVCRatio = e.Ratio;
        }
        /// <summary>
        /// MainPlotView and MetricsView SYNC to DATASOURCE
        /// </summary>
        public override void InvalidateFragment(TransformData[] someData)
        {
            //set Axis if X touch the end -> mPlotModelDictionary reCreate

            if(suspendloop==0)
            {
                // Suspending notifications at the start of each cycle and resuming them after 100
                // calls lets the column chart redraw about once every 100 batches instead of on
                // every one.
                _BarChart.SuspendSeriesNotification();
            }
            // Once the newest X reaches X_Max, NiceNumber picks a new window from mDataIndex.
            // Every series is replaced with a new one carrying the same settings, and all line
            // charts are rebuilt against those series.
            if (mDataIndex >= X_Max)
            {
                AvantiNumberFormat.NiceNumber(out X_Min, out X_Max, ref X_Range, mDataIndex);

                //reset the FastDataPoint lists for creating a new chart - keep each series index
                foreach (var somemodel in mPlotModelDictionary.Values)
                {
                    // Keys are copied to a list because assigning into the dictionary while
                    // enumerating its Keys would throw InvalidOperationException.
                    foreach (Guid remGuid in somemodel.SeriesDictionary.Keys.ToList())
                    {
                        var oriseries = somemodel.SeriesDictionary[remGuid] as ObservableSeries;
                        int oriindex = oriseries.Index;
                        // Index is carried across so X keeps counting from where it was. The new
                        // X_Min..X_Max window then continues from the current time instead of
                        // restarting at 0.
                        somemodel.SeriesDictionary[remGuid] = new ObservableSeries(oriseries.SeriesKey, oriseries.SensorKey, oriseries.SeriesTag, oriseries.ParentModelName, oriseries.SeriesFrequency, oriseries.IsTarget, oriseries.Target, oriseries.TargetRatio,oriseries.GainFactor);
                        somemodel.SeriesDictionary[remGuid].Index = oriindex;
                    }
                }
                // The old charts are bound to the replaced series objects, so they are discarded
                // and new ones are built over the new window with the same colour order.
                mPlotViewWrapperContainerLayout.RemoveAllViews();

                mRealTimeSfChartDict = new Dictionary<Guid, SfChart>();
                mRealTimeSfChartDict.Clear();

                int index = 0;
                foreach (PlotModel model in mPlotModelDictionary.Values)
                {
                    SfChart tmpSfChart = CreateChart(mActivity, model, X_Min, X_Max, _ColorSet[index % _ColorSet.Count]);
                    mPlotViewWrapperContainerLayout.AddView(tmpSfChart);
                    mRealTimeSfChartDict.Add(model.ID, tmpSfChart);

                    index++;
                }
            }
            else
            {
                // Within the current window, only the current X position is advanced to the latest
                // timestamp.
                X_Current = mDataIndex;
            }
            for (int i = 0; i < someData.Length; i++)
            {
                var dataLine = someData[i].Data;
                Guid tmpKey = someData[i].Id;
                FastDataPoint[] FastDataRemovePeak = new FastDataPoint[dataLine.Count];

                // Every batch goes to the peak/mean model, including batches whose Id has no
                // plotted series.
                _PeakMeanViewModel.ReadData(tmpKey, dataLine);

                // Searches all models for the first series whose key equals the batch Id. If none
                // matches, the batch is not plotted.
                var tmpseries = mPlotModelDictionary.Values.SelectMany(model => model.SeriesDictionary.Values, (model, series) => new { model, series }).Where(a => a.series.SeriesKey.Equals(tmpKey)).Select(a => a.series).FirstOrDefault();

                //processing each sensor's channel
                if (tmpseries != null)
                {
                    // X is the per-series sample count divided by the channel frequency. For
                    // example, Index 300 at 150 gives X = 2, and Index then moves to 301.
                    for (int j = 0; j < dataLine.Count; j++)
                    {
                        FastDataPoint FDL2 = null;
                        // With a target above 1e-6, Y = raw × gain / target, so 0.002 × 1000 / 4 =
                        // 0.5, which the label handler shows as 50%. Otherwise Y = raw × gain = 2.
                        if (tmpseries.IsTarget && tmpseries.Target > 0.000001)
                        {
                            FDL2 = new FastDataPoint( tmpseries.Index / tmpseries.SeriesFrequency,(float) dataLine[j]*tmpseries.GainFactor/ tmpseries.Target);
                        }
                        else
                        {
                            FDL2 = new FastDataPoint( tmpseries.Index / tmpseries.SeriesFrequency, (float)dataLine[j]*tmpseries.GainFactor);
                        }
                        tmpseries.Index++;
                        // mDataIndex ends as the X of the last point of the last matched batch.
                        // That value is what the next call compares against X_Max.
                        mDataIndex = (float)(FDL2.XValue);
                        FastDataRemovePeak[j] = FDL2;
                    }
                    // The whole converted batch is handed to the series in one call rather than
                    // point by point.
                    tmpseries.ReadFastData(FastDataRemovePeak);
                }

            }


            // Counts this call toward the 100-call cycle that resumes the column chart's
            // notifications.
            suspendloop++;
            if(suspendloop>=100)
            {
                _BarChart.ResumeSeriesNotification();
                suspendloop = 0;
            }
            // The percentage labels are refreshed on every call, independently of the column
            // chart's suspend cycle.
            UpdateLatestMetrics();

         
        }

        /// <summary>
        /// Shows each channel's share of the summed LatestMean and LatestPeak values. Means of 1
        /// and 3 sum to 4, giving 0.25 shown as "25%" and 0.75 as "75%". The 00% format pads to two
        /// digits, so 0.05 shows "05%". A sum below 1e-8 shows an equal share instead, for example
        /// "25%" each for four channels.
        /// </summary>
        private void UpdateLatestMetrics()
        {
            var tbTotal = _PeakMeanViewModel._ChannelDict.Select(t => t.Value.LatestMean).Sum();
            var tbPTotal = _PeakMeanViewModel._ChannelDict.Select(t => t.Value.LatestPeak).Sum();
            if (tbTotal < 0.00000001)
            {
                var percentform = 1.0 / (_PeakMeanViewModel._ChannelDict.Count);
                foreach (var tv in _MeanValueRatioTextDict)
                {
                    tv.Value.Text = string.Format("{0:00%}", percentform);
                }
            }
            else
            {
                foreach (var kv in _PeakMeanViewModel._ChannelDict)
                {
                    // The label dictionaries must have been built from this same
                    // _PeakMeanViewModel. A channel without a label throws KeyNotFoundException
                    // here.
                    double newvalue = _PeakMeanViewModel._ChannelDict[kv.Key].LatestMean / tbTotal;
                    _MeanValueRatioTextDict[kv.Key].Text = string.Format("{0:00%}", newvalue);
                }
            }

            if (tbPTotal < 0.00000001)
            {
                var percentform = 1.0 / (_PeakMeanViewModel._ChannelDict.Count);
                foreach (var tv in _PeakValueRatioTextDict)
                {
                    tv.Value.Text = string.Format("{0:00%}", percentform);
                }
            }
            else
            {
                foreach (var kv in _PeakMeanViewModel._ChannelDict)
                {
                    double newvalue = _PeakMeanViewModel._ChannelDict[kv.Key].LatestPeak / tbPTotal;
                    _PeakValueRatioTextDict[kv.Key].Text = string.Format("{0:00%}", newvalue);
                }
            }
        }

        /// <summary>
        /// Same ratio and fallback rules as UpdateLatestMetrics, but computed from each channel's
        /// MeanValue and PeakValue instead of the latest values.
        /// </summary>
        private void UpdateMetrics()
        {

            var tbTotal = _PeakMeanViewModel._ChannelDict.Select(t => t.Value.MeanValue).Sum();
            var tbPTotal = _PeakMeanViewModel._ChannelDict.Select(t => t.Value.PeakValue).Sum();
            if (tbTotal < 0.00000001)
            {
                var percentform = 1.0 / (_PeakMeanViewModel._ChannelDict.Count);
                foreach (var tv in _MeanValueRatioTextDict)
                {
                    tv.Value.Text = string.Format("{0:00%}", percentform);
                }
            }
            else
            {
                foreach (var kv in _PeakMeanViewModel._ChannelDict)
                {
                    double newvalue = _PeakMeanViewModel._ChannelDict[kv.Key].MeanValue / tbTotal;
                    _MeanValueRatioTextDict[kv.Key].Text = string.Format("{0:00%}", newvalue);
                }
            }

            if (tbPTotal < 0.00000001)
            {
                var percentform = 1.0 / (_PeakMeanViewModel._ChannelDict.Count);
                foreach (var tv in _PeakValueRatioTextDict)
                {
                    tv.Value.Text = string.Format("{0:00%}", percentform);
                }
            }
            else
            {
                foreach (var kv in _PeakMeanViewModel._ChannelDict)
                {
                    double newvalue = _PeakMeanViewModel._ChannelDict[kv.Key].PeakValue / tbPTotal;
                    _PeakValueRatioTextDict[kv.Key].Text = string.Format("{0:00%}", newvalue);
                }

            }

        }
        #endregion

        #region no Functionality
        /// <summary>
        /// Only logs and, while plotting is running, shows a toast. No navigation takes place
        /// either way.
        /// </summary>
        private void MHomeButton_Click(object sender, EventArgs e)
        {
            Console.WriteLine("home Button in LinePlotFragment clicked");
            if (mStartFlag)
            {
                Toast.MakeText(Application.Context, Resources.GetString(Resource.String.nohome), ToastLength.Long).Show();
            }

            return;
        }
        #endregion

    }
}
