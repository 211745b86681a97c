/*
 * Shows a summary of one recorded data file as four Syncfusion charts: a line chart with one
 * series per channel over time, two pie charts fed by the model's peak and mean ratio data, and a
 * column chart of per-channel metrics. OnCreate takes the file path from the "datafile" intent
 * extra, builds a SummaryModel and, when the model reports ready, passes it to CreateSummaryChart.
 * The range dialog later builds a model for a chosen time window and calls the same method, which
 * clears and refills every chart. A draggable radial menu opens that dialog, saves a PDF snapshot
 * of the content view next to the data file, or closes the activity. ReadShpfFile separately loads
 * raw frames into per-channel point lists kept in fields.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using VelleRel.TrignoSummary;
using Shpf;
using Shpf.Exceptions;
using Syncfusion.SfRadialMenu.Android;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.Util;
using Environment = Android.OS.Environment;
using Exception = Java.Lang.Exception;
using Object = Java.Lang.Object;
using Result = Android.App.Result;

namespace TrignoAvantiAndroid.SummaryActivitys
{
    [Activity(Label = "Summary", Theme = "@style/MyTheme"
        , ScreenOrientation = ScreenOrientation.SensorLandscape
        )]
    public class EMGSummaryActivity : ActionBarActivity
    {
        private readonly int RANGE_ACTIVITY_CODE = 3;

        private EditText _TitleEditText;
        private SfChart _LineSfChart;

        /// <summary>
        /// Raw points, one list per channel in the file's channel order, filled by ReadShpfFile;
        /// each X is seconds since that channel's first sample.
        /// </summary>
        private List<List<SummaryDataPoint>> _DataList;
        /// <summary>
        /// Downsampled copy of _DataList with the same channel order, built at the end of
        /// ReadShpfFile.
        /// </summary>
        private List<List<SummaryDataPoint>> _DownSampleList;

        private SfChart _BarSfChart;

        private SfChart _PieSfChart1;

        private SfChart _PieSfChart2;

        private IMenu mOptionMenu;
        private Android.Support.V7.Widget.Toolbar mToolbar;

        private double _TimeStart;
        /// <summary>
        /// Set by ReadShpfFile to channel 0's sample count divided by its sample rate.
        /// </summary>
        private double _TimeEnd;

        private SfRadialMenu _RadialMenu;

        private RelativeLayout _RootLayout;

        private string _DataFile;

        /// <summary>
        /// Recording start time placed on today's date with the hour folded to 12-hour form;
        /// DateTimeAxis_LabelCreated subtracts it from every clock label.
        /// </summary>
        private DateTime _OffsetDateTime;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.EMGSummaryActivitys);
            _TitleEditText = FindViewById<EditText>(Resource.Id.TitleEditText);

            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(mToolbar);

            _LineSfChart = FindViewById<Com.Syncfusion.Charts.SfChart>(Resource.Id.emg_line_chart);

            _BarSfChart = FindViewById<Com.Syncfusion.Charts.SfChart>(Resource.Id.emg_bar_chart);

            _PieSfChart1 = FindViewById<Com.Syncfusion.Charts.SfChart>(Resource.Id.emg_pie_chart_1);

            _PieSfChart2 = FindViewById<Com.Syncfusion.Charts.SfChart>(Resource.Id.emg_pie_chart_2);

            _RootLayout = FindViewById<RelativeLayout>(Resource.Id.emg_summary_root);

            // Without the extra, the fallback text acts as the path, so the model, the title and
            // any later PDF path are all derived from it.
            _DataFile = Intent.GetStringExtra("datafile") ?? "Data not available";

           

            CreateMenuButton(this, _RootLayout);
           
            // The model is built first because its StartDateTime sets _OffsetDateTime, which must
            // exist before CreateSummaryChart attaches the label handler that subtracts it.
            var model = new SummaryModel(_DataFile, false, 1000, "RMS");

            // Hours above 12 are folded down to match the hh:mm:ss labels: a start of 14:05:30
            // becomes 02:05:30 today, while hours 0 to 12 are kept.
            _OffsetDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, model.StartDateTime.Hour > 12 ? model.StartDateTime.Hour - 12 : model.StartDateTime.Hour, model.StartDateTime.Minute, model.StartDateTime.Second);

            // A model that is not ready leaves the charts as laid out and only shows a short
            // message; the title is still filled below.
            if (model.IsReady)
                CreateSummaryChart(this, model);
            else
                Toast.MakeText(Android.App.Application.Context, "Selected data file not support", ToastLength.Short).Show();            

            // The title defaults to the file name without its folder or extension. A name with no
            // "." is kept whole. The fallback text "Data not
            // available" also has no dot.
            var fileName = _DataFile.Substring(_DataFile.LastIndexOf("/") + 1);
            var dotIndex = fileName.LastIndexOf(".");
            if (dotIndex >= 0)
                fileName = fileName.Substring(0, dotIndex);
            // The handler is attached after the default title is set, so filling it does not raise
            // TextChanged through this handler.
            _TitleEditText.Text = fileName;
            _TitleEditText.TextChanged += _TitleEditText_TextChanged;
        }

        private void _TitleEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // This toolbar action does the same as the radial PDF item: snapshot the content
                // layout into a PDF beside the data file.
                case Resource.Id.menu_options:
                    {
                        var view = FindViewById<LinearLayout>(Resource.Id.emg_summary_content);
                        // Drops the last five characters, sized for a five-character extension,
                        // then appends ".pdf": "/sd/trial.data" becomes "/sd/trial.pdf".
                        var pdfPath = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
                        SavePdf(view, pdfPath);
                    }
                    
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// Builds the radial menu in code and adds it to the given container: three ring items and
        /// a center button, each a circle background stretched to fill with its icon centered on
        /// top. Every call adds another menu, so it is meant to run once per activity.
        /// </summary>
        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {
            _RadialMenu = new SfRadialMenu(context);
            _RadialMenu.RimColor = Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;

            //Range Viewer Menu Item
            var frameLayout1 = new FrameLayout(context);
            // Width and height -1 mean MATCH_PARENT; both image views share this params object so
            // each fills the item's frame.
            frameLayout1.LayoutParameters = new ViewGroup.LayoutParams(-1, -1);
            var content1 = new ImageView(context);
            content1.LayoutParameters = frameLayout1.LayoutParameters;
            content1.SetImageResource(Resource.Drawable.summary_menu_circle);
            content1.SetScaleType(ImageView.ScaleType.FitXy);
            var image1 = new ImageView(context);
            image1.LayoutParameters = frameLayout1.LayoutParameters;
            image1.SetImageResource(Resource.Drawable.range_menu_icon);
            image1.SetScaleType(ImageView.ScaleType.CenterInside);
            frameLayout1.AddView(content1);
            frameLayout1.AddView(image1);
            // Ring items have a fixed size of 70 by 70.
            var detailMenuItem = new SfRadialMenuItem(context) { View = frameLayout1, ItemWidth = 70, ItemHeight = 70 };
            detailMenuItem.ItemTapped += DetailMenuItem_ItemTapped;
            detailMenuItem.PlaySoundEffect(SoundEffects.Click);
            detailMenuItem.SoundEffectsEnabled = true;
            _RadialMenu.Items.Add(detailMenuItem);

            //Pdf Option Menu Item
            var frameLayout3 = new FrameLayout(context);
            frameLayout3.LayoutParameters = new ViewGroup.LayoutParams(-1, -1);
            var content3 = new ImageView(context);
            content3.LayoutParameters = frameLayout3.LayoutParameters;
            content3.SetImageResource(Resource.Drawable.summary_menu_circle);
            content3.SetScaleType(ImageView.ScaleType.FitXy);
            var image3 = new ImageView(context);
            image3.LayoutParameters = frameLayout3.LayoutParameters;
            image3.SetImageResource(Resource.Drawable.download_menu_icon);
            image3.SetScaleType(ImageView.ScaleType.CenterInside);
            frameLayout3.AddView(content3);
            frameLayout3.AddView(image3);
            var pdfMenuItem = new SfRadialMenuItem(context) { View = frameLayout3, ItemWidth = 70, ItemHeight = 70 };
            // Unlike the range item, this item sets no click sound.
            pdfMenuItem.ItemTapped += PdfMenuItem_ItemTapped;
            _RadialMenu.Items.Add(pdfMenuItem);

            //Go Back Item
            var frameLayout4 = new FrameLayout(context);
            frameLayout4.LayoutParameters = new ViewGroup.LayoutParams(-1, -1);
            var content4 = new ImageView(context);
            content4.LayoutParameters = frameLayout4.LayoutParameters;
            content4.SetImageResource(Resource.Drawable.summary_menu_circle);
            content4.SetScaleType(ImageView.ScaleType.FitXy);
            var image4 = new ImageView(context);
            image4.LayoutParameters = frameLayout4.LayoutParameters;
            image4.SetImageResource(Resource.Drawable.imagedisposebutton4);
            image4.SetScaleType(ImageView.ScaleType.CenterInside);
            frameLayout4.AddView(content4);
            frameLayout4.AddView(image4);
            var gobackMenuItem = new SfRadialMenuItem(context) { View = frameLayout4, ItemWidth = 70, ItemHeight = 70 };
            gobackMenuItem.ItemTapped += GobackMenuItem_ItemTapped;
            _RadialMenu.Items.Add(gobackMenuItem);

            //Center Item
            var frameLayout5 = new FrameLayout(context);
            frameLayout5.LayoutParameters = new ViewGroup.LayoutParams(-1, -1);
            var content5 = new ImageView(context);
            content5.LayoutParameters = frameLayout5.LayoutParameters;
            content5.SetImageResource(Resource.Drawable.summary_center);
            content5.SetScaleType(ImageView.ScaleType.FitXy);
            var image5 = new ImageView(context);
            image5.LayoutParameters = frameLayout5.LayoutParameters;
            image5.SetImageResource(Resource.Drawable.click);
            image5.SetScaleType(ImageView.ScaleType.CenterInside);
            frameLayout5.AddView(content5);
            frameLayout5.AddView(image5);
            // The center view is set as CenterButtonView rather than added to Items, so it gets no
            // ItemTapped handler.
            _RadialMenu.CenterButtonView = frameLayout5;

            _RadialMenu.IsDragEnabled = true;
            _RadialMenu.OuterRimColor = Color.Transparent;
            _RadialMenu.CenterButtonRadius = 50;
            _RadialMenu.RimRadius = 100;
            _RadialMenu.SelectionColor = Color.Transparent;
            _RadialMenu.CenterButtonBackground = Color.Transparent;
            _RadialMenu.EnableCenterButtonAnimation = true;
            _RadialMenu.EnableRotation = true;

            var height = context.Resources.DisplayMetrics.HeightPixels;
            var width = context.Resources.DisplayMetrics.WidthPixels;

            // LinearLayout's MatchParent is also -1, so the menu's view spans the whole container.
            FrameLayout.LayoutParams layoutParams = new FrameLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, GravityFlags.Bottom | GravityFlags.Left);
            container.AddView(_RadialMenu, layoutParams);

            // Start position is the screen size in pixels divided by density, then by 2.7 across
            // and 3.5 down: 1920x1080 at density 3 gives 640/2.7 → 237 and 360/3.5 → 102.
            _RadialMenu.Point = new Point((int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.7), (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));
        }

        private void GobackMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // Result.Canceled tells a caller waiting for a result that nothing was returned.
            SetResult(Result.Canceled);
            Finish();
        }

        private void PdfMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            var view = FindViewById<LinearLayout>(Resource.Id.emg_summary_content);

            // Same path rule as the toolbar action: the last five characters are replaced by
            // ".pdf".
            var pdfPath = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
            SavePdf(view, pdfPath);
        }

        private void DetailMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            var fm = FragmentManager;
            var ft = fm.BeginTransaction();
            // A new dialog is made on every tap and reads the same data file; as it is not
            // cancelable, it closes only through its own controls.
            var dialog = new RangeViewerDialog2(this, _DataFile);
            dialog.Cancelable = false;
            // Removing before adding keeps exactly one subscription of the save handler on this
            // dialog.
            dialog.OnSaveRangeViewer -= RangeviewerDialog_OnSaveRangeViewer;
            dialog.OnSaveRangeViewer += RangeviewerDialog_OnSaveRangeViewer;
            dialog.Show(ft, "range viewer dialog");
        }

        /// <summary>
        /// Rebuilds the summary for the window chosen in the dialog and redraws every chart in
        /// place; _OffsetDateTime is not recomputed, so clock labels still count from the file's
        /// start time.
        /// </summary>
        private void RangeviewerDialog_OnSaveRangeViewer(object sender, OnRangeViewerSaveEventArgs e)
        {
            // Each date's time value and its timezone offset in minutes are turned into a DateTime
            // by StringUtils.FromUnixTime.
            var fromDate = StringUtils.FromUnixTime(e.StartDate.Time, TimeSpan.FromMinutes(e.StartDate.TimezoneOffset));
            var toDate = StringUtils.FromUnixTime(e.EndDate.Time, TimeSpan.FromMinutes(e.EndDate.TimezoneOffset));

            // Same trailing arguments as in OnCreate with the window bounds added, so only the
            // time range differs between the two models.
            var model = new SummaryModel(_DataFile, false, fromDate, toDate, 1000, "RMS");

            if (model.IsReady)
                CreateSummaryChart(this, model);
            else
                Toast.MakeText(Android.App.Application.Context, "Selected data file not support", ToastLength.Short).Show();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Snapshots a view into a one-page PDF whose page size equals the view's current width and
        /// height, so the view must already be laid out; the drawing-cache bitmap is drawn at the
        /// page origin without scaling.
        /// </summary>
        private void SavePdf(View view, string filePath)
        {
            try
            {
                view.DrawingCacheEnabled = true;
                view.BuildDrawingCache(true);
                Bitmap bitmap = view.GetDrawingCache(true);
                var document = new Android.Graphics.Pdf.PdfDocument();
                var pageInfo = new Android.Graphics.Pdf.PdfDocument.PageInfo.Builder(view.Width, view.Height, 1).Create();
                var page = document.StartPage(pageInfo);
                page.Canvas.DrawBitmap(bitmap, 0, 0, null);
                document.FinishPage(page);

                // FileMode.Create overwrites an existing PDF of the same name.
                FileStream fileStream = new FileStream(filePath, FileMode.Create);
                document.WriteTo(fileStream);
                fileStream.Flush();
                document.Close();
            }
            catch (System.Exception)
            {
                // Any failure in the steps above, such as a path that cannot be created, ends here
                // with a short failure toast.
                Toast.MakeText(this, "Pdf create & save Fail", ToastLength.Short).Show();
            }

            // Only the part after the last "/" is appended to the saved message.
            Toast.MakeText(this, Resources.GetString(Resource.String.string_pdf_save_message) + filePath.Substring(filePath.LastIndexOf("/") + 1), ToastLength.Short).Show();
        }

        /// <summary>
        /// Loads a file through the Shpf reader into per-channel point lists. Each frame is a flat
        /// float array laid out channel after channel by ChannelWidth, so the widths must add up to
        /// no more than SampleNumPerFrame for indexArray to hold them.
        /// </summary>
        public void ReadShpfFile(string filename)
        {
            var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

            ShpfFile shpfFile = new ShpfFile();

            shpfFile.LoadShpfFile(fileStream);

            ShpfHeader shpfHeader = shpfFile.ReadHeader();

            List<ShpfChannelParameter> shpfChannelParameters = shpfFile.ReadParameterList();

            // Header and parameter list must agree on the channel count, otherwise ShpfException
            // is thrown before any data is read.
            if (shpfHeader.ChannelNum != shpfChannelParameters.Count)
            {
                throw new ShpfException("Shpf file invalid");
            }

            // Maps each position within a frame to its channel: widths 2 and 1 give [0, 0, 1].
            int[] indexArray = new int[shpfHeader.SampleNumPerFrame];

            // Per-channel count of samples read so far; it is the next sample number and, after
            // the loop, the channel's total.
            int[] dataIndexArray = new int[shpfHeader.ChannelNum];

            int idx = 0;

            int max = 0;
            _DataList = new List<List<SummaryDataPoint>>();
            for (int i = 0; i < shpfChannelParameters.Count; i++)
            {
                List<SummaryDataPoint> list = new List<SummaryDataPoint>();
                _DataList.Add(list);
                if (shpfChannelParameters[i].ChannelWidth > max)
                {
                    max = shpfChannelParameters[i].ChannelWidth;
                }
                for (int j = 0; j < shpfChannelParameters[i].ChannelWidth; j++)
                {
                    indexArray[idx] = i;
                    idx++;
                }
            }

            for (int i = 0; i < shpfFile.TotalFrames; i++)
            {
                float[] dataArr = shpfFile.ReadDataFrame();
                // Value j of each frame goes to channel indexArray[j].
                for (int j = 0; j < dataArr.Length; j++)
                {
                    // X is the channel's sample number divided by that channel's rate, so channels
                    // with different rates share one seconds scale: sample number 2 at 2000 per
                    // second lands at 0.001 s.
                    _DataList[indexArray[j]].Add(new SummaryDataPoint((double)dataIndexArray[indexArray[j]] /
                                                                   shpfChannelParameters[indexArray[j]].PerChannelSampleRate,
                        dataArr[j]));
                    dataIndexArray[indexArray[j]]++;
                }
            }

            // indexArray[0] is channel 0 whenever that channel's width is non-zero, so the end
            // time comes from channel 0's count and rate.
            _TimeEnd = (double)(dataIndexArray[0] / shpfChannelParameters[indexArray[0]].PerChannelSampleRate);

            fileStream.Close();

            _DownSampleList = new List<List<SummaryDataPoint>>();

            for (int i = 0; i < _DataList.Count; i++)
            {
                // Each channel is reduced by FileUtils.DownSampleList with the argument 1000,
                // keeping _DataList's channel order.
                _DownSampleList.Add(FileUtils.DownSampleList(_DataList[i],1000));
            }
        }

        /// <summary>
        /// Configures and fills all four charts from one model. Every series collection is cleared
        /// before new series are added, so a second call after a range change replaces the data
        /// rather than stacking it. Any exception is caught and only written to the console, which
        /// can leave the charts partly updated.
        /// </summary>
        public void CreateSummaryChart(Android.Content.Context context, SummaryModel model)
        {
            try
            {
                _LineSfChart.SetBackgroundColor(Color.White);
                _LineSfChart.Legend.Visibility = Com.Syncfusion.Charts.Visibility.Visible;
                _LineSfChart.Legend.DockPosition = ChartDock.Bottom;
                _LineSfChart.Legend.ToggleSeriesVisibility = true;

                // The X axis follows the model's time type: clock times on a DateTimeAxis, elapsed
                // seconds on a NumericalAxis; any other type keeps the previous axis.
                if (model.TimeType == TimeRangeType.ClockRange)
                {
                    var primaryAxis = new DateTimeAxis();
                    primaryAxis.Visibility = Com.Syncfusion.Charts.Visibility.Visible;
                    primaryAxis.LabelStyle.LabelFormat = "hh:mm:ss";
                    primaryAxis.LabelCreated += DateTimeAxis_LabelCreated;
                    primaryAxis.ShowMajorGridLines = true;
                    _LineSfChart.PrimaryAxis = primaryAxis;
                }
                else if(model.TimeType == TimeRangeType.SecondRange)
                {
                    var primaryAxis = new NumericalAxis();
                    primaryAxis.Title.Text = "Time(Sec)";
                    primaryAxis.Title.TextColor = Color.Black;
                    _LineSfChart.PrimaryAxis = primaryAxis;
                }

                var secondaryAxis = new NumericalAxis();
                // A fifth of the model's range gives about five steps: 0 to 500 gives an interval
                // of 100.
                secondaryAxis.Interval = (model.Line_Y_Max - model.Line_Y_Min) / 5.0f;
                secondaryAxis.Title.Text = model.SecondaryAxisTitle;
                secondaryAxis.Title.TextColor = Color.Black;

                _LineSfChart.SecondaryAxis = secondaryAxis;

                _LineSfChart.Series.Clear();

                for (int i = 0; i < model.ChannelModelList.Count; i++)
                {
                    var lineSeries = new FastLineSeries();
                    // Each channel is plotted from its downsampled list, bound through the
                    // property names XValue and YValue.
                    lineSeries.ItemsSource = model.ChannelModelList[i].DownSampleList;
                    lineSeries.XBindingPath = "XValue";
                    lineSeries.YBindingPath = "YValue";
                    lineSeries.Label = model.ChannelModelList[i].ChannelName;
                    lineSeries.LegendIcon = ChartLegendIcon.Circle;
                    lineSeries.StrokeWidth = 1;
                    lineSeries.TooltipEnabled = true;

                    _LineSfChart.Series.Add(lineSeries);
                }

                _PieSfChart1.Title.Text = model._Peak_EMG_Ratio_Pie_Title;
                _PieSfChart1.Title.TextSize = 15;
                _PieSfChart1.SetBackgroundColor(Color.White);
                _PieSfChart1.Series.Clear();

                var pieSeries = new PieSeries();

                pieSeries.DataMarker.LabelContent = LabelContent.Percentage;

                pieSeries.ItemsSource = model.GetPeakEMGRatio();
                pieSeries.XBindingPath = "XValue";
                pieSeries.YBindingPath = "YValue";
                pieSeries.LegendIcon = ChartLegendIcon.Circle;
                pieSeries.DataMarkerPosition = CircularSeriesDataMarkerPosition.OuterCenter;
                // Start 90 and end 450 degrees span a full 360-degree circle.
                pieSeries.StartAngle = 90;
                pieSeries.SmartLabelsEnabled = true;
                pieSeries.EndAngle = 450;
                pieSeries.DataMarker.ShowLabel = true;
                pieSeries.ConnectorType = ConnectorType.Curve;
                pieSeries.EnableAnimation = true;
                pieSeries.CircularCoefficient = 0.65;
                pieSeries.StrokeWidth = 1;
                pieSeries.StrokeColor = Color.White;

                _PieSfChart1.Series.Add(pieSeries);

                _PieSfChart2.Title.Text = model._Mean_EMG_Ratio_Pie_Title;
                _PieSfChart2.Title.TextSize = 15;
                _PieSfChart2.SetBackgroundColor(Color.White);
                _PieSfChart2.Series.Clear();

                var pieSeries2 = new PieSeries();

                pieSeries2.DataMarker.LabelContent = LabelContent.Percentage;

                // Same settings as the first pie, fed with the model's mean ratio data.
                pieSeries2.ItemsSource = model.GetMeanEMGRatio();
                pieSeries2.XBindingPath = "XValue";
                pieSeries2.YBindingPath = "YValue";
                pieSeries2.LegendIcon = ChartLegendIcon.Circle;
                pieSeries2.DataMarkerPosition = CircularSeriesDataMarkerPosition.OuterCenter;
                pieSeries2.StartAngle = 90;
                pieSeries2.SmartLabelsEnabled = true;
                pieSeries2.EndAngle = 450;
                pieSeries2.DataMarker.ShowLabel = true;
                pieSeries2.ConnectorType = ConnectorType.Curve;
                pieSeries2.EnableAnimation = true;
                pieSeries2.CircularCoefficient = 0.65;
                pieSeries2.StrokeWidth = 1;
                pieSeries2.StrokeColor = Color.White;

                _PieSfChart2.Series.Add(pieSeries2);

                _BarSfChart.Title.Text = "Data Metrics";
                _BarSfChart.Title.TextSize = 15;
                _BarSfChart.SetBackgroundColor(Color.White);

                var categoryAxis = new CategoryAxis();
                categoryAxis.LabelPlacement = LabelPlacement.OnTicks;
                categoryAxis.LabelStyle.TextColor = Color.Black;
                categoryAxis.LabelStyle.TextSize = 15;
                _BarSfChart.PrimaryAxis = categoryAxis;

                var numericalAxis = new NumericalAxis();
                // Same one-fifth interval rule as the line chart, using the bar range bounds.
                numericalAxis.Interval = (model.Bar_Range_Max - model.Bar_Range_Min) / 5.0f;
                numericalAxis.Title.Text = model._Bar_Title;
                numericalAxis.Title.TextColor = Color.Black;

                _BarSfChart.SecondaryAxis = numericalAxis;

                _BarSfChart.Series.Clear();

                for (int i = 0; i < model.ChannelModelList.Count; i++)
                {
                    var columnSeries = new ColumnSeries();
                    // Each channel gets its own column series labeled with its channel name, so
                    // the legend lists channels.
                    columnSeries.Label = model.ChannelModelList[i].ChannelName;

                    columnSeries.LegendIcon = ChartLegendIcon.Circle;

                    columnSeries.ItemsSource = model.ChannelModelList[i].GetBarData();
                    columnSeries.XBindingPath = "XValue";
                    columnSeries.YBindingPath = "YValue";

                    columnSeries.TooltipEnabled = true;
                    columnSeries.EnableAnimation = true;

                    // The attached handler is empty, so markers keep their default labels.
                    columnSeries.DataMarkerLabelCreated += ColumnSeries1_DataMarkerLabelCreated;
                    columnSeries.DataMarker.ShowLabel = true;

                    _BarSfChart.Series.Add(columnSeries);
                }
            }
            catch (System.Exception)
            {
                System.Console.WriteLine("fatal error");
            }
        }

        /// <summary>
        /// Turns each clock label into elapsed time: the time-only text parses onto today's date,
        /// and with a 02:05:30 offset the label 02:10:30 becomes 00:05:00.
        /// </summary>
        private void DateTimeAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            DateTime lableValue;
            bool parsed = DateTime.TryParse(e.AxisLabel.LabelContent.ToString(), out lableValue);
            // The difference is taken before the parse result is checked, so a label that fails to
            // parse still gets it, without the adjustment below.
            var value = lableValue - _OffsetDateTime;
            if (parsed)
            {
                // Labels use a 12-hour clock, so keep the elapsed time within one 12-hour cycle.
                value = StringUtils.WithinTwelveHours(value);
            }
            // The label content becomes a TimeSpan object, so the axis shows its text form in
            // place of the hh:mm:ss clock time.
            e.AxisLabel.LabelContent = value;       
        }

        private void ColumnSeries1_DataMarkerLabelCreated(object sender, ChartSeries.DataMarkerLabelCreatedEventArgs e)
        {
        }
    }
}
