/*
 * Shows a recorded data file as a zoomable chart with a date-time range navigator below it, and
 * lets the user pick a time window to return to the caller. OnCreateView loads a SummaryModel from
 * the file, then fills the top chart through UpdateChart and the navigator through
 * UPdateRangeNavigator. If the model is not ready, it shows a toast and leaves both controls
 * empty. In Real time mode, dragging the navigator raises RangeChanged, which narrows the top
 * chart's x-axis and records the window in _startdate and _enddate. Save raises OnSaveRangeViewer
 * with that window and closes the dialog, while Cancel only closes it.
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
    public class RangeViewerDialog : Android.App.DialogFragment
    {
        private Activity _MainActivity;
        private string PACKAGE_NAME;
        private SfChart _ChartTop;
        private SfDateTimeRangeNavigator _SfRangeNavigator;
        private string _DataFile;
        private SfRadialMenu _RadialMenu;
        private LinearLayout _RootLayout;
        private Button _SaveButton;
        private Button _CancelButton;
        /// <summary>
        /// The window last reported by RangeChanged; Save sends these two values exactly as they
        /// stand at that moment.
        /// </summary>
        private Java.Util.Date _startdate;
        private Java.Util.Date _enddate;
        /// <summary>
        /// Reference time for relabelling: today's date plus the data start time folded onto a
        /// 12-hour clock, to match the hh:mm:ss labels.
        /// </summary>
        private DateTime _OffsetDateTime;
        public event EventHandler<OnRangeViewerSaveEventArgs> OnSaveRangeViewer;
        /// <summary>
        /// Keeps the activity, which is needed to build the navigator's inner chart, and the file
        /// to load once the view is created.
        /// </summary>
        public RangeViewerDialog(Activity context, string filename)
        {
            this._MainActivity = context;
            this.PACKAGE_NAME = _MainActivity.PackageName;
            this._DataFile = filename;

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {


            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.RangeViewerLayoutv8, container, false);
            _SaveButton = view.FindViewById<Button>(Resource.Id.SaveButton);
            _CancelButton = view.FindViewById<Button>(Resource.Id.cancelButton);
           
            _SaveButton.Click += _SaveButton_Click;
            _CancelButton.Click += _CancelButton_Click;
            _RootLayout = view.FindViewById<LinearLayout>(Resource.Id.RootLayout);
            _ChartTop = view.FindViewById<SfChart>(Resource.Id.chartTop);
            _SfRangeNavigator = view.FindViewById<SfDateTimeRangeNavigator>(Resource.Id.dateTimeRangeNavigator);



            // Loads the file into a summary model with the fixed arguments shown, requesting the
            // Real time type.
            SummaryModel model = new SummaryModel(_DataFile, false, 1000, "RMS", TimeRangeType.Real);
            // Worked example: a start of 14:05:30 gives today at 02:05:30, so a label reading
            // 02:10:30 is later shown as 00:05:00. A start of 09:00:00 is kept as 09:00:00.
            _OffsetDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, model.StartDateTime.Hour > 12 ? model.StartDateTime.Hour - 12 : model.StartDateTime.Hour, model.StartDateTime.Minute, model.StartDateTime.Second);
            // Charts are filled only when the model reports ready; otherwise the dialog still
            // opens, with empty controls.
            if (model.IsReady)
			{
                UpdateChart(_ChartTop, model, Visibility.Visible);
                UPdateRangeNavigator(_SfRangeNavigator, model);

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
            // Sends the window from the last RangeChanged. In Second mode that handler is never
            // subscribed, so nothing updates these fields.
            OnRangeViewerSaveEventArgs arg = new OnRangeViewerSaveEventArgs(_startdate, _enddate);
            OnSaveRangeViewer?.Invoke(this, arg);
            
            this.Dismiss();
        }

        /// <summary>
        /// Both branches give the navigator a background chart with hidden axes and one line per
        /// channel. Only the Real branch sets limits, the tooltip format, label rewriting and the
        /// link to the top chart.
        /// </summary>
        private void UPdateRangeNavigator(SfDateTimeRangeNavigator sfdtrv, SummaryModel model)
		{
			if (model.TimeType == TimeRangeType.Real)
			{
                // The navigator spans the whole recording and starts with the whole span selected.
                sfdtrv.Minimum = model.StartDateTime.ConvertToCalendar().Time;
                sfdtrv.Maximum = model.EndDateTime.ConvertToCalendar().Time;
                sfdtrv.ViewRangeStart = model.StartDateTime.ConvertToCalendar().Time;
                sfdtrv.ViewRangeEnd = model.EndDateTime.ConvertToCalendar().Time;
                sfdtrv.TooltipFormat = "hh:mm:ss";
                // Minor scale labels are rewritten as elapsed time, the same way as the top
                // chart's axis labels.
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

                    // Drawn at half opacity so that overlapping channels stay visible in the small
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
                // The handler casts the top chart's x-axis to DateTimeAxis, which holds because
                // UpdateChart installs a DateTimeAxis for this same Real mode.
                sfdtrv.RangeChanged += Sfdtrv_RangeChanged;
            }
			// Uses a numeric x-axis and sets no limits, tooltip or RangeChanged link on the
			// navigator.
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
            // Parses each label back into a DateTime and replaces it with its distance from
            // _OffsetDateTime. If parsing fails, dt stays default(DateTime) and the label becomes
            // a large negative span.
            e.MinorScaleLabels.ForEach(t =>
            {
                DateTime dt;
                DateTime.TryParse(t.LabelContent.ToString(), out dt);
                TimeSpan span = dt - _OffsetDateTime;
                t.LabelContent = span;
            });
        }
		/// <summary>
		/// Copies the selected window onto the top chart's x-axis and stores it for Save.
		/// </summary>
		private void Sfdtrv_RangeChanged(object sender, SfDateTimeRangeNavigator.RangeChangedEventArgs e)
		{
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Minimum = e.ViewRangeStart;
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Maximum = e.ViewRangeEnd;
            _startdate = e.ViewRangeStart;
            _enddate = e.ViewRangeEnd;
        
        }
		/// <summary>
		/// Sets the title, a legend that can hide series on tap, and selection zoom. Then it picks
		/// the x-axis by time type, adds a y-axis whose visibility and grid lines follow
		/// axisVisibility, and adds one series per channel. Returns the same chart it was given.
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
                // Second mode shows plain numbers under a fixed title, with no label rewriting.
                NumericalAxis x = new NumericalAxis
                {
                    Title = { Text = "Time(Sec)"},
                    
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

                // Each channel gets a full-opacity series, named in the legend, with tooltips on.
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

        /// <summary>
        /// Applies the navigator's label conversion to the top chart's x-axis. For example, with an
        /// offset of 02:05:30, a label reading 02:35:30 becomes 00:30:00.
        /// </summary>
        private void DateTimeAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            DateTime dt;
            DateTime.TryParse(e.AxisLabel.LabelContent.ToString(), out dt);
            TimeSpan span = dt - _OffsetDateTime;

            e.AxisLabel.LabelContent = span;
        }
    }
}
