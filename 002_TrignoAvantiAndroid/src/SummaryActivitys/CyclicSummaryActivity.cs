/*
 * Shows a cyclic summary of one recorded data file on a landscape screen. The file path arrives as
 * the "datafile" intent extra. OnCreate builds a SummaryCyclicModel from it, and OnResume, once
 * that model reports ready, fills one layout with a time line chart per channel and another with
 * an average chart per channel. Time axis labels are rewritten as time elapsed since the
 * recording's start clock time, which OnCreate stores in _OffsetDateTime. The content area can be
 * saved as a one-page PDF next to the data file. A radial menu can also open a range picker dialog
 * or close the screen, and ReadShpfFile parses a raw file into per-channel point lists held in
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoLayout;
using VelleRel.TrignoSummary;
using Syncfusion.SfRadialMenu.Android;
using Android.Support.V7.Widget;
using Shpf;
using Shpf.Exceptions;
using Android.Graphics;
using Android.Graphics.Pdf;
using System.IO;
using Android.Text;
using Com.Syncfusion.Charts;

namespace TrignoAvantiAndroid.SummaryActivitys
{

    [Activity(Label = "Cyclic Summary",

        Theme = "@style/MyTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]

    public class CyclicSummaryActivity : ActionBarActivity
    {
        private readonly int RANGE_ACTIVITY_CODE = 3;

        /// <summary>
        /// Layout weight given to every chart, with a height of 0, so the charts in one container
        /// split its height equally.
        /// </summary>
        private int weight = 1;
        private LinearLayout _LinechartLayout;
        private LinearLayout _AverageLayout;

        /// <summary>
        /// Per-channel point lists filled by ReadShpfFile, in channel order, with X in seconds from
        /// the start of that channel.
        /// </summary>
        private List<List<SummaryDataPoint>> _DataList;
        /// <summary>
        /// Copies of each _DataList channel reduced to 1000 points by FileUtils.DownSampleList, at
        /// the same index as the source channel.
        /// </summary>
        private List<List<SummaryDataPoint>> _DownSampleList;

        private EditText _TitleEditText;

        private IMenu mOptionMenu;
        private Android.Support.V7.Widget.Toolbar mToolbar;

        private double _TimeStart;
        private double _TimeEnd;
        /// <summary>
        /// Palette colours from the chart library's default palette. Charts pick one by channel
        /// index modulo the palette size, so colours repeat once there are more channels than
        /// colours.
        /// </summary>
        private List<Android.Graphics.Color> _ColorSet = new ChartColorModel(ChartColorPalette.Default).GetColors(ChartColorPalette.Default);

        SfRadialMenu _RadialMenu;
        RelativeLayout _RootLayout;

        private string _DataFile;
        /// <summary>
        /// Reference clock time on today's date that DateTimeAxis_LabelCreated subtracts from each
        /// parsed axis label to get elapsed time.
        /// </summary>
        private DateTime _OffsetDateTime;

        /// <summary>
        /// Summary model built once in OnCreate and read by OnResume each time the screen comes
        /// back, which redraws both chart layouts.
        /// </summary>
        private SummaryCyclicModel _SCM;

        protected override void OnCreate(Bundle savedInstanceState)

        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Cycle);
            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(mToolbar);

            _TitleEditText = FindViewById<EditText>(Resource.Id.titleText);
            _LinechartLayout = FindViewById<LinearLayout>(Resource.Id.linechartLayout);
            _AverageLayout = FindViewById<LinearLayout>(Resource.Id.averageLayout);



            _RootLayout = FindViewById<RelativeLayout>(Resource.Id.cRootLayout);

            // Without the extra, the fallback text is used as the path, and the model built from
            // it is what OnResume checks through IsReady.
            _DataFile = Intent.GetStringExtra("datafile") ?? "Data not available";

            // The model reads the file here, in OnCreate, so OnResume only has to check IsReady
            // and draw.
            _SCM = new SummaryCyclicModel(_DataFile, false, 1000f, "RMS", "Trigger");

            // Puts the start time on today's date with the hour folded to a 12-hour value to match
            // the "hh:mm:ss" axis labels. For example 15:04:05 becomes 03:04:05, while 12:30 and
            // 00:10 keep their hours.
            _OffsetDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, _SCM.StartDateTime.Hour > 12 ? _SCM.StartDateTime.Hour - 12 : _SCM.StartDateTime.Hour, _SCM.StartDateTime.Minute, _SCM.StartDateTime.Second);

            // Keeps only the text after the last "/", for example "/data/run.shpf" gives
            // "run.shpf". With no "/" the index is -1, so the whole string is kept.
            var filenameOnly = _DataFile.Substring(_DataFile.LastIndexOf("/") + 1);
            // Removes the extension, for example "run.shpf" becomes "run". A name with no "." is
            // kept whole.
            var dotIndex = filenameOnly.LastIndexOf(".");
            if (dotIndex >= 0)
                filenameOnly = filenameOnly.Substring(0, dotIndex);
            _TitleEditText.Text = filenameOnly;

            _TitleEditText.TextChanged += _TitleEditText_TextChanged;
        }

        private void _TitleEditText_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        protected override void OnResume()
        {
            base.OnResume();
            
            // Both chart methods clear their container before adding charts, so redrawing on every
            // resume does not stack duplicates.
            if (_SCM.IsReady)
            {
                CreateLineChart(this, _LinechartLayout, _SCM);
                CreateAverageChart(this, _AverageLayout, _SCM);
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }
        }
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.save_pdf:
                    View view = FindViewById<LinearLayout>(Resource.Id.cContentLayout);
                    // Drops the last five characters of the data path and appends ".pdf", so
                    // "/data/run.shpf" becomes "/data/run.pdf" in the same folder.
                    string _TargetFile = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
                    SavePdf(view, _TargetFile);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);

            }
        }


        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        #region SfRadialMenu status
        /// <summary>
        /// Builds a radial menu with three items (range details, PDF export, go back) around a gear
        /// centre button, adds it to the given container and places it. Each item stacks a white
        /// round rim image under its icon in a FrameLayout, and the icon is drawn centred inside
        /// the rim.
        /// </summary>
        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {
            _RadialMenu = new Syncfusion.SfRadialMenu.Android.SfRadialMenu(context);
            _RadialMenu.RimColor = Android.Graphics.Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;
            #region detail_download
            FrameLayout detail_layout = new FrameLayout(context);
            detail_layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView rim_detail_view = new ImageView(context);
            rim_detail_view.LayoutParameters = detail_layout.LayoutParameters;
            rim_detail_view.SetImageResource(Resource.Drawable.trigno_round_white);
            rim_detail_view.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView detail_view = new ImageView(context);
            detail_view.LayoutParameters = detail_layout.LayoutParameters;
            detail_view.SetImageResource(Resource.Drawable.chart_compare);
            detail_view.SetScaleType(ImageView.ScaleType.CenterInside);
            detail_layout.AddView(rim_detail_view);
            detail_layout.AddView(detail_view);
            // Each item is 70 by 70, inside a rim radius of 100 and around a centre button radius
            // of 50 set below.
            SfRadialMenuItem DetailMenuItem = new SfRadialMenuItem(context) { View = detail_layout, ItemWidth = 70, ItemHeight = 70 };
            DetailMenuItem.ItemTapped += DetailMenuItem_ItemTapped;
            DetailMenuItem.PlaySoundEffect(SoundEffects.Click);
            DetailMenuItem.SoundEffectsEnabled = true;
            _RadialMenu.Items.Add(DetailMenuItem);
            #endregion
            #region pdf
            FrameLayout pdf_layout = new FrameLayout(context);
            pdf_layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView rim_pdf_view = new ImageView(context);
            rim_pdf_view.LayoutParameters = pdf_layout.LayoutParameters;
            rim_pdf_view.SetImageResource(Resource.Drawable.trigno_round_white);
            rim_pdf_view.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView pdf_view = new ImageView(context);
            pdf_view.LayoutParameters = pdf_layout.LayoutParameters;
            pdf_view.SetImageResource(Resource.Drawable.chart_pdf);
            pdf_view.SetScaleType(ImageView.ScaleType.CenterInside);
            pdf_layout.AddView(rim_pdf_view);
            pdf_layout.AddView(pdf_view);
            SfRadialMenuItem PdfMenuItem = new SfRadialMenuItem(context) { View = pdf_layout, ItemWidth = 70, ItemHeight = 70 };
            PdfMenuItem.ItemTapped += PdfMenuItem_ItemTapped;
            _RadialMenu.Items.Add(PdfMenuItem);
            #endregion
            #region goback
            FrameLayout goback_layout = new FrameLayout(context);
            goback_layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView rim_goback_view = new ImageView(context);
            rim_goback_view.LayoutParameters = goback_layout.LayoutParameters;
            rim_goback_view.SetImageResource(Resource.Drawable.trigno_round_white);
            rim_goback_view.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView goback_view = new ImageView(context);
            goback_view.LayoutParameters = goback_layout.LayoutParameters;
            goback_view.SetImageResource(Resource.Drawable.file_go_back);
            goback_view.SetScaleType(ImageView.ScaleType.CenterInside);
            goback_layout.AddView(rim_goback_view);
            goback_layout.AddView(goback_view);
            SfRadialMenuItem GobackMenuItem = new SfRadialMenuItem(context) { View = goback_layout, ItemWidth = 70, ItemHeight = 70 };
            GobackMenuItem.ItemTapped += GobackMenuItem_ItemTapped;
            _RadialMenu.Items.Add(GobackMenuItem);
            #endregion

            #region center
            FrameLayout frame_layout = new FrameLayout(context);
            frame_layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView center_view = new ImageView(context);
            center_view.LayoutParameters = frame_layout.LayoutParameters;
            center_view.SetImageResource(Resource.Drawable.trigno_circle_rim);
            center_view.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView center_img = new ImageView(context);
            center_img.LayoutParameters = frame_layout.LayoutParameters;
            center_img.SetImageResource(Resource.Drawable.gear_icon);
            center_img.SetScaleType(ImageView.ScaleType.CenterInside);
            frame_layout.AddView(center_view);
            frame_layout.AddView(center_img);

            // The centre button gets the gear icon over a rim image, with transparent backgrounds,
            // rotation and drag enabled.
            _RadialMenu.CenterButtonView = frame_layout;
            _RadialMenu.IsDragEnabled = true;
            _RadialMenu.OuterRimColor = Android.Graphics.Color.Transparent;
            _RadialMenu.CenterButtonRadius = 50;
            _RadialMenu.RimRadius = 100;
            _RadialMenu.SelectionColor = Android.Graphics.Color.Transparent;
            _RadialMenu.CenterButtonBackground = Android.Graphics.Color.Transparent;
            _RadialMenu.EnableCenterButtonAnimation = true;
            _RadialMenu.EnableRotation = true;
            #endregion

            double height = context.Resources.DisplayMetrics.HeightPixels;
            double width = context.Resources.DisplayMetrics.WidthPixels;

            FrameLayout.LayoutParams param = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent
                , ViewGroup.LayoutParams.MatchParent, GravityFlags.Bottom | GravityFlags.Left);
            container.AddView(_RadialMenu, param);
            // Places the menu from the screen size in density-independent units: a fifth-of-screen
            // style split of width / 2.7 and height / 3.5. For example a 1280 by 800 pixel screen
            // at density 2 gives 640 by 400 units and a point of (237, 114) after truncation.
            _RadialMenu.Point = new Point((int)(((double)context.Resources.DisplayMetrics.WidthPixels / (double)context.Resources.DisplayMetrics.Density) / 2.7)
                , (int)(((double)context.Resources.DisplayMetrics.HeightPixels / (double)context.Resources.DisplayMetrics.Density) / 3.5));
        }

        /// <summary>
        /// Returns Canceled to the calling activity and closes this screen.
        /// </summary>
        private void GobackMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            SetResult(Result.Canceled);
            Finish();
        }

        /// <summary>
        /// Same export as the toolbar's save_pdf item: the content layout goes to a PDF named after
        /// the data file.
        /// </summary>
        private void PdfMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            View view = FindViewById<LinearLayout>(Resource.Id.cContentLayout);
            string _TargetFile = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
            SavePdf(view, _TargetFile);

        }

        /// <summary>
        /// Opens the range viewer dialog for the current data file. Cancelable is false, so the
        /// dialog cannot be dismissed by tapping outside it or pressing back.
        /// </summary>
        private void DetailMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            FragmentManager ft = FragmentManager;
            FragmentTransaction ftTransaction = ft.BeginTransaction();
            RangeViewerDialog2 rangeviewerDialog = new RangeViewerDialog2(this, _DataFile);
            rangeviewerDialog.Cancelable = false;
            // Removing the handler before adding it keeps it attached exactly once to this dialog.
            rangeviewerDialog.OnSaveRangeViewer -= RangeviewerDialog_OnSaveRangeViewer;
            rangeviewerDialog.OnSaveRangeViewer += RangeviewerDialog_OnSaveRangeViewer;
            rangeviewerDialog.Show(ftTransaction, "range viewer dialog");
        }
        #endregion


        /// <summary>
        /// Called when the range dialog is saved; builds a SummaryModel over the chosen start and
        /// end times and reports by toast when that model is not ready.
        /// </summary>
        private void RangeviewerDialog_OnSaveRangeViewer(object sender, OnRangeViewerSaveEventArgs e)
        {
            // Time is a millisecond value and TimezoneOffset is in minutes, which
            // TimeSpan.FromMinutes turns into the offset passed to StringUtils.FromUnixTime.
            var startCalendar = StringUtils.FromUnixTime(e.StartDate.Time, TimeSpan.FromMinutes((double)e.StartDate.TimezoneOffset));
            var endCalendar = StringUtils.FromUnixTime(e.EndDate.Time, TimeSpan.FromMinutes((double)e.EndDate.TimezoneOffset));

            // Uses the same 1000f value and "RMS" setting as the cyclic model built in OnCreate,
            // limited to the chosen time range.
            var summaryModel = new SummaryModel(_DataFile, false, startCalendar, endCalendar, 1000f, "RMS", TimeRangeType.Range);

            if (!summaryModel.IsReady)
            {
                Toast.MakeText(Android.App.Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }


        /// <summary>
        /// Renders the view into a bitmap, places it on a single PDF page of the view's exact pixel
        /// size and writes the page to filePath. Any exception in these steps, including file
        /// errors, shows a failure toast instead of propagating.
        /// </summary>
        private void SavePdf(Android.Views.View view, string filePath)
        {
            try
            {
                // The drawing cache must be enabled and built before GetDrawingCache returns a
                // bitmap of the view's current content.
                view.DrawingCacheEnabled = true;
                view.BuildDrawingCache(true);
                Bitmap b = view.GetDrawingCache(true);
                PdfDocument document = new PdfDocument();
                // Page size equals the view's width and height, and the page number is 1.
                PdfDocument.PageInfo pi = new PdfDocument.PageInfo.Builder(view.Width, view.Height, 1).Create();
                PdfDocument.Page page = document.StartPage(pi);
                page.Canvas.DrawBitmap(b, 0, 0, null);
                document.FinishPage(page);
                // FileMode.Create replaces an existing PDF with the same name.
                FileStream fs = new FileStream(filePath, FileMode.Create);
                document.WriteTo(fs);
                fs.Flush();
                fs.Close();
                document.Close();
                // The toast names only the file, the text after the last "/", for example
                // "run.pdf".
                Toast.MakeText(this, Resources.GetString(Resource.String.toast_pdf_save) + filePath.Substring(filePath.LastIndexOf("/") + 1), ToastLength.Long).Show();

            }
            catch (Exception)
            {
                // Any exception in the steps above ends here.
                Toast.MakeText(this, "Pdf create & save Fail", ToastLength.Long).Show();
            }
        }


        /// <summary>
        /// Parses a raw file into _DataList, sets _TimeEnd and fills _DownSampleList. Throws
        /// ShpfException when the header's channel count differs from the number of channel
        /// parameter entries.
        /// </summary>
        public void ReadShpfFile(string filename)
        {
            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            var shpfFile = new ShpfFile();
            shpfFile.LoadShpfFile(fileStream);
            var shpfHeader = shpfFile.ReadHeader();
            var parameterList = shpfFile.ReadParameterList();
            // The per-channel loops below index parameterList by channel, so the two counts must
            // match.
            if (shpfHeader.ChannelNum != parameterList.Count)
            {
                throw new ShpfException("Shpf file invalid");
            }
            // frameNumberMap maps each value slot in a frame to its channel. For example, channel
            // widths of 2 and 1 give the map [0, 0, 1]. The sum of all widths must not exceed
            // SampleNumPerFrame, or the array write below goes out of range.
            int[] frameNumberMap = new int[shpfHeader.SampleNumPerFrame];
            int[] channelDataOffsets = new int[shpfHeader.ChannelNum];
            int totalWidth = 0;
            int maxChannelWidth = 0;

            _DataList = new List<List<SummaryDataPoint>>();
            for (int channelIndex = 0; channelIndex < parameterList.Count; channelIndex++)
            {
                List<SummaryDataPoint> channel = new List<SummaryDataPoint>();
                _DataList.Add(channel);
                if (parameterList[channelIndex].ChannelWidth > maxChannelWidth)
                {
                    maxChannelWidth = parameterList[channelIndex].ChannelWidth;
                }
                // A channel of width N takes N consecutive slots in every frame, in channel order.
                for (int channelWidthIndex = 0; channelWidthIndex < parameterList[channelIndex].ChannelWidth; channelWidthIndex++)
                {
                    frameNumberMap[totalWidth] = channelIndex;
                    totalWidth++;
                }
            }

            for (int frameIndex = 0; frameIndex < shpfFile.TotalFrames; frameIndex++)
            {
                float[] frameArray = shpfFile.ReadDataFrame();
                for (int shpwIndex = 0; shpwIndex < frameArray.Length; shpwIndex++)
                {
                    // Each value goes to its slot's channel. X is that channel's running sample
                    // count divided by its own sample rate, so at rate 1000 the 2000th sample of a
                    // channel has an X of 2. Channels with different rates or widths therefore
                    // keep their own time scales.
                    _DataList[frameNumberMap[shpwIndex]]
                        .Add(new SummaryDataPoint(channelDataOffsets[frameNumberMap[shpwIndex]]
                        / parameterList[frameNumberMap[shpwIndex]].PerChannelSampleRate, frameArray[shpwIndex]));
                    channelDataOffsets[frameNumberMap[shpwIndex]]++;
                }
            }

            // End time comes from channel 0 alone: its total sample count over the rate of the
            // channel in slot 0, for example 5000 samples at 1000 gives 5.
            _TimeEnd = channelDataOffsets[0] / parameterList[frameNumberMap[0]].PerChannelSampleRate;
            fileStream.Close();

            _DownSampleList = new List<List<SummaryDataPoint>>();
            for (int i = 0; i < _DataList.Count; i++)
            {
                // Reduces every channel to 1000 points with FileUtils.DownSampleList.
                _DownSampleList.Add(FileUtils.DownSampleList(_DataList[i], 1000));
            }
        }


        /// <summary>
        /// Replaces the container's content with one time-series chart per channel of the model,
        /// stacked with equal height. Each chart draws the channel's downsampled data and marks
        /// each cycle range with a strip line.
        /// </summary>
        public void CreateLineChart(Context context, LinearLayout container, SummaryCyclicModel model)
        {
            container.RemoveAllViews();
            for (var index = 0; index < model.ChannelModelList.Count; index++)
            {


                var chart = new SfChart(context);
                chart.SetBackgroundColor(Android.Graphics.Color.White);
                // Height 0 plus the shared weight lets the layout split the height between the
                // charts.
                chart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, weight);
                chart.Title.Text = model.ChannelModelList[index].ModelName;
                chart.Title.TextSize = 20f;
                chart.Title.SetTextColor(Android.Graphics.Color.Black);
                chart.SetBackgroundColor(Android.Graphics.Color.White);
                DateTimeAxis primaryAxis = new DateTimeAxis();
                primaryAxis.Visibility = Com.Syncfusion.Charts.Visibility.Visible;
                // Labels are first formatted on a 12-hour clock, then rewritten by
                // DateTimeAxis_LabelCreated into elapsed time.
                primaryAxis.LabelStyle.LabelFormat = "hh:mm:ss";
                primaryAxis.LabelCreated += DateTimeAxis_LabelCreated;
                primaryAxis.ShowMajorGridLines = true;
                chart.PrimaryAxis = primaryAxis;
                NumericalAxis secondaryAxis = new NumericalAxis();
                // Five equal steps across the model's Y range; for example a range of 0 to 10
                // gives an interval of 2. The same range applies to every channel's chart.
                secondaryAxis.Interval = (model.Line_Y_Max - model.Line_Y_Min) / 5f;
                secondaryAxis.Title.Text = model.ChannelModelList[index].AxisLabel;
                secondaryAxis.Title.TextColor = Android.Graphics.Color.Black;
                chart.SecondaryAxis = secondaryAxis;
                chart.Series.Clear();
                FastLineSeries fastLineSeries1 = new FastLineSeries();
                fastLineSeries1.ItemsSource = model.ChannelModelList[index].DownSampleData;
                fastLineSeries1.XBindingPath = "XValue";
                fastLineSeries1.YBindingPath = "YValue";
                fastLineSeries1.LegendIcon = ChartLegendIcon.SeriesType;

                // With a palette of N colours, channel N reuses the first colour.
                fastLineSeries1.Color = _ColorSet[index % _ColorSet.Count];
                fastLineSeries1.StrokeWidth = 1;
                fastLineSeries1.TooltipEnabled = true;
                chart.Series.Add(fastLineSeries1);

                // Each cycle range becomes a shaded band on the time axis, starting at the range
                // start.
                foreach (var _range in model.ChannelModelList[index]._CycleRangeList)
                {
                    DateTimeStripLine strip = new DateTimeStripLine();
                    strip.WidthType = DateTimeIntervalType.Seconds;

                    strip.Start = StringUtils.ConvertToCalendar(_range.Start).Time;
                    long start_calendar = StringUtils.ConvertToCalendar(_range.Start).Time.Time;
                    long end_calendar = StringUtils.ConvertToCalendar(_range.End).Time.Time;
                    // Duration in whole seconds, since Time is in milliseconds and integer
                    // division truncates; for example 2500 ms gives 2 s.
                    long sec_calndar = (end_calendar - start_calendar) / 1000;
                    strip.Width = sec_calndar;

                    primaryAxis.StripLines.Add(strip);
                }
                
                container.AddView(chart);
            }
        }




        /// <summary>
        /// Replaces the container's content with one average chart per channel. Each chart draws a
        /// translucent band between the High and Low values of StandardDeviationList and a thicker
        /// line of its YValue, on fixed axis limits taken from the channel model.
        /// </summary>
        public void CreateAverageChart(Context context, LinearLayout container, SummaryCyclicModel model)
        {
            container.RemoveAllViews();
            for (var index = 0; index < model.ChannelModelList.Count; index++)
            {

                var chart = new SfChart(context);
                chart.SetBackgroundColor(Android.Graphics.Color.White);
                chart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, weight);
                chart.Title.Text = model.ChannelModelList[index].ModelName + Resources.GetString(Resource.String.chart_text_chart);
                chart.Title.TextSize = 20f;
                chart.Title.SetTextColor(Android.Graphics.Color.Black);
                chart.SetBackgroundColor(Android.Graphics.Color.White);
                // X limits come from NormalMin and NormalMax rather than from the data, so every
                // chart for a channel shares the same horizontal scale.
                chart.PrimaryAxis = new NumericalAxis()
                {
                    Minimum = model.ChannelModelList[index].NormalMin,
                    Maximum = model.ChannelModelList[index].NormalMax,
                };
                NumericalAxis secondaryAxis = new NumericalAxis();
                secondaryAxis.Minimum = model.ChannelModelList[index].Min;
                secondaryAxis.Maximum = model.ChannelModelList[index].Max;
                secondaryAxis.Title.Text = model.ChannelModelList[index].AxisLabel;
                secondaryAxis.Title.TextColor = Android.Graphics.Color.Black;
                chart.SecondaryAxis = secondaryAxis;
                chart.Series.Clear();
                // The band is drawn first so the average line added later is painted over it.
                RangeAreaSeries rangeArea = new RangeAreaSeries();
                rangeArea.ItemsSource = model.ChannelModelList[index].StandardDeviationList;
                rangeArea.XBindingPath = "XValue";
                rangeArea.High = "High";
                rangeArea.Low = "Low";
                // Alpha 0.5 keeps the line and grid visible through the band.
                rangeArea.Alpha = 0.5f;
                rangeArea.StrokeColor = Android.Graphics.Color.LightBlue;
                rangeArea.Color = Android.Graphics.Color.AliceBlue;
                rangeArea.StrokeWidth = 1;
                rangeArea.TooltipEnabled = true;
                rangeArea.EnableAnimation = true;
                chart.Series.Add(rangeArea);

                // Uses the same colour per channel as CreateLineChart, with stroke width 3 instead
                // of 1.
                FastLineSeries fastLineSeries1 = new FastLineSeries();
                fastLineSeries1.ItemsSource = model.ChannelModelList[index].StandardDeviationList;
                fastLineSeries1.XBindingPath = "XValue";
                fastLineSeries1.YBindingPath = "YValue";
                fastLineSeries1.LegendIcon = ChartLegendIcon.SeriesType;
                fastLineSeries1.Color = _ColorSet[index % _ColorSet.Count];
                fastLineSeries1.StrokeWidth = 3;
                fastLineSeries1.TooltipEnabled = true;
                chart.Series.Add(fastLineSeries1);



                container.AddView(chart);
            }
        }


        /// <summary>
        /// Replaces each time axis label with the elapsed time since _OffsetDateTime, for example a
        /// label of 03:04:10 with an offset of 03:04:05 becomes 00:00:05.
        /// </summary>
        private void DateTimeAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            DateTime datetime;
            // The parsed value takes today's date and the label's 12-hour clock time, which
            // matches how _OffsetDateTime was built in OnCreate.
            bool parsed = DateTime.TryParse(e.AxisLabel.LabelContent.ToString(), out datetime);
            // When parsing fails, datetime is DateTime.MinValue, so the difference is a large
            // negative span and it is written unchanged.
            TimeSpan timeSpan = datetime - _OffsetDateTime;
            if (parsed)
            {
                // Labels use a 12-hour clock, so keep the elapsed time within one 12-hour cycle.
                timeSpan = StringUtils.WithinTwelveHours(timeSpan);
            }
            // The label shows the TimeSpan's own text form instead of the clock time.
            e.AxisLabel.LabelContent = timeSpan;
        }

        private void ColumnSeries1_DataMarkerLabelCreated(object sender, ChartSeries.DataMarkerLabelCreatedEventArgs e)
        {
        }

    }
}
