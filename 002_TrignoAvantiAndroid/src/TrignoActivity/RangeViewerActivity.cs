/*
 * Shows a recorded session as a large chart with a range navigator under it for choosing the time
 * window to view. OnCreate only finds the views and reads the data file path from the intent. The
 * charts are built in OnResume, which loads a SummaryModel from that path. When the model is
 * ready, it fills the top chart first and then the navigator, whose range changes rewrite the top
 * chart's x-axis limits. A draggable radial menu added to the root layout can close the screen or
 * open EMGSummaryActivity for the same file.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using Com.Syncfusion.Rangenavigator;
using VelleRel.TrignoSummary;
using Java.Util;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoActivity
{
    /// <summary>
    /// Registered as an activity with a plain label; it expects a "datafile" string extra from the
    /// activity that starts it.
    /// </summary>
    [Activity(Label = "RangeViewerActivity")]
    public class RangeViewerActivity : Activity
    {
        /// <summary>
        /// Request code passed to StartActivityForResult when the summary screen opens;
        /// OnActivityResult gets it back but only forwards it to the base.
        /// </summary>
        private readonly int SUMMARY_ACTIVITY_CODE = 2;
        /// <summary>
        /// The top chart shows every channel with axes and zoom. The navigator holds its own small
        /// chart of the same series for picking the visible window.
        /// </summary>
        private SfChart _ChartTop; SfDateTimeRangeNavigator _SfRangeNavigator;
        /// <summary>
        /// Path of the recording taken from the "datafile" extra; it is passed on again when the
        /// summary screen opens.
        /// </summary>
        string _DataFile;
        SfRadialMenu _RadialMenu;
        RelativeLayout _RootLayout;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RangeViewerLayout);
            _ChartTop = FindViewById<SfChart>(Resource.Id.ChartTop);
            _SfRangeNavigator = FindViewById<SfDateTimeRangeNavigator>(Resource.Id.sfrangeNavigator);
            _RootLayout = FindViewById<RelativeLayout>(Resource.Id.RootLayout);
            // When the extra is missing, this fallback text becomes _DataFile, and it is what
            // SummaryModel receives in OnResume.
            _DataFile = Intent.GetStringExtra("datafile") ?? "Data not available";
            // SetStatusBarColor only takes effect when the window draws its own system bar
            // backgrounds, so the flag is added first.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.SetStatusBarColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.black_75)));
        }

        /// <summary>
        /// Fills the navigator with fixed sample data instead of a model. The full range is
        /// 07:20:09 to 07:20:50 and the first window is 07:20:12 to 07:20:20. Java Calendar months
        /// are zero-based, so month 04 is May, which matches the 2015-05-02 timestamps that
        /// GetSecTimeValue produces.
        /// </summary>
        private void UPdateRangeNavigator(SfDateTimeRangeNavigator sfdtrv)
        {
            // The argument is replaced by the view found by id, so this always works on the
            // navigator from the layout, whatever is passed in.
            sfdtrv = FindViewById<SfDateTimeRangeNavigator>(Resource.Id.sfrangeNavigator);

            // A separate chart instance becomes the navigator's content; it is not _ChartTop.
            Com.Syncfusion.Charts.SfChart chart1 = new Com.Syncfusion.Charts.SfChart(this);

            Java.Util.Calendar rangeStartObj = new Java.Util.GregorianCalendar(2015, 04, 02, 07, 20, 09);
            Java.Util.Calendar rangeEndObj = new Java.Util.GregorianCalendar(2015, 04, 02, 07, 20, 50);
            sfdtrv.Minimum = rangeStartObj.Time;
            sfdtrv.Maximum = rangeEndObj.Time;
            Java.Util.Calendar rangeStartObj1 = new Java.Util.GregorianCalendar(2015, 04, 02, 07, 20, 12);
            Java.Util.Calendar rangeEndObj1 = new Java.Util.GregorianCalendar(2015, 04, 02, 07, 20, 20);
            sfdtrv.ViewRangeStart = rangeStartObj1.Time;
            sfdtrv.ViewRangeEnd = rangeEndObj1.Time;
            sfdtrv.TooltipFormat = "ss:mm:hh";
            // Hidden, gridless axes leave only the line as a backdrop behind the selector.
            chart1.PrimaryAxis = new Com.Syncfusion.Charts.DateTimeAxis()
            {
                Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                ShowMajorGridLines = false,
            };
            chart1.SecondaryAxis = new Com.Syncfusion.Charts.NumericalAxis()
            {
                Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                ShowMajorGridLines = false,
            };

            // XBindingPath and YBindingPath name the properties read from each SummaryDataPoint;
            // the half alpha dims the line behind the selector.
            chart1.Series.Add(new Com.Syncfusion.Charts.LineSeries()
            {
                ItemsSource = GetSecTimeValue(),
                XBindingPath = "XValue",
                YBindingPath = "YValue",
                Alpha = 0.5f,
            });

            sfdtrv.Content = chart1;
            // Ties the window selection to the top chart through SfRangeNavigator_RangeChanged.
            sfdtrv.RangeChanged += new SfDateTimeRangeNavigator.ChangedEventHandler(SfRangeNavigator_RangeChanged);
        }

        /// <summary>
        /// Builds the menu and loads the model on every resume, including the first, since OnCreate
        /// builds no chart.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            CreateMenuButton(this, _RootLayout);
            // Loads the recording named by _DataFile; IsReady decides whether anything is drawn.
            SummaryModel summaryModel = new SummaryModel(_DataFile, false, 1000, "RMS", TimeRangeType.FULL);
            if (summaryModel.IsReady)
            {
                // Order matters here. UpdateChart installs the DateTimeAxis that the navigator's
                // RangeChanged handler casts and writes, so the top chart must be built before the
                // navigator is wired up.
                UpdateChart(_ChartTop, summaryModel, Com.Syncfusion.Charts.Visibility.Visible);
                UPdateRangeNavigator(_SfRangeNavigator, summaryModel);
            }
            else
            {
                // Neither chart is filled in this case; only the long toast appears.
                Android.Widget.Toast.MakeText(Android.App.Application.Context, "Selected data file not support", ToastLength.Long).Show();
            }

        }

        /// <summary>
        /// Builds a draggable radial menu with three 70 by 70 items around a center button and adds
        /// it to the container. Each item is a FrameLayout that stacks a hollow ring image under an
        /// icon. Views added later draw on top, so the icon sits over the ring. The method is
        /// protected virtual, so a subclass may override it.
        /// </summary>
        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {
            _RadialMenu = new SfRadialMenu(context);
            _RadialMenu.RimColor = Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;

            var pdfImageLayout = new FrameLayout(context);
            // The ring and icon images both reuse this MatchParent parameter object, so each fills
            // the same frame.
            pdfImageLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            var hollowImg = new ImageView(context);
            hollowImg.LayoutParameters = pdfImageLayout.LayoutParameters;
            hollowImg.SetImageResource(Resource.Drawable.menu_image_hollow_btn);
            // FitXy stretches the ring to the frame, while the CenterInside icon below keeps its
            // aspect ratio and is centered.
            hollowImg.SetScaleType(ImageView.ScaleType.FitXy);

            var pdfImg = new ImageView(context);
            pdfImg.LayoutParameters = pdfImageLayout.LayoutParameters;
            pdfImg.SetImageResource(Resource.Drawable.task_details_menu_button);
            pdfImg.SetScaleType(ImageView.ScaleType.CenterInside);

            pdfImageLayout.AddView(hollowImg);
            pdfImageLayout.AddView(pdfImg);

            var pdfMenuItem = new SfRadialMenuItem(context)
            {
                View = pdfImageLayout,
                ItemWidth = 70,
                ItemHeight = 70,
            };

            // Tapping this first item calls OnBackPressed, which here only runs the base behavior
            // and so closes the screen.
            pdfMenuItem.ItemTapped += OkMenuItem_ItemTapped;
            _RadialMenu.Items.Add(pdfMenuItem);

            //backbutton
            var Backimagelayout = new FrameLayout(context);
            Backimagelayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            ImageView Backhollowimg = new ImageView(context);
            Backhollowimg.LayoutParameters = Backimagelayout.LayoutParameters;
            Backhollowimg.SetImageResource(Resource.Drawable.menu_image_hollow_btn);
            Backhollowimg.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView Backimg = new ImageView(context);
            Backimg.LayoutParameters = Backimagelayout.LayoutParameters;
            Backimg.SetImageResource(Resource.Drawable.ic_menu_select_back);
            Backimg.SetScaleType(ImageView.ScaleType.CenterInside);

            Backimagelayout.AddView(Backhollowimg);
            Backimagelayout.AddView(Backimg);

            var GobackMenuItem = new SfRadialMenuItem(context)
            {
                View = Backimagelayout,
                ItemWidth = 70,
                ItemHeight = 70,
            };
            // Tapping the back-arrow item calls Finish directly.
            GobackMenuItem.ItemTapped += GobackMenuItem_ItemTapped;
            _RadialMenu.Items.Add(GobackMenuItem);

            //Home Menu

            var homeImageLayout = new FrameLayout(context);
            homeImageLayout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            var homeHollowImg = new ImageView(context);
            homeHollowImg.LayoutParameters = homeImageLayout.LayoutParameters;
            homeHollowImg.SetImageResource(Resource.Drawable.menu_image_hollow_btn);
            homeHollowImg.SetScaleType(ImageView.ScaleType.FitXy);

            var homeImg = new ImageView(context);
            homeImg.LayoutParameters = homeImageLayout.LayoutParameters;
            homeImg.SetImageResource(Resource.Drawable.ic_menu_select_home);
            homeImg.SetScaleType(ImageView.ScaleType.CenterInside);

            homeImageLayout.AddView(homeHollowImg);
            homeImageLayout.AddView(homeImg);

            var homeButtonMenuItem = new SfRadialMenuItem(context)
            {
                View = homeImageLayout,
                ItemWidth = 70,
                ItemHeight = 70,
            };
            // The home-icon item opens the summary screen for the current data file.
            homeButtonMenuItem.ItemTapped += PdfMenuItem_ItemTapped;
            homeButtonMenuItem.PlaySoundEffect(SoundEffects.Click);
            homeButtonMenuItem.SoundEffectsEnabled = true;
            _RadialMenu.Items.Add(homeButtonMenuItem);
            //center button
            FrameLayout centerView = new FrameLayout(context);
            centerView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView hollowView = new ImageView(context);
            hollowView.LayoutParameters = centerView.LayoutParameters;
            hollowView.SetImageResource(Resource.Drawable.menu_less_image_hollow_btn);
            hollowView.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView imageView = new ImageView(context);
            imageView.LayoutParameters = centerView.LayoutParameters;
            imageView.SetImageResource(Resource.Drawable.menu_btn);
            imageView.SetScaleType(ImageView.ScaleType.CenterInside);
            centerView.AddView(hollowView);
            centerView.AddView(imageView);
            // The center button uses a smaller ring image but the same ring-under-icon stacking.
            _RadialMenu.CenterButtonView = centerView;

            // Dragging lets the user move the menu. The transparent rim, selection and center
            // backgrounds leave only the images visible.
            _RadialMenu.IsDragEnabled = true;
            _RadialMenu.OuterRimColor = Color.Transparent;
            _RadialMenu.CenterButtonRadius = 50;
            _RadialMenu.RimRadius = 100;
            _RadialMenu.SelectionColor = Color.Transparent;
            _RadialMenu.CenterButtonBackground = Color.Transparent;
            _RadialMenu.EnableCenterButtonAnimation = true;
            _RadialMenu.EnableRotation = true;
            double height = context.Resources.DisplayMetrics.HeightPixels;
            double width = context.Resources.DisplayMetrics.WidthPixels;
            // The menu view fills the container; where the menu actually sits is set through Point
            // below.
            FrameLayout.LayoutParams radialParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, GravityFlags.Left | GravityFlags.Bottom);
            container.AddView(_RadialMenu, radialParams);
            // Point takes pixel counts divided by display density, then by 2.2 for x and 3.5 for
            // y. For example, a 1080 by 1920 screen at density 3 gives 360/2.2 = 163 and 640/3.5 =
            // 182 after truncation to int.
            _RadialMenu.Point = new Point((int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.2), (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));
        }

        /// <summary>
        /// Starts EMGSummaryActivity with the same "datafile" extra; SUMMARY_ACTIVITY_CODE tags the
        /// request, and the reply comes back through OnActivityResult.
        /// </summary>
        private void PdfMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            Intent _Intent = new Intent(this, typeof(SummaryActivitys.EMGSummaryActivity));
            _Intent.PutExtra("datafile", _DataFile);
            StartActivityForResult(_Intent, SUMMARY_ACTIVITY_CODE);
        }

        private void GobackMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            Finish();
        }

        private void OkMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Replies from the summary screen, including SUMMARY_ACTIVITY_CODE requests, go to the
        /// base and are otherwise ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Copies the navigator's chosen window onto the top chart's x-axis, so the top chart shows
        /// only that time span. The cast holds because UpdateChart sets a DateTimeAxis before this
        /// handler is subscribed.
        /// </summary>
        void SfRangeNavigator_RangeChanged(object sender, SfDateTimeRangeNavigator.RangeChangedEventArgs e)
        {
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Minimum = e.ViewRangeStart;
            ((DateTimeAxis)_ChartTop.PrimaryAxis).Maximum = e.ViewRangeEnd;
        }

        /// <summary>
        /// Fills the navigator from a loaded model. Both the bounds and the first window span the
        /// whole recording from StartDateTime to EndDateTime, so the selector starts fully open.
        /// The navigator is given Java dates obtained through ConvertToCalendar.
        /// </summary>
        private void UPdateRangeNavigator(SfDateTimeRangeNavigator sfdtrv, SummaryModel model)
        {
            // As in the other overload, the passed navigator is replaced by the one looked up by
            // id.
            sfdtrv = FindViewById<SfDateTimeRangeNavigator>(Resource.Id.sfrangeNavigator);
            sfdtrv.Minimum = model.StartDateTime.ConvertToCalendar().Time;
            sfdtrv.Maximum = model.EndDateTime.ConvertToCalendar().Time;
            sfdtrv.ViewRangeStart = model.StartDateTime.ConvertToCalendar().Time;
            sfdtrv.ViewRangeEnd = model.EndDateTime.ConvertToCalendar().Time;
            sfdtrv.TooltipFormat = "hh:mm:ss";
            Com.Syncfusion.Charts.SfChart chart1 = new Com.Syncfusion.Charts.SfChart(this);
            chart1.PrimaryAxis = new Com.Syncfusion.Charts.DateTimeAxis()
            {
                Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                ShowMajorGridLines = false,
            };
            chart1.SecondaryAxis = new Com.Syncfusion.Charts.NumericalAxis()
            {
                Visibility = Com.Syncfusion.Charts.Visibility.Hidden,
                ShowMajorGridLines = false,
            };

            // Adds one hidden-axis FastLineSeries per channel, bound to the same DownSampleList
            // the top chart uses; an empty channel list leaves the navigator content blank.
            for (int i = 0; i < model.ChannelModelList.Count; i++)
            {
                chart1.Series.Add(new Com.Syncfusion.Charts.FastLineSeries()
                {
                    ItemsSource = model.ChannelModelList[i].DownSampleList,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    Alpha = 0.5f,
                });
            }


            sfdtrv.Content = chart1;
            sfdtrv.RangeChanged += new SfDateTimeRangeNavigator.ChangedEventHandler(SfRangeNavigator_RangeChanged);
        }

        /// <summary>
        /// Configures the given chart in place and also returns it. It sets the title from
        /// SessionName, a bottom legend whose entries toggle series, selection zoom, axes whose
        /// visibility and major grid lines follow axisVisibility, and one labeled FastLineSeries
        /// per channel.
        /// </summary>
        private SfChart UpdateChart(SfChart chart, SummaryModel model, Com.Syncfusion.Charts.Visibility axisVisibility)
        {
            chart.Title.Text = model.SessionName;
            chart.Title.TextSize = 20;
            chart.Title.SetTextColor(Android.Graphics.Color.Black);
            chart.SetBackgroundColor(Android.Graphics.Color.White);
            chart.Legend.Visibility = Com.Syncfusion.Charts.Visibility.Visible;
            chart.Legend.DockPosition = Com.Syncfusion.Charts.ChartDock.Bottom;
            chart.Legend.ToggleSeriesVisibility = true;
            // Selection zooming lets the user drag a rectangle to zoom in; the stroke width sets
            // that rectangle's outline.
            chart.Behaviors.Add(new ChartZoomPanBehavior()
            {
                SelectionZoomingEnabled = true,
                SelectionRectStrokeWidth = 1,
            });
            // Grid lines follow the visibility argument: Visible shows them, and any other value
            // hides both the axis and its grid lines.
            chart.PrimaryAxis = new Com.Syncfusion.Charts.DateTimeAxis()
            {
                Visibility = axisVisibility,
                LabelStyle = { LabelFormat = "hh:mm:ss" },
                ShowMajorGridLines = axisVisibility == Com.Syncfusion.Charts.Visibility.Visible ? true : false,
            };
            chart.SecondaryAxis = new Com.Syncfusion.Charts.NumericalAxis()
            {
                Visibility = axisVisibility,
                ShowMajorGridLines = axisVisibility == Com.Syncfusion.Charts.Visibility.Visible ? true : false,
            };

            for (int i = 0; i < model.ChannelModelList.Count; i++)
            {
                // Each channel's name becomes its legend entry, and tooltips show single points;
                // XValue and YValue are read from each item of DownSampleList.
                chart.Series.Add(new Com.Syncfusion.Charts.FastLineSeries()
                {
                    ItemsSource = model.ChannelModelList[i].DownSampleList,
                    XBindingPath = "XValue",
                    YBindingPath = "YValue",
                    Label = model.ChannelModelList[i].ChannelName,
                    LegendIcon = Com.Syncfusion.Charts.ChartLegendIcon.SeriesType,
                    StrokeWidth = 2,
                    TooltipEnabled = true,
                });
            }

            return chart;
        }

        /// <summary>
        /// Keeps the default back behavior, which finishes this activity; the first menu item also
        /// routes through here.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// Builds a fixed sample series for the navigator overload that takes no model. It holds 39
        /// points starting at 2015-05-02 07:20:09, normally one second apart. Where an Add has no
        /// AddSeconds before it, that point shares the previous timestamp. After 36 steps the last
        /// point lands at 07:20:45, inside that overload's 07:20:50 maximum.
        /// </summary>
        public static List<SummaryDataPoint> GetSecTimeValue()
        {
            DateTime startDatetime = new DateTime(2015, 5, 2, 7, 20, 9);
            var weatherInfo = new List<SummaryDataPoint>() {
            new SummaryDataPoint((startDatetime as Object), 10),
        };
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 31));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 28));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 45));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 23));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 35));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 56));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 39));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 26));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 21));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 31));
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 31));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 28));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 45));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 23));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 35));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 56));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 39));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 26));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 21));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 31));
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 31));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 28));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 45));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 23));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 35));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 56));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 10));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 39));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 26));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 21));
            startDatetime = startDatetime.AddSeconds(1);
            weatherInfo.Add(new SummaryDataPoint((startDatetime as Object), 31));
            return weatherInfo;
        }
    }
}
