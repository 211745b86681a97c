/*
 * Shows a summary of one recorded data file as four charts: a line chart with one series per
 * channel over time, two pie charts of peak and mean ratios, and a column chart of per-channel
 * metrics. OnCreate reads the file path from the launching intent, builds a SummaryModel and
 * passes it to CreateSummaryChart. That method clears and refills all four charts, so it serves
 * both the first load and every later redraw. A draggable radial menu can open a range dialog
 * whose save event rebuilds the model for the chosen start and end, export the chart layout to a
 * one-page PDF, or close the activity with a cancelled result. ReadShpfFile separately parses a
 * file into per-channel point lists and down-sampled copies held in fields.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fragment = Android.Support.V4.App.Fragment;
using LayoutInflater = Android.Views.LayoutInflater;
using Com.Syncfusion.Charts;
using System;
using Java.Util;
using System.Collections.Generic;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoSummary;
using Syncfusion.SfRadialMenu.Android;
using Android.Graphics;
using Android.Runtime;
using System.IO;
using Shpf;
using TrignoAvantiAndroid.Util;
using Java.IO;

namespace TrignoAvantiAndroid.TrignoActivity
{
    /// <summary>
    /// Registers the activity under the title Summary; it expects a "datafile" string extra in the
    /// intent that starts it.
    /// </summary>
    [Activity(Label = "Summary", Theme = "@style/MyTheme")]
    public class SummaryActivity : ActionBarActivity
    {
        /// <summary>
        /// The four chart fields are looked up from the layout in OnCreate and reused by every
        /// CreateSummaryChart call.
        /// </summary>
        SfChart _LineSfChart;
        /// <summary>
        /// One point list per channel, in parameter-list order; each ReadShpfFile call rebuilds it
        /// from scratch.
        /// </summary>
        List<List<SummaryDataPoint>> _DataList;
        /// <summary>
        /// Per-channel copies of _DataList made by FileUtils.DownSampleList with a target of 1000;
        /// stays null until ReadShpfFile runs.
        /// </summary>
        List<List<SummaryDataPoint>> _DownSampleList=null;
        SfChart _BarSfChart;
        SfChart _PieSfChart1;
        SfChart _PieSfChart2;
        IMenu mOptionMenu;
        Android.Support.V7.Widget.Toolbar mToolbar;
        double _TimeStart = 0;
        /// <summary>
        /// Set by ReadShpfFile to the x value one step past channel 0's last sample.
        /// </summary>
        double _TimeEnd = 0;
        SfRadialMenu _RadialMenu;
        RelativeLayout _RootLayout;
        /// <summary>
        /// Path of the data file from the intent extra, also used as the base of the exported PDF
        /// name.
        /// </summary>
        string _DataFile;
        DateTime _OffsetDateTime;

        readonly int RANGE_ACTIVITY_CODE = 0x03;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SummaryLayout);

            mToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.summaryToolbar);
            SetSupportActionBar(mToolbar);

            this._LineSfChart = FindViewById<SfChart>(Resource.Id.line_sfchart);
            this._BarSfChart = FindViewById<SfChart>(Resource.Id.bar_sfchart);
            this._PieSfChart1 = FindViewById<SfChart>(Resource.Id.pie_sfchart1);
            this._PieSfChart2 = FindViewById<SfChart>(Resource.Id.pie_sfchart2);
            this._RootLayout = FindViewById<RelativeLayout>(Resource.Id.root_container);
            // When the intent has no "datafile" extra, the fallback text is used instead, so later
            // string work on _DataFile never meets null.
            this._DataFile = Intent.GetStringExtra("datafile") ?? "Data not available";

            // Must come after the _RootLayout lookup because the radial menu is added into that
            // container.
            this.CreateMenuButton(this, _RootLayout);

            SummaryModel model = new SummaryModel(_DataFile, false, 1000f, "RMS", TimeRangeType.Absolute);
            // Combines today's date with the recording's start time of day, folding hours above 12
            // into 1 to 11. A start at 15:40:05 gives 03:40:05, while hours 0 through 12 stay as
            // they are.
            _OffsetDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day,
                model.StartDateTime.Hour > 12 ? model.StartDateTime.Hour - 12 : model.StartDateTime.Hour,
                model.StartDateTime.Minute, model.StartDateTime.Second);
            // When the model cannot use the file, no chart is set up and a toast is shown instead.
            if (model.IsReady)
            {
                CreateSummaryChart(this, model);
                
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }


        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.summary_menu, menu);
            mOptionMenu = menu;
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar export item does the same work as the PDF item of the radial menu.
                case Resource.Id.summary_pdf_export:
                    {
                        View chartViews = FindViewById<LinearLayout>(Resource.Id.summaryLayout);
                        // Drops the last five characters of the data-file path and appends .pdf,
                        // so a 20-character path keeps its first 15. A path shorter than five
                        // characters makes Substring throw here, outside SavePdf's try block.
                        String pdfName = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
                        this.SavePdf(chartViews, pdfName);

                        return true;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {
            _RadialMenu = new SfRadialMenu(context);
            _RadialMenu.RimColor = Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;

            // Each menu item is a FrameLayout that stacks a stretched background image under a
            // centred icon, both sharing the frame's match-parent layout parameters.
            FrameLayout DetailMenuItem = new FrameLayout(context);
            DetailMenuItem.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView detailBackground = new ImageView(context);
            detailBackground.LayoutParameters = DetailMenuItem.LayoutParameters;
            detailBackground.SetImageResource(Resource.Drawable.Icon_Menu_Background);
            detailBackground.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView detailItem = new ImageView(context);
            detailItem.LayoutParameters = DetailMenuItem.LayoutParameters;
            detailItem.SetImageResource(Resource.Drawable.Summary_Detail);
            detailItem.SetScaleType(ImageView.ScaleType.CenterInside);

            DetailMenuItem.AddView(detailBackground);
            DetailMenuItem.AddView(detailItem);

            // All three items use the same 70 by 70 item size.
            SfRadialMenuItem _DetailMenuItem = new SfRadialMenuItem(context)
            {
                View = DetailMenuItem,
                ItemWidth = 70,
                ItemHeight = 70,
            };
            // Tapping this item opens the range dialog; the other two items export the PDF and
            // close the activity.
            _DetailMenuItem.ItemTapped += DetailMenuItem_ItemTapped;
            _DetailMenuItem.PlaySoundEffect(SoundEffects.Click);
            _DetailMenuItem.SoundEffectsEnabled = true;

            // The order of Items is detail, then PDF, then go back.
            _RadialMenu.Items.Add(_DetailMenuItem);

            FrameLayout PdfMenuItem = new FrameLayout(context);
            PdfMenuItem.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView pdfBackground = new ImageView(context);
            pdfBackground.LayoutParameters = PdfMenuItem.LayoutParameters;
            pdfBackground.SetImageResource(Resource.Drawable.Icon_Menu_Background);
            pdfBackground.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView pdfItem = new ImageView(context);
            pdfItem.LayoutParameters = PdfMenuItem.LayoutParameters;
            pdfItem.SetImageResource(Resource.Drawable.PDF);
            pdfItem.SetScaleType(ImageView.ScaleType.CenterInside);

            PdfMenuItem.AddView(pdfBackground);
            PdfMenuItem.AddView(pdfItem);

            SfRadialMenuItem _PdfMenuItem = new SfRadialMenuItem(context)
            {
                View = PdfMenuItem,
                ItemWidth = 70,
                ItemHeight = 70,
            };
            _PdfMenuItem.ItemTapped += PdfMenuItem_ItemTapped;

            _RadialMenu.Items.Add(_PdfMenuItem);

            FrameLayout GobackMenuItem = new FrameLayout(context);
            GobackMenuItem.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView gobackBackground = new ImageView(context);
            gobackBackground.LayoutParameters = GobackMenuItem.LayoutParameters;
            gobackBackground.SetImageResource(Resource.Drawable.Icon_Menu_Background);
            gobackBackground.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView gobackItem = new ImageView(context);
            gobackItem.LayoutParameters = GobackMenuItem.LayoutParameters;
            gobackItem.SetImageResource(Resource.Drawable.TrignoDataAssitantIc);
            gobackItem.SetScaleType(ImageView.ScaleType.CenterInside);

            GobackMenuItem.AddView(gobackBackground);
            GobackMenuItem.AddView(gobackItem);

            SfRadialMenuItem _GobackMenuItem = new SfRadialMenuItem(context)
            {
                View = GobackMenuItem,
                ItemWidth = 70,
                ItemHeight = 70,
            };
            _GobackMenuItem.ItemTapped += GobackMenuItem_ItemTapped;

            _RadialMenu.Items.Add(_GobackMenuItem);

            // The centre button is built the same way, a stretched background under a centred home
            // icon.
            FrameLayout centerButton = new FrameLayout(context);
            centerButton.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView centerButtonBackground = new ImageView(context);
            centerButtonBackground.LayoutParameters = centerButton.LayoutParameters;
            centerButtonBackground.SetImageResource(Resource.Drawable.Centeruibutton);
            centerButtonBackground.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView centerButtonCircleArrow = new ImageView(context);
            centerButtonCircleArrow.LayoutParameters = centerButton.LayoutParameters;
            centerButtonCircleArrow.SetImageResource(Resource.Mipmap.home);
            centerButtonCircleArrow.SetScaleType(ImageView.ScaleType.CenterInside);
            centerButton.AddView(centerButtonBackground);
            centerButton.AddView(centerButtonCircleArrow);

            // Transparent rim, selection and centre colours leave only the images visible, while
            // dragging and rotation stay enabled.
            _RadialMenu.CenterButtonView = centerButton;
            _RadialMenu.IsDragEnabled = true;
            _RadialMenu.OuterRimColor = Color.Transparent;
            _RadialMenu.CenterButtonRadius = 50;
            _RadialMenu.RimRadius = 100;
            _RadialMenu.SelectionColor = Color.Transparent;
            _RadialMenu.CenterButtonBackground = Color.Transparent;
            _RadialMenu.EnableCenterButtonAnimation = true;
            _RadialMenu.EnableRotation = true;

            // Screen size in pixels, converted to density-independent units below.
            double display_height = context.Resources.DisplayMetrics.HeightPixels;
            double display_width = context.Resources.DisplayMetrics.WidthPixels;

            FrameLayout.LayoutParams lp =
                new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent, GravityFlags.Bottom | GravityFlags.Left);
            container.AddView(_RadialMenu, lp);
            // Positions the menu at pixels divided by density, then by 2.2 across and 3.5 down. On
            // a 1080 by 1920 pixel screen with density 3 this gives 360 / 2.2 = 163 and 640 / 3.5
            // = 182 after truncation.
            _RadialMenu.Point = new Point((int)(display_width / context.Resources.DisplayMetrics.Density / 2.2), (int)(display_height / context.Resources.DisplayMetrics.Density / 3.5));
        }

        void GobackMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // A caller that started this activity for a result receives Canceled; Finish then
            // closes the activity.
            SetResult(Result.Canceled);
            this.Finish();
        }

        void PdfMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            View chartViews = FindViewById<LinearLayout>(Resource.Id.summaryLayout);
            // Same name derivation as the toolbar export: the last five characters of the path are
            // replaced by .pdf.
            String pdfName = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
            this.SavePdf(chartViews, pdfName);
        }

        void DetailMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
           
            // Shows the range dialog through the activity's FragmentManager and gives it this
            // activity and the data-file path.
            var fragmentTransaction = FragmentManager.BeginTransaction();
            RangeViewerDialog2 rangeviewerDialog = new RangeViewerDialog2(this, _DataFile);
            // With Cancelable false, back presses and outside touches do not dismiss the dialog;
            // it closes only through its own controls.
            rangeviewerDialog.Cancelable = false;
            // Removing the handler before adding it keeps exactly one copy attached to the save
            // event.
            rangeviewerDialog.OnSaveRangeViewer -= RangeviewerDialog_OnSaveRangeViewer;
            rangeviewerDialog.OnSaveRangeViewer += RangeviewerDialog_OnSaveRangeViewer;
            rangeviewerDialog.Show(fragmentTransaction, "range viewer dialog");
        }

        void RangeviewerDialog_OnSaveRangeViewer(object sender, OnRangeViewerSaveEventArgs e)
        {
            // Builds a new model limited to the start and end dates picked in the dialog, with the
            // other settings as in OnCreate. It then redraws every chart in place.
            SummaryModel model = new SummaryModel(_DataFile, false, e.StartDate, e.EndDate, 1000f, "RMS",TimeRangeType.Absolute);
            if (model.IsReady)
            {
                CreateSummaryChart(this, model);
             
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }
            
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
          
        }

        private void SavePdf(View view,string filePath)
        {
            try {
                // The drawing cache gives a bitmap of the view as it is laid out now. The page is
                // sized to the view's width and height and numbered 1, so the bitmap drawn at 0,0
                // fills the page.
                view.DrawingCacheEnabled = true;
                view.BuildDrawingCache(true);
                Bitmap bitmap = view.GetDrawingCache(true);

                Android.Graphics.Pdf.PdfDocument document = new Android.Graphics.Pdf.PdfDocument();
                Android.Graphics.Pdf.PdfDocument.PageInfo pageInfo = new Android.Graphics.Pdf.PdfDocument.PageInfo.Builder(view.Width, view.Height, 1).Create();
                Android.Graphics.Pdf.PdfDocument.Page page = document.StartPage(pageInfo);
                page.Canvas.DrawBitmap(bitmap, 0, 0, null);
                document.FinishPage(page);

                // FileMode.Create replaces any file with the same name. Any exception from capture
                // through writing reaches the catch block and shows a failure toast.
                FileStream stream = new FileStream(filePath, FileMode.Create);
                document.WriteTo(stream);
                stream.Flush();
                document.Close();

                // Shows only the part after the last slash. With no slash, LastIndexOf returns -1,
                // so the whole path is shown.
                Toast.MakeText(this, "Saved as " + filePath.Substring(filePath.LastIndexOf("/")+1), ToastLength.Long).Show();
            }
            catch (Exception) {
                Toast.MakeText(this, "Pdf create & save Fail", ToastLength.Long).Show();
            }
        }

        public void ReadShpfFile(string filename)
        {
            // Opened read-only; closed only after every frame has been read.
            FileStream infileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);

            ShpfFile shpfFile = new ShpfFile();
            shpfFile.LoadShpfFile(infileStream);
            ShpfHeader header = shpfFile.ReadHeader();
            List<ShpfChannelParameter> parameterList = shpfFile.ReadParameterList();

            // The header's channel count must match the number of channel parameters; otherwise a
            // ShpfException is thrown before any data is read.
            if (header.ChannelNum != parameterList.Count)
            {
                throw new Shpf.Exceptions.ShpfException("Shpf file invalid");
            }

            // sampleIndex maps each slot of a data frame to its channel, and channelXIndex counts
            // the samples seen so far for each channel.
            int[] sampleIndex = new int[header.SampleNumPerFrame];
            int[] channelXIndex = new int[header.ChannelNum];
            int index = 0;
            int maxWidth = 0;

            _DataList = new List<List<SummaryDataPoint>>();
            for (int i = 0; i < parameterList.Count; i++)
            {
                List<SummaryDataPoint> dataPointList = new List<SummaryDataPoint>();
                _DataList.Add(dataPointList);

                if (parameterList[i].ChannelWidth > maxWidth)
                {
                    maxWidth = parameterList[i].ChannelWidth;
                }
                // Each channel takes as many consecutive frame slots as its width, so widths 2 and
                // 1 give sampleIndex {0, 0, 1}. The widths must add up to no more than
                // SampleNumPerFrame, or this loop runs past the array.
                for (int j = 0; j < parameterList[i].ChannelWidth; j++)
                {
                    sampleIndex[index] = i;
                    index++;
                }
            }

            for (int i = 0; i < shpfFile.TotalFrames; i++)
            {
                // Each frame holds one row of samples in the slot order built above. A frame
                // longer than SampleNumPerFrame would index past sampleIndex.
                float[] shpfDatas = shpfFile.ReadDataFrame();
                for (int j = 0; j < shpfDatas.Length; j++)
                {
                    // The x value is the channel's running sample count divided by its per-channel
                    // sample rate. The third sample of a channel takes count 2 over its rate, and
                    // the count then moves on.
                    _DataList[sampleIndex[j]].Add(new SummaryDataPoint(channelXIndex[sampleIndex[j]] / parameterList[sampleIndex[j]].PerChannelSampleRate, shpfDatas[j]));
                    channelXIndex[sampleIndex[j]] += 1;
                }
            }
            // Uses channel 0's final count and its own rate, because sampleIndex[0] is the channel
            // that owns the first frame slot.
            _TimeEnd = channelXIndex[0] / parameterList[sampleIndex[0]].PerChannelSampleRate;
            infileStream.Close();

            // A fresh list replaces any earlier down-sampled copies, one entry per channel in the
            // same order as _DataList.
            _DownSampleList = new List<List<SummaryDataPoint>>();
            for (int i=0; i<_DataList.Count; i++)
            {
                _DownSampleList.Add(FileUtils.DownSampleList<SummaryDataPoint>(_DataList[i], 1000));
            }
        }


        public void CreateSummaryChart(Context context, SummaryModel model)
        {
            // Everything runs inside one try block. An exception anywhere leaves the charts
            // updated only up to that point and shows a "fatal error" toast.
            try
            {
                // Line chart 
                _LineSfChart.Title.Text = model.SessionName;
                _LineSfChart.Title.TextSize = 20;
                _LineSfChart.Title.SetTextColor(Color.Black);

                _LineSfChart.SetBackgroundColor(Color.White);

                _LineSfChart.Legend.Visibility = Visibility.Visible;
                _LineSfChart.Legend.DockPosition = ChartDock.Top;
                _LineSfChart.Legend.ToggleSeriesVisibility = true;

                // Absolute time uses a date-time axis labelled hh:mm:ss on a 12-hour clock, and
                // relative time uses a numeric axis in seconds. Any other TimeType leaves the
                // previous primary axis in place.
                if (model.TimeType == TimeRangeType.Absolute)
                {
                    DateTimeAxis primaryAxis1 = new DateTimeAxis();
                    primaryAxis1.Visibility = Visibility.Visible;
                    primaryAxis1.LabelStyle.LabelFormat = "hh:mm:ss";
                    primaryAxis1.LabelCreated += DateTimeAxis_LabelCreated;
                    primaryAxis1.ShowMajorGridLines = true;
                    _LineSfChart.PrimaryAxis = primaryAxis1;
                }
                else if (model.TimeType == TimeRangeType.Relative)
                {
                    NumericalAxis primaryAxis2 = new NumericalAxis();
                    primaryAxis2.Title.Text = "Time(Sec)";
                    primaryAxis2.Title.TextColor = Color.Black;
                    _LineSfChart.PrimaryAxis = primaryAxis2;
                }

                NumericalAxis secondryaxix1 = new NumericalAxis();
                secondryaxix1.Minimum = model.Line_Y_Min;
                secondryaxix1.Maximum = model.Line_Y_Max;
                // Dividing the span by 5 gives five equal steps, so a range of 0 to 100 is
                // labelled every 20.
                secondryaxix1.Interval = (model.Line_Y_Max - model.Line_Y_Min) / 5;
                secondryaxix1.Title.Text = model._Line_Title;
                secondryaxix1.Title.TextColor = Color.Black;
                _LineSfChart.SecondaryAxis = secondryaxix1;
                
                // Clearing first makes a redraw replace the old series instead of adding more
                // series beside them.
                _LineSfChart.Series.Clear();

                for (int i = 0; i < model.ChannelModelList.Count; i++)
                {
                    FastLineSeries lineseries = new FastLineSeries();
                    // Each channel's series binds to its down-sampled list through the XValue and
                    // YValue properties.
                    lineseries.ItemsSource = model.ChannelModelList[i].DownSampleList;
                    lineseries.XBindingPath = "XValue";
                    lineseries.YBindingPath = "YValue";
                    lineseries.Label = model.ChannelModelList[i].ChannelName;
                    lineseries.LegendIcon = ChartLegendIcon.SeriesType;
                    
                    lineseries.StrokeWidth = 1f;
                    lineseries.TooltipEnabled = true;

                    _LineSfChart.Series.Add(lineseries);
                }

                // Forces a full garbage collection after each chart is filled.
                System.GC.Collect();


                _PieSfChart1.Title.Text = model._Peak_EMG_Ratio_Pie_Title;
                _PieSfChart1.Title.TextSize = 15;
                _PieSfChart1.SetBackgroundColor(Color.White);

                _PieSfChart1.Legend.Visibility = Visibility.Visible;
                _PieSfChart1.Legend.OverflowMode = ChartLegendOverflowMode.Wrap;
                _PieSfChart1.Legend.DockPosition = ChartDock.Float;
                _PieSfChart1.Legend.OffsetX = 10;
                _PieSfChart1.Legend.OffsetY = 20;

                _PieSfChart1.Series.Clear();

                // The peak pie shows each slice's Y value as a centred label, with Bezier
                // connectors and smart labels to keep the labels apart.
                PieSeries PeakSeries = new PieSeries();
                PeakSeries.DataMarker.LabelContent = LabelContent.YValue;
                PeakSeries.ItemsSource = model.GetPeakEMGRatio();
                PeakSeries.XBindingPath = "XValue";
                PeakSeries.YBindingPath = "YValue";
                PeakSeries.LegendIcon = ChartLegendIcon.SeriesType;
                PeakSeries.DataMarkerPosition = CircularSeriesDataMarkerPosition.Center;
                // Start 90 and end 450 degrees span a full 360-degree circle that begins at 90
                // degrees.
                PeakSeries.StartAngle = 90;
                PeakSeries.SmartLabelsEnabled = true;
                PeakSeries.EndAngle = 450;
                PeakSeries.DataMarker.ShowLabel = true;
                PeakSeries.ConnectorType = ConnectorType.Bezier;
                PeakSeries.EnableAnimation = true;
                PeakSeries.CircularCoefficient = 0.65f;
                PeakSeries.StrokeWidth = 1;
                PeakSeries.StrokeColor = Color.White;

                _PieSfChart1.Series.Add(PeakSeries);
                System.GC.Collect();


                // Set up the same way as the peak pie, but fed by the mean ratios.
                _PieSfChart2.Title.Text = model._Mean_EMG_Ratio_Pie_Title;
                _PieSfChart2.Title.TextSize = 15;
                _PieSfChart2.SetBackgroundColor(Color.White);

                _PieSfChart2.Legend.Visibility = Visibility.Visible;
                _PieSfChart2.Legend.OverflowMode = ChartLegendOverflowMode.Wrap;
                _PieSfChart2.Legend.DockPosition = ChartDock.Float;
                _PieSfChart2.Legend.OffsetX = 10;
                _PieSfChart2.Legend.OffsetY = 20;

                _PieSfChart2.Series.Clear();

                PieSeries MeanSeries = new PieSeries();
                MeanSeries.DataMarker.LabelContent = LabelContent.YValue;
                MeanSeries.ItemsSource = model.GetMeanEMGRatio();
                MeanSeries.XBindingPath = "XValue";
                MeanSeries.YBindingPath = "YValue";
                MeanSeries.LegendIcon = ChartLegendIcon.SeriesType;
                MeanSeries.DataMarkerPosition = CircularSeriesDataMarkerPosition.Center;
                MeanSeries.StartAngle = 90;
                MeanSeries.SmartLabelsEnabled = true;
                MeanSeries.EndAngle = 450;
                MeanSeries.DataMarker.ShowLabel = true;
                MeanSeries.ConnectorType = ConnectorType.Bezier;
                MeanSeries.EnableAnimation = true;
                MeanSeries.CircularCoefficient = 0.65f;
                MeanSeries.StrokeWidth = 1;
                MeanSeries.StrokeColor = Color.White;

                _PieSfChart2.Series.Add(MeanSeries);
                System.GC.Collect();


                _BarSfChart.Title.Text = "Data Metrics";
                _BarSfChart.Title.TextSize = 15;
                _BarSfChart.SetBackgroundColor(Color.White);

                _BarSfChart.Legend.Visibility = Visibility.Visible;
                _BarSfChart.Legend.ToggleSeriesVisibility = true;
                _BarSfChart.Legend.DockPosition = ChartDock.Top;

                // The category axis puts each column group's label between ticks.
                CategoryAxis categoryaxis = new CategoryAxis();
                categoryaxis.LabelPlacement = LabelPlacement.BetweenTicks;
                categoryaxis.LabelStyle.TextColor = Color.Black;
                categoryaxis.LabelStyle.TextSize = 15;
                _BarSfChart.PrimaryAxis = categoryaxis;

                NumericalAxis secondryaxis2 = new NumericalAxis();
                secondryaxis2.Minimum = model.Bar_Range_Min;
                secondryaxis2.Maximum = model.Bar_Range_Max;
                // Same five-step split as the line chart's value axis, here over the bar range.
                secondryaxis2.Interval = (model.Bar_Range_Max - model.Bar_Range_Min) / 5;
                secondryaxis2.Title.Text = model._Bar_Title;
                secondryaxis2.Title.TextColor = Color.Black;
                _BarSfChart.SecondaryAxis = secondryaxis2;

                _BarSfChart.Series.Clear();

                // One column series per channel, each with its own legend entry, so the legend can
                // toggle channels on and off.
                for (int i = 0; i < model.ChannelModelList.Count; i++)
                {
                    ColumnSeries columnseries1 = new ColumnSeries();
                    columnseries1.Label = model.ChannelModelList[i].ChannelName;
                    columnseries1.LegendIcon = ChartLegendIcon.SeriesType;
                    columnseries1.ItemsSource = model.ChannelModelList[i].GetBarData();
                    columnseries1.XBindingPath = "XValue";
                    columnseries1.YBindingPath = "YValue";
                    columnseries1.TooltipEnabled = true;
                    columnseries1.EnableAnimation = true;
                    columnseries1.DataMarkerLabelCreated += ColumnSeries1_DataMarkerLabelCreated;
                    columnseries1.DataMarker.ShowLabel = true;

                    _BarSfChart.Series.Add(columnseries1);
                }
                System.GC.Collect();
            }
            catch (Exception)
            {
                // Writes to the console and shows a toast; the exception itself is discarded.
                System.Console.WriteLine("fatal error");
                Toast.MakeText(Android.App.Application.Context, "fatal error", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Attached to each new absolute-time axis. With no body, labels stay as LabelFormat makes
        /// them.
        /// </summary>
        void DateTimeAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
        }

        /// <summary>
        /// Attached to every column series. With no body, data-marker labels stay as the chart
        /// creates them.
        /// </summary>
        void ColumnSeries1_DataMarkerLabelCreated(object sender, ChartSeries.DataMarkerLabelCreatedEventArgs e)
        {
        }
    }
} 
