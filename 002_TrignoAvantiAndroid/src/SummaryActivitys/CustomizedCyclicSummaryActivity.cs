/*
 * Shows a cyclic summary of one recording as two stacks of charts, one chart per channel in each
 * stack. OnCreate reads the data-file and trigger-file paths from the launching Intent,
 * deserializes the trigger JSON into a TriggerManager and builds a SummaryCyclicModel from both.
 * That order matters because the model and the chart code both read the trigger settings. OnResume
 * then rebuilds the full-run line charts, with a marker for each cycle, and the average charts, or
 * shows a toast when the model is not ready. A draggable radial menu saves the visible content as
 * a one-page PDF beside the data file, or ends the activity with a Canceled result.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VelleRel.TrignoSummary;
using Syncfusion.SfRadialMenu.Android;
using System;
using System.Collections.Generic;
using System.IO;
using Android.Support.V7.App;
using VelleRel.TrignoTrigger;
using Java.Util;
using Newtonsoft.Json;
using Android.Util;
using Color = Android.Graphics.Color;
using Appcompat = Android.Support.V7.App;
using Com.Syncfusion.Charts;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.Util;
using Android.Graphics.Pdf;
using Android.Text;
using Android.Graphics;
using Android.Support.V7.Widget;
using Shpf;


namespace TrignoAvantiAndroid.SummaryActivitys
{
    [Activity(Label = "Cyclic Summary", Theme = "@style/MyTheme",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.UserLandscape)]
    public class CustomizedCyclicSummaryActivity
           : ActionBarActivity
    {
        readonly int RANGE_ACTIVITY_CODE = 3;
        private LinearLayout _LinechartLayout;
        private LinearLayout _AverageLayout;
        private List<List<SummaryDataPoint>> _DataList;
        private List<List<SummaryDataPoint>> _DownSampleList;
        private EditText _TitleEditText;

        /// <summary>
        /// Layout weight given to every chart. Each chart gets height 0 and this weight, so all
        /// charts in one container share its height equally.
        /// </summary>
        private int weight = 1;

        private IMenu mOptionMenu;
        private Android.Support.V7.Widget.Toolbar mToolbar;
        private double _TimeStart;
        private double _TimeEnd;
        private SfRadialMenu _RadialMenu;
        private RelativeLayout _RootLayout;
        private string _DataFile;
        private string _TriggerFile;
        /// <summary>
        /// Today's date combined with the recording's start time folded onto a 12-hour clock. The
        /// axis-label handler subtracts it, and the timer-stamp line annotations receive it, so
        /// both measure from the recording start.
        /// </summary>
        private DateTime _OffsetDateTime;
        /// <summary>
        /// Palette that line colors are picked from by channel index modulo its size. Both chart
        /// stacks use the same index, so a channel keeps one color across the two stacks.
        /// </summary>
        List<Color> _ColorSet = new ChartColorModel(ChartColorPalette.Natural).GetColors(ChartColorPalette.Natural);
        /// <summary>
        /// Built once in OnCreate and read on every OnResume. Its IsReady flag decides whether any
        /// charts are drawn at all.
        /// </summary>
        SummaryCyclicModel _SCM;
        /// <summary>
        /// Deserialized trigger settings. Its SummaryType selects how cycles are marked on the line
        /// charts.
        /// </summary>
        private TriggerManager _TriggerManager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CustomizedCyclicSummaryLayout);
            //initial action bar

            mToolbar = FindViewById(Resource.Id.Toolbar)
                as Android.Support.V7.Widget.Toolbar;

            SetSupportActionBar(mToolbar);

            _TitleEditText = FindViewById<EditText>(Resource.Id.nameEditText);

            _LinechartLayout = FindViewById<LinearLayout>(Resource.Id.linechartLayout);

            _AverageLayout = FindViewById<LinearLayout>(Resource.Id.averageLayout);

            _RootLayout = FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            // A missing extra leaves the placeholder text as the path. That text is then opened or
            // loaded like any real path.
            _DataFile = Intent.GetStringExtra("datafile") ?? "Data not available";
            _TriggerFile = Intent.GetStringExtra("triggerfile") ?? "Data not available";
            // Must run before the model is built, because the SummaryCyclicModel constructor takes
            // this manager. With FileMode.Open, a path that does not exist throws here and
            // OnCreate fails.
            _TriggerManager = ReadConfigFile(_TriggerFile);
            #region RadialMenu
            CreateMenuButton(this, _RootLayout);
            #endregion

            _SCM = new SummaryCyclicModel(_DataFile, _TriggerManager);
            // The hour is folded the same way the "hh" axis labels fold it. For a start time of
            // 15:30:10 the hour 15 becomes 3, giving today at 03:30:10. Hours 0 through 12 are
            // kept as they are.
            _OffsetDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, _SCM.StartDateTime.Hour > 12 ? _SCM.StartDateTime.Hour - 12 : _SCM.StartDateTime.Hour, _SCM.StartDateTime.Minute, _SCM.StartDateTime.Second);


            // The title is the text after the last '/' and before the last '.'. For "dir/run1.ext"
            // this gives "run1". A name with no '.' is kept whole.
            var filename = _DataFile.Substring(_DataFile.LastIndexOf("/") + 1);
            var dotIndex = filename.LastIndexOf(".");
            if (dotIndex >= 0)
                filename = filename.Substring(0, dotIndex);

            _TitleEditText.Text = filename;
            _TitleEditText.TextChanged += _TitleEditText_TextChanged;

        }

        private void _TitleEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Reads the whole file as text and maps the JSON onto TriggerManager with Json.NET. The
        /// file is opened with ReadWrite access, so write permission on it is needed as well as
        /// read.
        /// </summary>
        public TriggerManager ReadConfigFile(string filepath)
        {
            // Both the stream and the reader are disposed by the using blocks, including when
            // deserialization throws.
            using (FileStream fileStream = new FileStream(filepath, FileMode.Open, FileAccess.ReadWrite))

            using (StreamReader rdr = new StreamReader(fileStream))
            {
                var json = rdr.ReadToEnd();
                TriggerManager tm = JsonConvert.DeserializeObject<TriggerManager>(json);
                var j = JsonConvert.DeserializeObject(json);
                return tm;
            }
        }


        /// <summary>
        /// Charts are rebuilt on every resume, not only after OnCreate. Both chart methods clear
        /// their container first, so returning to the activity does not stack duplicate charts.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // IsReady is read without any retry. If the model is not ready at this point, only the
            // toast is shown and both containers stay as they were.
            if (_SCM.IsReady)
            {
                CreateLineChart(this, _LinechartLayout, _SCM);
                CreateAverageChart(this, _AverageLayout, _SCM);


            }
            else
            {
                Toast.MakeText(Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }



        }





        public override Boolean OnCreateOptionsMenu(IMenu menu)
        {
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Handles only the save action, which writes the same PDF as the radial menu's save item.
        /// Every other id goes to the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;

            if (id == Resource.Id.action_save)
            {
                // The PDF path is the data path with its last five characters replaced. For
                // "dir/run1.abcd" this gives "dir/run1.pdf". A data path shorter than five
                // characters makes Substring throw.
                var filepath = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
                var view = FindViewById<LinearLayout>(Resource.Id.normalContentLayout);
                SavePdf(view, filepath);
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnBackPressed()
        {

            base.OnBackPressed();
        }

        /// <summary>
        /// Builds the floating radial menu and adds it to the container, which must be the
        /// activity's root RelativeLayout passed from OnCreate. Each item view is a FrameLayout
        /// holding a stretched background image with a centered icon on top.
        /// </summary>
        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {
            _RadialMenu = new SfRadialMenu(context);
            _RadialMenu.RimColor = Android.Graphics.Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;



            FrameLayout gobackLayout = new FrameLayout(context);
            gobackLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView gobackground = new ImageView(context);
            gobackground.LayoutParameters = gobackLayout.LayoutParameters;
            gobackground.SetImageResource(Resource.Drawable.resize_button_background_normal);
            gobackground.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView gobackButton = new ImageView(context);
            gobackButton.LayoutParameters = gobackLayout.LayoutParameters;
            gobackButton.SetImageResource(Resource.Drawable.ic_details_white);
            gobackButton.SetScaleType(ImageView.ScaleType.CenterInside);
            gobackLayout.AddView(gobackground);
            gobackLayout.AddView(gobackButton);


            // Sized 70 by 70 like the other items. Its tap handler opens the range viewer dialog.
            SfRadialMenuItem DetailMenuItem = new SfRadialMenuItem(context) { View = gobackLayout, ItemWidth = 70, ItemHeight = 70 };

            DetailMenuItem.ItemTapped += DetailMenuItem_ItemTapped;
            DetailMenuItem.PlaySoundEffect(SoundEffects.Click);
            DetailMenuItem.SoundEffectsEnabled = true;


            FrameLayout DetailBackgroundLayout = new FrameLayout(context);
            DetailBackgroundLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView DetailBackground = new ImageView(context);
            DetailBackground.LayoutParameters = DetailBackgroundLayout.LayoutParameters;
            DetailBackground.SetImageResource(Resource.Drawable.resize_button_background_normal);
            DetailBackground.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView DetailButton = new ImageView(context);
            DetailButton.LayoutParameters = DetailBackgroundLayout.LayoutParameters;
            DetailButton.SetImageResource(Resource.Drawable.ic_save);
            DetailButton.SetScaleType(ImageView.ScaleType.CenterInside);
            DetailBackgroundLayout.AddView(DetailBackground);
            DetailBackgroundLayout.AddView(DetailButton);


            // The save item. A tap renders the content layout to a PDF through SavePdf.
            SfRadialMenuItem PdfMenuItem = new SfRadialMenuItem(context) { View = DetailBackgroundLayout, ItemWidth = 70, ItemHeight = 70 };

            PdfMenuItem.ItemTapped += PdfMenuItem_ItemTapped;

            // Items are added in this order: save first, then the historical item. That is the
            // order in which the menu lays them out.
            _RadialMenu.Items.Add(PdfMenuItem);


            // historical menu radialmenu item
            FrameLayout GobackBackgroundLayout = new FrameLayout(context);
            GobackBackgroundLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView GobackBackground = new ImageView(context);
            GobackBackground.LayoutParameters = GobackBackgroundLayout.LayoutParameters;
            GobackBackground.SetImageResource(Resource.Drawable.resize_button_background_normal);
            GobackBackground.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView GobackButton = new ImageView(context);
            GobackButton.LayoutParameters = GobackBackgroundLayout.LayoutParameters;
            GobackButton.SetImageResource(Resource.Drawable.icon_historical);
            GobackButton.SetScaleType(ImageView.ScaleType.CenterInside);
            GobackBackgroundLayout.AddView(GobackBackground);
            GobackBackgroundLayout.AddView(GobackButton);



            SfRadialMenuItem GobackMenuItem = new SfRadialMenuItem(context) { View = GobackBackgroundLayout, ItemWidth = 70, ItemHeight = 70 };

            GobackMenuItem.ItemTapped += GobackMenuItem_ItemTapped;

            _RadialMenu.Items.Add(GobackMenuItem);

            //radialmenu center button
            var centerLayout = new FrameLayout(context);
            centerLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            var centerBackground = new ImageView(context);
            centerBackground.LayoutParameters = centerLayout.LayoutParameters;
            centerBackground.SetImageResource(Resource.Drawable.resize_button_background_center);
            centerBackground.SetScaleType(ImageView.ScaleType.FitXy);
            var centerIcon = new ImageView(context);
            centerIcon.LayoutParameters = centerLayout.LayoutParameters;
            centerIcon.SetImageResource(Resource.Drawable.ic_back);
            centerIcon.SetScaleType(ImageView.ScaleType.CenterInside);
            centerLayout.AddView(centerBackground);
            centerLayout.AddView(centerIcon);

            // The center button only shows the back icon. The menu's own center-button behavior
            // opens and closes the rim.
            _RadialMenu.CenterButtonView = centerLayout;

            // The user can drag the whole menu, so the Point set below is only its starting
            // position.
            _RadialMenu.IsDragEnabled = true;

            _RadialMenu.OuterRimColor = Android.Graphics.Color.Transparent;
            _RadialMenu.CenterButtonRadius = 50;
            _RadialMenu.RimRadius = 100;
            _RadialMenu.SelectionColor = Android.Graphics.Color.Transparent;
            _RadialMenu.CenterButtonBackground = Android.Graphics.Color.Transparent;
            _RadialMenu.EnableCenterButtonAnimation = true;
            _RadialMenu.EnableRotation = true;
            var height = context.Resources.DisplayMetrics.HeightPixels;
            var width = context.Resources.DisplayMetrics.WidthPixels;
            var param = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, GravityFlags.Bottom | GravityFlags.Left);

            container.AddView(_RadialMenu, param);

            // Pixels are divided by density to get density-independent units, then scaled down.
            // For 1920x1080 pixels at density 3 this gives 640 / 2.7 = 237 and 360 / 3.5 = 102, so
            // Point(237, 102). The int casts truncate.
            _RadialMenu.Point = new Point((int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.7),
             (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));





        }



        /// <summary>
        /// Ends the activity with a Canceled result, so a caller waiting in OnActivityResult sees
        /// Canceled and no data Intent.
        /// </summary>
        private void GobackMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            SetResult(Android.App.Result.Canceled);
            Finish();

        }


        /// <summary>
        /// Writes the same PDF as the toolbar save action, with the same five-character path rule.
        /// </summary>
        private void PdfMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            var view = FindViewById<LinearLayout>(Resource.Id.normalContentLayout);
            var filepath = _DataFile.Substring(0, _DataFile.Length - 5) + ".pdf";
            SavePdf(view, filepath);
        }

        /// <summary>
        /// Opens the range viewer dialog for the data file through the platform FragmentManager.
        /// Cancelable is false, so the dialog cannot be dismissed by back press or an outside
        /// touch.
        /// </summary>
        private void DetailMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            FragmentManager manager = this.FragmentManager;
            FragmentTransaction mPrev = manager.BeginTransaction();
            RangeViewerDialog2 rangeviewerDialog = new RangeViewerDialog2(this, _DataFile);

            rangeviewerDialog.Cancelable = false;
            // Removing the handler before adding it keeps exactly one subscription on this dialog
            // instance.
            rangeviewerDialog.OnSaveRangeViewer -= RangeviewerDialog_OnSaveRangeViewer;
            rangeviewerDialog.OnSaveRangeViewer += RangeviewerDialog_OnSaveRangeViewer;

            rangeviewerDialog.Show(mPrev, "range viewer dialog");
        }

        /// <summary>
        /// Converts the dialog's chosen start and end into DateTimes, then builds a SummaryModel
        /// over that range.
        /// </summary>
        private void RangeviewerDialog_OnSaveRangeViewer(object sender, OnRangeViewerSaveEventArgs e)
        {
            // Java Date.Time is milliseconds since the epoch and TimezoneOffset is in minutes.
            // Both are passed to StringUtils.FromUnixTime for the conversion.
            var start = StringUtils.FromUnixTime(e.StartDate.Time, TimeSpan.FromMinutes(e.StartDate.TimezoneOffset));
            var end = StringUtils.FromUnixTime(e.EndDate.Time, TimeSpan.FromMinutes(e.EndDate.TimezoneOffset));

            // Only IsReady is read from this model. When it is false, a toast reports that the
            // file is not supported.
            var model = new SummaryModel(_DataFile,false,start, end, 1000, "RMS", TimeRangeType.Shown);

            if (!model.IsReady)
            {
                Toast.MakeText(Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }
        }


        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }


        /// <summary>
        /// Renders the view to a bitmap through its drawing cache, draws that bitmap on a single
        /// PDF page of exactly the view's size, and writes the document to filePath. Any exception
        /// along the way shows a failure toast and returns before the success toast.
        /// </summary>
        private void SavePdf(View view, string filePath)
        {
            try
            {
                // The drawing cache must be enabled and built before GetDrawingCache returns a
                // bitmap of the current contents.
                view.DrawingCacheEnabled = true;
                view.BuildDrawingCache(true);
                Bitmap bitmap = view.GetDrawingCache(true);

                PdfDocument document = new PdfDocument();

                // The page matches the view's pixel size and is numbered 1. A view with zero width
                // or height is rejected by the page builder, and that exception lands in the
                // failure toast.
                PdfDocument.PageInfo pageInfo = new PdfDocument.PageInfo.Builder(view.Width, view.Height,1).Create();
                PdfDocument.Page page = document.StartPage(pageInfo);
                page.Canvas.DrawBitmap(bitmap, 0, 0, null);

                document.FinishPage(page);

                // FileMode.Create overwrites any existing PDF at the same path.
                Stream fileOutputStream = new FileStream(filePath, FileMode.Create);
                document.WriteTo(fileOutputStream);
                fileOutputStream.Flush();
                document.Close();
            }
            catch (Exception exception)
            {
                Toast.MakeText(this, "Pdf create & save Fail", ToastLength.Long).Show();
                return;
            }
            // The toast shows only the file name after the last '/'. For "dir/run1.pdf" it appends
            // "run1.pdf" to the prefix string.
            Toast.MakeText(this, Resources.GetString(Resource.String.PdfSaveLocationPrefix) +
                filePath.Substring(filePath.LastIndexOf("/") + 1), ToastLength.Long).Show();
        }

        /// <summary>
        /// Loads a frame-based file into one point list per channel and a down-sampled copy of each
        /// list. The header's channel count must equal the number of parameter entries. Every frame
        /// is laid out channel by channel, each channel taking ChannelWidth consecutive slots.
        /// </summary>
        public void ReadShpfFile(string filename)
        {

            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            ShpfFile reader = new ShpfFile();
            reader.LoadShpfFile(fileStream);
            //parse header
            ShpfHeader header = reader.ReadHeader();
            //parse parameters
            List<ShpfChannelParameter> parameters = reader.ReadParameterList();
            //check validity
            if (header.ChannelNum != parameters.Count)
            {
                // Thrown before any list is built. On this path the file stream stays open.
                throw new Shpf.Exceptions.ShpfException("Shpf file invalid");
            }
            //prepare array for store
            int[] channelIndexArray = new int[header.SampleNumPerFrame];
            // Per-channel sample counters. A counter's value is the index of the next sample for
            // that channel, which is turned into a time below.
            int[] currentTimeArray = new int[header.ChannelNum];
            int pos = 0;
            int minSampleRate = 0;
            _DataList = new List<List<SummaryDataPoint>>();
            // Fills the slot-to-channel map. Channel widths [2, 1] give the map [0, 0, 1]. The
            // widths must sum to at most SampleNumPerFrame, or writing the map runs past the
            // array.
            for (int i = 0; i < parameters.Count; i++)
            {
                var data = new List<SummaryDataPoint>();

                _DataList.Add(data);
                if (parameters[i].ChannelWidth > minSampleRate)
                    minSampleRate = parameters[i].ChannelWidth;
                for (int j = 0; j < parameters[i].ChannelWidth; j++)
                {
                    channelIndexArray[pos] = i;
                    pos++;
                }
            }
            // Each frame's values are routed through the slot map. With the map [0, 0, 1], one
            // frame adds two points to channel 0 and one point to channel 1.
            for (int i = 0; i < reader.TotalFrames; i++)
            {
                //read data frame
                float[] dataFrame = reader.ReadDataFrame();
                //fill data to list
                for (int j = 0; j < dataFrame.Length; j++)
                {
                    // X is the channel's sample index divided by that channel's per-channel sample
                    // rate. At a rate of 2000, the fifth sample (index 4) of a channel lands at 4
                    // / 2000 seconds.
                    _DataList[channelIndexArray[j]].Add(new SummaryDataPoint(currentTimeArray[channelIndexArray[j]] / parameters[channelIndexArray[j]].PerChannelSampleRate, dataFrame[j]));
                    currentTimeArray[channelIndexArray[j]]++;
                }
            }
            // The end time comes from channel 0's sample count and rate. Slot 0 always belongs to
            // channel 0 because the map is filled from channel 0 onward.
            _TimeEnd = currentTimeArray[0] / parameters[channelIndexArray[0]].PerChannelSampleRate;
            fileStream.Close();

            // down sample 
            _DownSampleList = new List<List<SummaryDataPoint>>();
            // Each channel is reduced with a target of 1000 points by FileUtils.DownSampleList.
            // The full-rate lists stay in _DataList.
            for (int i = 0; i < _DataList.Count; i++)
            {
                _DownSampleList.Add(FileUtils.DownSampleList(_DataList[i], 1000));
            }
        }

        /// <summary>
        /// Adds one full-run chart per channel model, with a DateTime X axis and the down-sampled
        /// data. Cycle ranges are marked on each chart according to the trigger manager's
        /// SummaryType.
        /// </summary>
        public void CreateLineChart(Android.Content.Context context, LinearLayout container, SummaryCyclicModel model)
        {
            // Clearing first makes repeated calls from OnResume replace the charts instead of
            // appending to them.
            container.RemoveAllViews();
            for (int i = 0; i < model.ChannelModelList.Count; i++)
            {

                SfChart lineChart = new SfChart(context);
                lineChart.SetBackgroundColor(Color.White);

                lineChart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, weight);
                lineChart.Title.Text = model.ChannelModelList[i].ModelName;
                lineChart.Title.TextSize = 20;
                lineChart.Title.SetTextColor(Color.Black);
                lineChart.SetBackgroundColor(Color.White);

                DateTimeAxis primaryAxis = new DateTimeAxis();
                primaryAxis.Visibility = Com.Syncfusion.Charts.Visibility.Visible;
                // "hh" is a 12-hour format with no AM/PM marker. DateTimeAxis_LabelCreated then
                // reparses each label and replaces it with the time since the recording start.
                primaryAxis.LabelStyle.LabelFormat = "hh:mm:ss";
                primaryAxis.LabelCreated += DateTimeAxis_LabelCreated;
                primaryAxis.ShowMajorGridLines = true;
                lineChart.PrimaryAxis = primaryAxis;



                NumericalAxis secondaryAxis = new NumericalAxis();
                // The Y range comes from the model, so every channel chart gets the same tick
                // step. With a maximum of 10 and a minimum of -5 the step is 3, which gives five
                // intervals.
                secondaryAxis.Interval = (float)((model.Line_Y_Max - model.Line_Y_Min) / 5f);
                secondaryAxis.Title.Text = model.ChannelModelList[i].AxisLabel;
                secondaryAxis.Title.TextColor = Color.Black;
                lineChart.SecondaryAxis = secondaryAxis;
                lineChart.Series.Clear();
                FastLineSeries series1 = new FastLineSeries();
                series1.ItemsSource = model.ChannelModelList[i].DownSampleData;
                series1.XBindingPath = "XValue";
                series1.YBindingPath = "YValue";
                series1.LegendIcon = ChartLegendIcon.Pentagon;
                // The modulo lets the palette repeat when there are more channels than colors.
                series1.Color = _ColorSet[i % _ColorSet.Count];
                series1.StrokeWidth = 1f;
                series1.TooltipEnabled = true;
                lineChart.Series.Add(series1);

                // No markers are added for a channel with no cycle ranges. In that case even an
                // unsupported SummaryType does not reach the throw.
                foreach (var item in model.ChannelModelList[i]._CycleRangeList)
                {
                    if (_TriggerManager.SummaryType == CyclicSummaryType.DateTimeStamp)
                    {
                        DateTimeStripLine datetimestriplin = new DateTimeStripLine();
                        datetimestriplin.WidthType = DateTimeIntervalType.Seconds;
                        datetimestriplin.Start = StringUtils.ConvertToCalendar(item.Start).Time;
                        var st = StringUtils.ConvertToCalendar(item.Start).Time.Time;
                        var end = StringUtils.ConvertToCalendar(item.End).Time.Time;
                        // Java Date.Time is in milliseconds and is a long, so this is integer
                        // division. A 2500 ms cycle gives a strip 2 seconds wide.
                        var width = (end - st) / 1000;
                        datetimestriplin.Width = width;

                        primaryAxis.StripLines.Add(datetimestriplin);
                    }
                    else if (_TriggerManager.SummaryType == CyclicSummaryType.TimerStamp)
                    {
                        Date sta = StringUtils.ConvertToCalendar(item.Start).Time;

                        // A timer-stamp cycle is marked only at its start, with a vertical line of
                        // width 2. This annotation receives the same offset that the axis labels
                        // are measured from.
                        AvantiDatetimeLineAnnotation lineAnnotation = new AvantiDatetimeLineAnnotation(_OffsetDateTime);
                        lineAnnotation.X1 = item.Start;
                        lineAnnotation.ShowAxisLabel = false;
                        lineAnnotation.StrokeWidth = 2;
                        lineChart.Annotations.Add(lineAnnotation);
                    }
                    else
                    {
                        // Any other summary type throws out of CreateLineChart. When called from
                        // OnResume, that exception escapes the lifecycle method.
                        throw new Exception("Not Supported");
                    }
                }

                container.AddView(lineChart);
            }
        }



        /// <summary>
        /// Adds one average chart per channel model. Each chart draws a shaded High/Low band with a
        /// thicker line on top, both bound to that channel's StandardDeviationList over a numeric X
        /// axis.
        /// </summary>
        public void CreateAverageChart(Android.Content.Context context, LinearLayout container, SummaryCyclicModel model)
        {
            container.RemoveAllViews();
            for (int i = 0; i < model.ChannelModelList.Count; i++)
            {

                SfChart lineChart = new SfChart(context);

                lineChart.SetBackgroundColor(Color.White);
                lineChart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, weight);
                lineChart.Title.Text = model.ChannelModelList[i].ModelName + Resources.GetString(Resource.String.Average_Range_suffix);
                lineChart.Title.TextSize = 20;
                lineChart.Title.SetTextColor(Color.Black);
                lineChart.SetBackgroundColor(Color.White);
                // The X axis is clamped to the channel's NormalMin and NormalMax, so points
                // outside that range fall off the chart.
                lineChart.PrimaryAxis = new NumericalAxis() { Minimum = model.ChannelModelList[i].NormalMin, Maximum = model.ChannelModelList[i].NormalMax };

                NumericalAxis secondaryAxis = new NumericalAxis();
                secondaryAxis.Title.Text = model.ChannelModelList[i].AxisLabel;
                secondaryAxis.Title.TextColor = Color.Black;
                lineChart.SecondaryAxis = secondaryAxis;
                lineChart.Series.Clear();
                // Added before the line series so it is drawn underneath it. Alpha 0.5 keeps the
                // line and grid visible through the band.
                RangeAreaSeries series = new RangeAreaSeries();
                series.ItemsSource = model.ChannelModelList[i].StandardDeviationList;
                series.XBindingPath = "XValue";
                series.High = "High";
                series.Low = "Low";
                series.Alpha = 0.5f;
                series.StrokeColor = Color.LightBlue;
                series.Color = Color.AliceBlue;
                series.StrokeWidth = 1f;
                series.TooltipEnabled = true;
                series.EnableAnimation = true;
                lineChart.Series.Add(series);

                // Uses the same palette index as the full-run chart, so each channel has one color
                // in both stacks. The stroke is 3, against 1 on the full-run line.
                FastLineSeries series1 = new FastLineSeries();
                series1.ItemsSource = model.ChannelModelList[i].StandardDeviationList;
                series1.XBindingPath = "XValue";
                series1.YBindingPath = "YValue";
                series1.LegendIcon = ChartLegendIcon.Pentagon;
                series1.Color = _ColorSet[i % _ColorSet.Count];
                series1.StrokeWidth = 3f;
                series1.TooltipEnabled = true;
                lineChart.Series.Add(series1);

                container.AddView(lineChart);
            }
        }

        /// <summary>
        /// Turns each clock-time axis label into the time elapsed since the recording start. With
        /// an offset of 03:30:10, the label "03:35:10" becomes five minutes.
        /// </summary>
        private void DateTimeAxis_LabelCreated(object sender, ChartAxis.LabelCreatedEventArgs e)
        {
            DateTime time;
            // A label that does not parse as a DateTime is left unchanged.
            if (!DateTime.TryParse(e.AxisLabel.LabelContent.ToString(), out time))
                return;
            // The labels carry no AM/PM, so the difference is folded into one 12-hour cycle.
            var ts = StringUtils.WithinTwelveHours(time - _OffsetDateTime);
            // The label now holds the value returned by WithinTwelveHours instead of the parsed
            // clock time.
            e.AxisLabel.LabelContent = ts;
        }

        private void ColumnSeries1_DataMarkerLabelCreated(object sender, ChartSeries.DataMarkerLabelCreatedEventArgs e)
        {

        }
    }

}
