/*
 * Shows a recorded data file as a zoomable chart above an AvantiDateTimeRangeNavigator and returns
 * a chosen time window to the caller. OnCreateView builds a SummaryModel, passes the derived
 * _OffsetDateTime to the navigator, and fills both controls through UpdateChart and
 * UPdateRangeNavigator; a model that is not ready only produces a toast. In Real mode the save
 * window starts as the full recording span and then follows RangeChanged, which also narrows the
 * top chart's x-axis. Save raises OnSaveRangeViewer with that window and dismisses; Cancel only
 * dismisses. Axis labels become elapsed time from the offset, wrapped to a 12-hour cycle whenever
 * they parse.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Com.Syncfusion.Charts;
using Com.Syncfusion.Rangenavigator;
using Syncfusion.SfRadialMenu.Android;
using System;
using Android.Content;
using TrignoAvantiAndroid.Util;
using Android.Widget;
using VelleRel.TrignoSummary;
using Android.Graphics;
using Java.Util;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// A DialogFragment whose real state comes only from the two-argument constructor. A copy built
    /// through the parameterless one closes itself in OnCreateView.
    /// </summary>
    public class RangeViewerDialog2 : Android.App.DialogFragment
    {
        private Activity _MainActivity;
        private string PACKAGE_NAME;
        private SfChart _ChartTop;
        private AvantiDateTimeRangeNavigator _AvantiRangeNavigator;
        private string _DataFile;
        private SfRadialMenu _RadialMenu;
        private LinearLayout _RootLayout;
        private Button _SaveButton;
        private Button _CancelButton;
        /// <summary>
        /// The range to save: the navigator's whole view range until RangeChanged gives another.
        /// </summary>
        private Java.Util.Date _startdate;
        /// <summary>
        /// Set together with _startdate, both at navigator setup and in RangeChanged.
        /// </summary>
        private Java.Util.Date _enddate;
        /// <summary>
        /// Today's date with the data start time on a 12-hour clock. For example, 15:20:00 becomes
        /// 03:20:00, which matches the hh:mm:ss labels.
        /// </summary>
        private DateTime _OffsetDateTime;
        public event EventHandler<OnRangeViewerSaveEventArgs> OnSaveRangeViewer;
        /// <summary>
        /// Leaves _MainActivity null, which is the condition OnCreateView checks before building
        /// anything.
        /// </summary>
        public RangeViewerDialog2()
        {
        }

        public RangeViewerDialog2(Activity context, string filename)
        {
            this._MainActivity = context;
            this.PACKAGE_NAME = _MainActivity.PackageName;
            this._DataFile = filename;

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {


            base.OnCreateView(inflater, container, savedInstanceState);

            // Recreated by the system without its activity; close it.
            if (_MainActivity == null)
            {
                Dismiss();
                return null;
            }
            View view = inflater.Inflate(Resource.Layout.RangeViewerLayoutv12, container, false);
            _SaveButton = view.FindViewById<Button>(Resource.Id.SaveButton);
            _CancelButton = view.FindViewById<Button>(Resource.Id.cancelButton);

            _SaveButton.Click += _SaveButton_Click;
            _CancelButton.Click += _CancelButton_Click;
            _RootLayout = view.FindViewById<LinearLayout>(Resource.Id.RootLayout);
            _ChartTop = view.FindViewById<SfChart>(Resource.Id.chartTop);
            _AvantiRangeNavigator = view.FindViewById<AvantiDateTimeRangeNavigator>(Resource.Id.dateTimeRangeNavigator);



            // Loads the file with the fixed arguments shown, requesting the Real time type.
            SummaryModel model = new SummaryModel(_DataFile, false, 1000, "RMS", TimeRangeType.Real);
            _OffsetDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, model.StartDateTime.Hour > 12 ? model.StartDateTime.Hour - 12 : model.StartDateTime.Hour, model.StartDateTime.Minute, model.StartDateTime.Second);
            // Hands the same offset to the navigator, so its labels and the top chart's labels
            // share one zero point.
            _AvantiRangeNavigator.SetOffsetDateTime(_OffsetDateTime);
            // When the model is not ready, the view is still returned, with empty controls.
            if (model.IsReady)
            {
                UpdateChart(_ChartTop, model, Visibility.Visible);
                UPdateRangeNavigator(_AvantiRangeNavigator, model);

            }
            else
            {
                Toast.MakeText(Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }


            return view;
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            // In Real mode these fields always hold a window, because UPdateRangeNavigator seeds
            // them with the full span before any RangeChanged.
            OnRangeViewerSaveEventArgs arg = new OnRangeViewerSaveEventArgs(_startdate, _enddate);
            OnSaveRangeViewer?.Invoke(this, arg);

            this.Dismiss();
        }

        /// <summary>
        /// Takes the custom navigator through its SfDateTimeRangeNavigator type. Both branches
        /// place a faded, axis-free chart of all channels inside it. Only Real mode sets limits,
        /// tooltips, label rewriting and the RangeChanged link.
        /// </summary>
        private void UPdateRangeNavigator(SfDateTimeRangeNavigator sfdtrv, SummaryModel model)
        {
            if (model.TimeType == TimeRangeType.Real)
            {
                sfdtrv.Minimum = model.StartDateTime.ConvertToCalendar().Time;
                sfdtrv.Maximum = model.EndDateTime.ConvertToCalendar().Time;
                // Assigning both the navigator and the fields means an immediate Save returns the
                // whole recording.
                sfdtrv.ViewRangeStart = _startdate = model.StartDateTime.ConvertToCalendar().Time;
                sfdtrv.ViewRangeEnd = _enddate = model.EndDateTime.ConvertToCalendar().Time;
                sfdtrv.TooltipFormat = "hh:mm:ss";
                // Shows the time beside the dragged thumb in hh:mm:ss form while the user moves
                // it.
                sfdtrv.TooltipDisplayMode = TooltipDisplayMode.Thumb;
                sfdtrv.TooltipEnabled = true;
                // Rewrites minor scale labels as elapsed time from _OffsetDateTime.
                sfdtrv.MinorScaleLabelsCreate += Sfdtrv_MinorScaleLabelsCreate;
                SfChart chart1 = new SfChart(_MainActivity)
                {
                    PrimaryAxis = new DateTimeAxis()
                    {
                        Visibility = Visibility.Invisible,
                        ShowMajorGridLines = false

                    },
                    SecondaryAxis = new NumericalAxis()
                    {
                        Visibility = Visibility.Invisible,
                        ShowMajorGridLines = false

                    }

                };

                for (int i = 0; i < model.ChannelModelList.Count; i++)
                {

                    // Drawn at half opacity so that overlapping channels stay readable in the
                    // preview.
                    FastLineSeries series1 = new FastLineSeries()
                    {

                        ItemsSource = model.ChannelModelList[i].DownSampleList,
                        XBindingPath = "XValue",
                        YBindingPath = "YValue",
                        Alpha = 0.5f

                    };

                    chart1.Series.Add(series1);

                }
                sfdtrv.Content = chart1;
                // The handler casts the top x-axis to DateTimeAxis, which UpdateChart installs for
                // this same Real mode.
                sfdtrv.RangeChanged += Sfdtrv_RangeChanged;
            }
            // Second mode gives the navigator only a numeric preview chart and leaves the save
            // window unset.
            if (model.TimeType == TimeRangeType.Second)
            {
                SfChart chart1 = new SfChart(_MainActivity)
                {
                    PrimaryAxis = new NumericalAxis()
                    {
                        Visibility = Visibility.Invisible,
                        ShowMajorGridLines = false

                    },
                    SecondaryAxis = new NumericalAxis()
                    {
                        Visibility = Visibility.Invisible,
                        ShowMajorGridLines = false

                    }

                };

                for (int i = 0; i < model.ChannelModelList.Count; i++)
                {

                    FastLineSeries series1 = new FastLineSeries()
                    {

                        ItemsSource = model.ChannelModelList[i].DownSampleList,
                        XBindingPath = "XValue",
                        YBindingPath = "YValue",
                        Alpha = 0.5f

                    };

                    chart1.Series.Add(series1);

                }
                sfdtrv.Content = chart1;
            }

        }
        private void Sfdtrv_MinorScaleLabelsCreate(object sender, SfDateTimeRangeNavigator.MinorScaleLabelsCreateEventArgs e)
        {
            // Each label is parsed and replaced by its difference from _OffsetDateTime. Unlike the
            // axis labels, these are not wrapped to 12 hours.
            e.MinorScaleLabels.ForEach(t =>
            {
                DateTime dt;
                DateTime.TryParse(t.LabelContent.ToString(), out dt);
                TimeSpan span = dt - _OffsetDateTime;
                t.LabelContent = span;
            });
        }
        /// <summary>
        /// Keeps the top chart's visible x-range and the window for Save in step with the
        /// navigator.
        /// </summary>
        private void Sfdtrv_RangeChanged(object sender, SfDateTimeRangeNavigator.RangeChangedEventArgs e)
        {
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Minimum = e.ViewRangeStart;
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Maximum = e.ViewRangeEnd;
            _startdate = e.ViewRangeStart;
            _enddate = e.ViewRangeEnd;

        }
        /// <summary>
        /// Sets the title, a legend that can hide series on tap, and selection zoom. Then it adds
        /// an x-axis chosen by time type and a y-axis whose visibility and grid lines follow
        /// axisVisibility, plus one named, tooltip-enabled series per channel. Returns the chart it
        /// was given.
        /// </summary>
        private SfChart UpdateChart(SfChart chart, SummaryModel model, Visibility axisVisibility)
        {
            chart.Title.Text = model.SessionName;
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Android.Graphics.Color.Black);
            chart.SetBackgroundColor(Color.White);
            chart.Legend.Visibility = Visibility.Visible;
            chart.Legend.DockPosition = ChartDock.Top;
            chart.Legend.ToggleSeriesVisibility = true;
            chart.Behaviors.Add(new ChartZoomPanBehavior { SelectionZoomingEnabled = true, SelectionRectStrokeWidth = 1 });
            if (model.TimeType == TimeRangeType.Real)
            {
                DateTimeAxis x1 = new DateTimeAxis
                {
                    Visibility = Visibility.Visible,
                    LabelStyle = { LabelFormat = "hh:mm:ss" }
                };
                // Routes each hh:mm:ss label through DateTimeAxis_LabelCreated so that it shows
                // elapsed time.
                x1.LabelCreated += DateTimeAxis_LabelCreated;
                x1.ShowMajorGridLines = true;


                chart.PrimaryAxis = x1;
            }
            else if (model.TimeType == TimeRangeType.Second)
            {
                // Seconds mode shows plain numbers under a fixed black title, with no label
                // rewriting.
                NumericalAxis x = new NumericalAxis
                {
                    Title = { Text = "Time(Sec)" },

                };
                x.Title.TextColor = Color.Black;
                chart.PrimaryAxis = x;
            }

            NumericalAxis y = new NumericalAxis()
            {
                Visibility = axisVisibility,

                ShowMajorGridLines = axisVisibility == Visibility.Visible ? true : false
            };

            chart.SecondaryAxis = y;


            for (int i = 0; i < model.ChannelModelList.Count; i++)
            {

                FastLineSeries series = new FastLineSeries()
                {
                    ItemsSource = model.ChannelModelList[i].DownSampleList,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",

                    Label = model.ChannelModelList[i].ChannelName,

                    LegendIcon = ChartLegendIcon.SeriesType,

                    StrokeWidth = 2,
                    TooltipEnabled = true
                };




                chart.Series.Add(series);

            }

            return chart;
        }

        private void DateTimeAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            DateTime dt;
            bool parsed = DateTime.TryParse(e.AxisLabel.LabelContent.ToString(), out dt);
            // A label that fails to parse leaves dt at default(DateTime), which gives a large
            // negative span that is left unwrapped.
            TimeSpan span = dt - _OffsetDateTime;
            if (parsed)
            {
                // Labels use a 12-hour clock, so keep the elapsed time within one 12-hour cycle.
                span = StringUtils.WithinTwelveHours(span);
            }

            e.AxisLabel.LabelContent = span;
        }
    }
}
