/*
 * Runs a dialog that streams one Trigno BT sensor's EMG channel, plotting it live and scoring its
 * signal quality on three circular gauges, with buttons that start and stop acquisition through
 * the hosting activity. OnResume disarms the shared first pipeline if it is running, pushes a
 * fixed sensor configuration, and builds a single-line plot model and gauges, so the first Start
 * only has to call the activity's StartTask. Later Starts repeat that setup first. The activity
 * calls InvalidateFragment with each batch of transformed data; it feeds a BlackBox scorer, moves
 * the gauge needles and appends points to a sliding time window. Cancel waits on a semaphore that
 * the activity's TaskComplete event releases, so the task has finished before the pipeline is
 * disarmed and the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using DelsysAPI.Transforms;
using DelsysPlot.AndroidPlot.Abstraction;
using Com.Syncfusion.Gauges.SfCircularGauge;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoInterface;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Contracts;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using System.Diagnostics;
using DelsysAPI.Configurations;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysAPI.Utils.TrignoBt;
using TrignoAvantiAndroid.TrignoSignalQualityCheck;
using AlertDialog = Android.App.AlertDialog;
using Con = Android.Content.Context;
using Math = System.Math;
using Point = Android.Graphics.Point;
using DelsysPlot.AndroidPlot.Model;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Gauges.SfCircularGauge;
using TrignoAvantiAndroid.TrignoActivity;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// The dialog registers itself as the activity's current dialog fragment in OnCreate and clears
    /// that reference only on Cancel.
    /// </summary>
    internal class TrignoBTSQDialog : DialogFragment, IMajorFragment
    {
        /// <summary>
        /// True while the activity reports a running task; set by the TaskStart and TaskComplete
        /// handlers and read by the Start/Stop and Cancel buttons.
        /// </summary>
        bool mStartFlag = false;
        /// <summary>
        /// Set true by OnResume once the pipeline is configured, so the next Start can skip
        /// reconfiguring; Start clears it.
        /// </summary>
        private bool IsFirstRun = false;

        TextView mTitleText;
        Button mCancelButton;

        /// <summary>
        /// Comes from the constructor's context argument and is overwritten with the attached
        /// activity in OnAttach.
        /// </summary>
        TrignoActivity.TopActivity mActivity;
        /// <summary>
        /// Static, so every instance shares it; OnAttach writes it each time a dialog attaches.
        /// </summary>
        private static string PACKAGE_NAME;
        private ITrignoBtManager mComponentManager;
        private SensorTrignoBt mComponent;
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public event EventHandler<TaskStartEventArgs> TaskStart;
        public event EventHandler<TaskCompleteEventArgs> TaskComplete;

        /// <summary>
        /// Plot container placed in mPlotLayout by AddPlotViewWrapper; InvalidateFragment redraws
        /// it.
        /// </summary>
        SQPlotViewWrapperContainer mSQPlotViewWrapperContainer;

        /// <summary>
        /// Exposes the fragment's Tag, which is the tag the fragment was shown under.
        /// </summary>
        public string MajorFragmentTag { get { return this.Tag; } }
        /// <summary>
        /// These four initializers read the global timeline once at construction; ResetPlotXaxis
        /// reloads the same values, and InvalidateFragment slides them as data arrives.
        /// </summary>
        public float X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
        public float X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
        public float X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
        public float X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        private Button mStartButton;
        private Android.Widget.RelativeLayout mPlotLayout;
        private Android.Widget.LinearLayout mgaugeView;
        private Android.Widget.TextView mIsClip;
        private Android.Widget.LinearLayout mLinearlayout4;
        private ITransformManager mTransformManager;

        /// <summary>
        /// X value of the last point plotted; ResetPlotModel sets it back to zero.
        /// </summary>
        public float mDataIndex;
        private readonly object DataTransmitLock = new object();
        /// <summary>
        /// Starts at 0 with a maximum of 1, so a WaitAsync blocks until one Release; a second
        /// Release before a wait would throw SemaphoreFullException.
        /// </summary>
        private SemaphoreSlim mSignal = new SemaphoreSlim(0, 1);
        private Guid sensorid;
        private PlotModel mPlotModel;
        /// <summary>
        /// Keyed by channel GUID; InvalidateFragment looks up each incoming TransformData by its Id
        /// here.
        /// </summary>
        private Dictionary<Guid, IPlotDataSeries> mDataLineDictionary;
        /// <summary>
        /// Keyed by plot model ID and handed whole to the plot container.
        /// </summary>
        private Dictionary<Guid, PlotModel> mPlotModelDictionary;
        private PipelineController mPipelineController;
        /// <summary>
        /// Signal-quality scorer, rebuilt at the channel's frequency each time GeneratePlotModel
        /// runs.
        /// </summary>
        private BlackBox mform2;
        /// <summary>
        /// Set only by Cancel while a task runs, so the TaskComplete handler releases mSignal only
        /// when a wait is pending.
        /// </summary>
        private Boolean mLockFlag = false;
        /// <summary>
        /// Supplies the title, the sensor ID that selects the channel, and the target and MVC
        /// settings given to the line series.
        /// </summary>
        private SensorItem mItem;

        //circular gauge
        SfCircularGauge circularGauge1;
        CircularScale circularScale1;
        TickSetting majorTickstings1;
        NeedlePointer needlePointer1;
        RangePointer rangePointer1;

        SfCircularGauge circularGauge2;
        CircularScale circularScale2;
        TickSetting majorTickstings2;
        NeedlePointer needlePointer2;
        RangePointer rangePointer2;

        SfCircularGauge circularGauge3;
        CircularScale circularScale3;
        TickSetting majorTickstings3;
        NeedlePointer needlePointer3;
        RangePointer rangePointer3;
        private Android.Widget.LinearLayout mframe_snr;
        private Android.Widget.LinearLayout mframe_clipping;
        private Android.Widget.LinearLayout mframe_linescore;
        /// <summary>
        /// Latest quality values copied from the BlackBox in InvalidateFragment.
        /// </summary>
        private float snr;
        private float linescore;
        private float clippingscore;
        private float baselinescore;

        /// <summary>
        /// With this constructor mComponent stays null, and OnCreate dismisses the dialog at once.
        /// </summary>
        public TrignoBTSQDialog()
        {
        }

        /// <summary>
        /// Stores the sensor, its manager and the list item; nothing is inflated or configured
        /// until the fragment lifecycle runs.
        /// </summary>
        public TrignoBTSQDialog(Android.App.Activity context, SensorTrignoBt component, ITrignoBtManager manager, SensorItem item)
        {
            mActivity = context as TopActivity;
            mComponent = component;
            mComponentManager = manager;
            mItem = item;
        }

        /// <summary>
        /// Because OnCreate dismisses when mComponent is null, OnCreateView and OnResume also check
        /// for null and return early.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Recreated by the system without its sensor; close it.
            if (mComponent == null)
            {
                Dismiss();
                return;
            }
            // Replaces the manager passed to the constructor with the activity's own, and takes
            // the transform manager from the same place.
            mComponentManager = mActivity.mComponentManager;
            mTransformManager = mActivity.mTransformManager;
            // Registering here lets the activity find this dialog.
            mActivity.mCurrentDialogFrag = this;
            // Both handlers write mStartButton, which exists only after OnCreateView, so the
            // events must not fire before the view is inflated.
            mActivity.TaskStart += MActivity_TaskStart;
            mActivity.TaskComplete += MActivity_TaskComplete;
        }

        /// <summary>
        /// Runs when the activity reports the task finished; if Cancel is waiting, it clears the
        /// flag first and then releases the one semaphore slot.
        /// </summary>
        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            if (mLockFlag)
            {
                mLockFlag = false;
                mSignal.Release();

                Console.WriteLine("signal release");
            }

            // Whether the task was stopped by Stop, by Cancel or by the activity, the button
            // returns to offering Start.
            mStartFlag = false;
            mStartButton.Text = "Start";
        }

        /// <summary>
        /// Flags the task as running and turns the button into a Stop button.
        /// </summary>
        private void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            mStartFlag = true;
            mStartButton.Text = "Stop";
        }

        /// <summary>
        /// The cast throws InvalidCastException if the host activity is not a TopActivity.
        /// </summary>
        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);

            mActivity = (TrignoActivity.TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
        }


        /// <summary>
        /// Inflates the layout and caches the title, buttons, gauge frames, plot area and clip
        /// indicator that later methods fill.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // A null return leaves the dialog with no content while the dismiss from OnCreate
            // completes.
            if (mComponent == null)
            {
                return null;
            }

            View rootview = inflater.Inflate(Resource.Layout.batterysq_dialog, container, false);

            mTitleText = (TextView)rootview.FindViewById(Resource.Id.title_textView);
            // Uses the alias when set and falls back to the sensor name when the alias is null or
            // empty.
            mTitleText.Text = string.IsNullOrEmpty(mItem.AliasName) ? mItem.SensorName : mItem.AliasName;

            mCancelButton = (Button)rootview.FindViewById(Resource.Id.cancel_button);
            mCancelButton.Click += MCancelButton_Click;

            mStartButton = (Button)rootview.FindViewById(Resource.Id.start_button);
            mStartButton.Click += MStartButton_Click;

            mframe_snr = (LinearLayout)rootview.FindViewById(Resource.Id.frame_snr);
            mframe_clipping = (LinearLayout)rootview.FindViewById(Resource.Id.frame_clipping);
            mframe_linescore = (LinearLayout)rootview.FindViewById(Resource.Id.frame_linescore);
            mPlotLayout = (Android.Widget.RelativeLayout)rootview.FindViewById(Resource.Id.plotlayout);
            mgaugeView = (Android.Widget.LinearLayout)rootview.FindViewById(Resource.Id.gaugeView);
            mIsClip = (Android.Widget.TextView)rootview.FindViewById(Resource.Id.IsClip);
            mLinearlayout4 = (Android.Widget.LinearLayout)rootview.FindViewById(Resource.Id.linearLayout4);
            return rootview;
        }

        /// <summary>
        /// Window features must be requested before the dialog gets its content view, and
        /// base.OnActivityCreated is where DialogFragment sets that content, so the order of these
        /// two calls matters.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);

            // The animation style is applied after the base call.
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.dialog_Animation;
        }

        /// <summary>
        /// Async void, so the lifecycle does not wait for this setup, and an exception here is not
        /// returned to the caller.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            if (mComponent == null)
            {
                return;
            }

            // The pipeline is stopped before the new sensor and pipeline configuration is applied.
            await DisarmIfRunning();
            LockSensor();

            // Builds the plot model before it is reset and wrapped in a view; AddPlotViewWrapper
            // reads the dictionaries and axis values the first two calls fill.
            GeneratePlotModel(ChartType.LineChart);
            ResetPlotModel();
            AddPlotViewWrapper();
            // Tells Start that the setup above is fresh, so the first press only starts the task.
            IsFirstRun = true;
            // Gauges are rebuilt on every resume; RefreshSample clears the old ones first.
            RefreshSample();
        }

        /// <summary>
        /// Toggles on mStartFlag, which follows the activity's task events rather than the button's
        /// own presses.
        /// </summary>
        private void MStartButton_Click(object sender, EventArgs e)
        {

            if (mStartFlag)
            {
                this.Stop();
            }
            else
            {
                this.Start();
            }
        }

        /// <summary>
        /// Async void click handler: stops a running task and waits for its completion event, then
        /// disarms the pipeline if it is still running, unregisters from the activity and
        /// dismisses.
        /// </summary>
        public async void MCancelButton_Click(object sender, EventArgs e)
        {
            if (mStartFlag)
            {
                // The flag is raised before StopTask so that the TaskComplete handler knows to
                // release the semaphore.
                mLockFlag = true;
                await mActivity.StopTask();

              
                // The flag is set before StopTask is awaited, so a TaskComplete raised during the
                // stop releases the semaphore for the wait below.

                await mSignal.WaitAsync();

                Console.WriteLine("signal capture");

            
            }

            // Reads the same two running states as DisarmIfRunning; res and res2 are not used
            // afterwards.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.running_datasource
                || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.running_Maintained)
            {
                var res = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
                var res2 = res;
            }
            // Clearing the reference before Dismiss means the activity no longer finds this dialog
            // as current.
            mActivity.mCurrentDialogFrag = null;
            Dismiss();
        }

        /// <summary>
        /// StopTask is not awaited; the TaskComplete handler resets the flag and the button text
        /// once the task ends.
        /// </summary>
        private void Stop()
        {

            mActivity.StopTask();
        }

        /// <summary>
        /// Disarms the first pipeline only when it is in one of the two running states and waits
        /// for the disarm to finish; in any other state it returns at once.
        /// </summary>
        private async System.Threading.Tasks.Task DisarmIfRunning()
        {
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.running_datasource
                || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.running_Maintained)
            {
                await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
        }

        /// <summary>
        /// First press after a resume starts the task directly, since OnResume already configured
        /// everything; later presses repeat OnResume's disarm, configure and plot rebuild before
        /// starting.
        /// </summary>
        private async void Start()
        {
            // IsFirstRun is cleared after the first start, so every later Start takes the rebuild
            // path.
            if (IsFirstRun)
            {
                mActivity.StartTask();
                IsFirstRun = false;
            }
            else
            {
                // Same order as OnResume: the pipeline must be disarmed before LockSensor applies
                // new configurations.
                await DisarmIfRunning();
                LockSensor();

                GeneratePlotModel(ChartType.LineChart);
                ResetPlotModel();
                AddPlotViewWrapper();
                mActivity.StartTask();
            }
        }
        //##########gauge stuff ##############
        private void RefreshSample()
        {
            // Builds the three gauges; each builder also stores its needle in a field that the
            // animate methods update.
            Android.Widget.FrameLayout s1 = Getcontent_snr(this.Activity);
            Android.Widget.FrameLayout s2 = Getcontent_baselinenoise(mActivity);
            Android.Widget.FrameLayout s3 = Getcontent_linescore(mActivity);
            
            // Clearing the frames first keeps repeated resumes from stacking old gauges next to
            // the new ones.
            this.mframe_snr.RemoveAllViews();
            this.mframe_clipping.RemoveAllViews();
            this.mframe_linescore.RemoveAllViews();
              
            this.mframe_snr.AddView(s1);
            this.mframe_clipping.AddView(s2);
            this.mframe_linescore.AddView(s3);
        }

        /// <summary>
        /// SNR gauge: a 0 to 40 scale with a major tick every 5 units, so nine labels from 0 to 40,
        /// and no minor ticks.
        /// </summary>
        private Android.Widget.FrameLayout Getcontent_snr(Context con)
        {
            circularGauge1 = new SfCircularGauge(con);

            ObservableCollection<CircularScale> circularScales1 = new ObservableCollection<CircularScale>();
            ObservableCollection<CircularPointer> circularPointers1 = new ObservableCollection<CircularPointer>();
            ObservableCollection<Header> headers1 = new ObservableCollection<Header>();


            circularScale1 = new CircularScale();

            circularScale1.StartValue = 0;
            circularScale1.EndValue = 40;
            // The arc starts at 130 degrees and sweeps 280, ending at 410, which is 50 degrees,
            // leaving an 80 degree gap at the bottom.
            circularScale1.StartAngle = 130;
            circularScale1.SweepAngle = 280;
            circularScale1.RimWidth = 10;
            circularScale1.RimColor = Android.Graphics.Color.ParseColor("#77FF77");
            circularScale1.MinorTicksPerInterval = 0;
            circularScale1.LabelOffset = 0.2;
            circularScale1.LabelTextSize = 18;
            circularScale1.Interval = 5;
            majorTickstings1 = new TickSetting();
            majorTickstings1.Color = Android.Graphics.Color.ParseColor("#444444");
            majorTickstings1.Size = 15;
            majorTickstings1.Offset = 0.04;
            circularScale1.MajorTickSettings = majorTickstings1;
            TickSetting minorTickstings1 = new TickSetting();
            minorTickstings1.Color = Android.Graphics.Color.Gray;
            circularScale1.MinorTickSettings = minorTickstings1;


            //Add NeedlePointer

            needlePointer1 = new NeedlePointer();
            // The needle starts at 0; animate_snr moves it.
            needlePointer1.Value = 0;
            needlePointer1.KnobColor = Android.Graphics.Color.ParseColor("#2BBFB8");
            needlePointer1.KnobRadius = 15;
            needlePointer1.Type = Com.Syncfusion.Gauges.SfCircularGauge.Enums.NeedleType.Triangle;
            needlePointer1.LengthFactor = 0.8;
            needlePointer1.Width = 6;
            needlePointer1.Color = Android.Graphics.Color.Gray;
            needlePointer1.EnableAnimation = true;
            circularPointers1.Add(needlePointer1);


            //Add RangePointer

            rangePointer1 = new RangePointer();
            // A range pointer at the outer rim filling up to value 2.
            rangePointer1.Value = 2;
            rangePointer1.Offset = 1;
            rangePointer1.Color = Android.Graphics.Color.ParseColor("#D14646");
            rangePointer1.Width = 10;
            rangePointer1.EnableAnimation = true;
            circularPointers1.Add(rangePointer1);

            //Add Ponter
            circularScale1.CircularPointers = circularPointers1;

            circularScales1.Add(circularScale1);
            circularGauge1.Headers = headers1;
            circularGauge1.CircularScales = circularScales1;
            circularGauge1.SetBackgroundColor(Android.Graphics.Color.White);

            Android.Widget.FrameLayout frame = new Android.Widget.FrameLayout(con);
            // -1 for width and height is MatchParent, so the frame fills its LinearLayout parent.
            frame.LayoutParameters = new Android.Widget.LinearLayout.LayoutParams(-1, -1);
            frame.SetPadding(30, 30, 30, 30);
            frame.SetBackgroundColor(Android.Graphics.Color.White);
            frame.AddView(circularGauge1);
            return frame;

        }

        /// <summary>
        /// Baseline-noise gauge on the same 0 to 40 arc as the SNR gauge, with colored bands on the
        /// rim: green from 0 to 15, yellow from 15 to 20 and red from 20 to 40.
        /// </summary>
        private Android.Widget.FrameLayout Getcontent_baselinenoise(Context con)
        {

            circularGauge2 = new SfCircularGauge(con);

            ObservableCollection<CircularScale> circularScales2 = new ObservableCollection<CircularScale>();
            ObservableCollection<CircularPointer> circularPointers2 = new ObservableCollection<CircularPointer>();
            ObservableCollection<Header> headers2 = new ObservableCollection<Header>();




            circularScale2 = new CircularScale();

            circularScale2.StartValue = 0;
            circularScale2.EndValue = 40;
            circularScale2.StartAngle = 130;
            circularScale2.SweepAngle = 280;
            circularScale2.RimWidth = 10;
            circularScale2.RimColor = Android.Graphics.Color.ParseColor("#D14646");


            circularScale2.MinorTicksPerInterval = 0;
            circularScale2.LabelOffset = 0.25;
            circularScale2.LabelTextSize = 18;

            // Adjoining ranges share their boundary values, so the three bands cover 0 to 40 with
            // no gap.
            var ranges = new ObservableCollection<CircularRange>();

            var range1 = new CircularRange();
            range1.StartValue = 0;
            range1.EndValue = 15;
            range1.Offset = 0;
            range1.Width = 10;
            range1.Color = Android.Graphics.Color.ParseColor("#77FF77");
            var range2 = new CircularRange();
            range2.StartValue = 15;
            range2.EndValue = 20;
            range2.Width = 10;
            range2.Offset = 0;
            range2.Color = Android.Graphics.Color.Rgb(255, 255, 102);
            var range3 = new CircularRange();
            range3.StartValue = 20;
            range3.EndValue = 40;
            range3.Offset = 0;
            range3.Width = 10;
            range3.Color = Android.Graphics.Color.ParseColor("#D14646");
            ranges.Add(range1);
            ranges.Add(range2);
            ranges.Add(range3);

            circularScale2.CircularRanges = ranges;
            majorTickstings2 = new TickSetting();
            majorTickstings2.Color = Android.Graphics.Color.ParseColor("#444444");
            majorTickstings2.Size = 15;
            majorTickstings2.Offset = 0.06;
            circularScale2.MajorTickSettings = majorTickstings2;

            circularScale2.Interval = 5;
            TickSetting minorticsetting = new TickSetting();
            minorticsetting.Color = Android.Graphics.Color.Gray;
            circularScale2.MinorTickSettings = minorticsetting;

            //Add NeedlePointer
            needlePointer2 = new NeedlePointer();
            // The needle starts at 10 until the first data batch sets it.
            needlePointer2.Value = 10;
            needlePointer2.KnobColor = Android.Graphics.Color.ParseColor("#2BBFB8"); //#2BBFB8
            needlePointer2.KnobRadius = 15;
            needlePointer2.Type = Com.Syncfusion.Gauges.SfCircularGauge.Enums.NeedleType.Triangle;
            needlePointer2.LengthFactor = 0.8;
            needlePointer2.Width = 6;
            needlePointer2.Color = Android.Graphics.Color.Gray;
            needlePointer2.EnableAnimation = true;
            circularPointers2.Add(needlePointer2);


            rangePointer2 = new RangePointer();
            rangePointer2.Value = 20;
            rangePointer2.Offset = 1;
            rangePointer2.Color = Android.Graphics.Color.ParseColor("#77FF77");
            rangePointer2.Width = 10;
            rangePointer2.EnableAnimation = true;

            circularScale2.CircularPointers = circularPointers2;
            circularScales2.Add(circularScale2);
            circularGauge2.Headers = headers2;
            circularGauge2.CircularScales = circularScales2;
            circularGauge2.SetBackgroundColor(Android.Graphics.Color.White);
            Android.Widget.FrameLayout frame = new Android.Widget.FrameLayout(con);

            frame.AddView(circularGauge2);

            frame.SetPadding(30, 30, 30, 30);
            frame.SetBackgroundColor(Android.Graphics.Color.White);
            return frame;

        }

        /// <summary>
        /// Line-score gauge on a 0 to 10 scale with a label at every whole number, using the same
        /// arc angles and needle style as the other two.
        /// </summary>
        private Android.Widget.FrameLayout Getcontent_linescore(Context con)
        {
            circularGauge3 = new SfCircularGauge(con);

            ObservableCollection<CircularScale> circularScales2 = new ObservableCollection<CircularScale>();
            ObservableCollection<CircularPointer> circularPointers2 = new ObservableCollection<CircularPointer>();
            ObservableCollection<Header> headers2 = new ObservableCollection<Header>();


            circularScale3 = new CircularScale();

            circularScale3.StartValue = 0;
            circularScale3.EndValue = 10;
            circularScale3.StartAngle = 130;
            circularScale3.SweepAngle = 280;
            circularScale3.RimWidth = 10;
            circularScale3.RimColor = Android.Graphics.Color.ParseColor("#D14646");

            circularScale3.MinorTicksPerInterval = 0;
            circularScale3.LabelOffset = 0.2;
            circularScale3.LabelTextSize = 18;

            circularScale3.Interval = 1;
            majorTickstings3 = new TickSetting();
            majorTickstings3.Color = Android.Graphics.Color.ParseColor("#444444");
            majorTickstings3.Size = 15;
            majorTickstings3.Offset = 0.04;
            circularScale3.MajorTickSettings = majorTickstings3;
            TickSetting minortickings3 = new TickSetting();
            minortickings3.Color = Android.Graphics.Color.Gray;
            circularScale3.MinorTickSettings = minortickings3;

            //Add NeedlePointer
            needlePointer3 = new NeedlePointer();
            // The needle starts at 0; animate_linescore moves it.
            needlePointer3.Value = 0;

            needlePointer3.KnobColor = Android.Graphics.Color.ParseColor("#2BBFB8");
            needlePointer3.KnobRadius = 15;
            needlePointer3.Type = Com.Syncfusion.Gauges.SfCircularGauge.Enums.NeedleType.Triangle;
            needlePointer3.LengthFactor = 0.8;
            needlePointer3.Width = 6;
            needlePointer3.Color = Android.Graphics.Color.Gray;
            needlePointer3.EnableAnimation = true;
            circularPointers2.Add(needlePointer3);


            rangePointer3 = new RangePointer();

            rangePointer3.Value = 3;
            rangePointer3.Offset = 1;
            rangePointer3.Color = Android.Graphics.Color.ParseColor("#77FF77");
            rangePointer3.Width = 10;
            rangePointer3.EnableAnimation = true;
            circularPointers2.Add(rangePointer3);

            circularScale3.CircularPointers = circularPointers2;
            circularScales2.Add(circularScale3);
            circularGauge3.Headers = headers2;
            circularGauge3.CircularScales = circularScales2;
            circularGauge3.SetBackgroundColor(Android.Graphics.Color.White);
            Android.Widget.FrameLayout frame = new Android.Widget.FrameLayout(con);

            frame.AddView(circularGauge3);

            frame.SetPadding(30, 30, 30, 30);
            frame.SetBackgroundColor(Android.Graphics.Color.White);
            return frame;

        }

        /// <summary>
        /// Sets the SNR needle to the raw value, with no clamping to the scale.
        /// </summary>
        private void animate_snr(float x)
        {

            needlePointer1.Value = x;
        }


        /// <summary>
        /// Clamps the value into 0 to 40 before setting the needle: -3 becomes 0, 55 becomes 40 and
        /// 12 stays 12.
        /// </summary>
        private void animate_baseline(double y)
        {

            double cur = needlePointer2.Value;
            double tar;
            // CompareTo against 0 and 40 gives the same ordering as < and > for ordinary numbers.
            if (y.CompareTo(0d) < 0)
            {
                tar = 0;
            }
            else if (y.CompareTo(40d) > 0)
            {
                tar = 40;
            }
            else
            {
                tar = y;
            }
            needlePointer2.Value = tar;
        }
        /// <summary>
        /// Same clamp as animate_baseline, with bounds 0 and 40, applied to the line score before
        /// it sets the third needle.
        /// </summary>
        private void animate_linescore(float y)
        {

            double cur = needlePointer3.Value;
            double tar;
            if (y.CompareTo(0f) < 0)
            {
                tar = 0;
            }
            else if (y.CompareTo(40f) > 0)
            {
                tar = 40;
            }
            else
            {
                tar = y;
            }
            needlePointer3.Value = tar;
        }
        /// <summary>
        /// Writes the sensor and pipeline configuration for an EMG run on the first pipeline;
        /// callers disarm the pipeline before calling it.
        /// </summary>
        private void LockSensor()
        {
            Console.WriteLine("Lock Sensor");
            // Replaces the pipeline's TrignoBt manager configuration with one whose EOS is set to
            // Emg.
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig() { EOS = EmgOrSimulate.Emg };
            BTDsConfig dsConfig = new BTDsConfig();
      
            // Counts every component the manager holds, whatever its selection state.
            dsConfig.NumberOfSensors = mComponentManager.Components.Count;
            var selected_count = mComponentManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count;
      
            BTCompConfig btConfig = new BTCompConfig();

            // Sets the sampling layout of the four analog channels plus the motion sensors, and
            // the connection, frame and GPIO settings; the numeric arguments are passed through to
            // BTCompConfig unchanged.
            btConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.Ch0, 30, 16, BTCompConfig.Multiplex.Emg, BTCompConfig.OperationType.Enabled);
            btConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.Ch1, 0, 16, BTCompConfig.Multiplex.ExtraSensor, BTCompConfig.OperationType.Enabled, 500, 2);
            btConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.Ch2, 0, 30, BTCompConfig.Multiplex.ExtraData, BTCompConfig.OperationType.EnumIntVal, 500, 1);
            btConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.Ch3, 0, 9, BTCompConfig.Multiplex.ExtraData, BTCompConfig.OperationType.Rssi, 500, 1);

            btConfig.SetAccConfiguration(0, 16, 0, 11, 7, 2);
            btConfig.SetGyroConfiguration(0, 16, 0, 11, 0, 3);
            btConfig.SetMagConfiguration(0, 16, 0);
            btConfig.SetOrientationConfiguration(0, 32, 9);

            btConfig.SetConnectionSupervisionTimeout(5000);
            btConfig.SetFrameInterval(15000);
            btConfig.SetGPIO(2);
        
            // The sample configuration is applied to this dialog's sensor only.
            mComponent.SensorConfiguration.SelectSampleConfig(btConfig);



            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.running_datasource
                || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.running_Maintained)
            {

                // OnResume and Start wait for the disarm before this runs, so this branch finds the
                // pipeline stopped.
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            // Input configuration is applied before output, and the output transforms come from
            // the activity so that the data reaching InvalidateFragment has the shape the activity
            // expects.
            PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(dsConfig);

            OutputConfig ouputConfig = mActivity.GenerateTransforms();
            PipelineController.Instance.PipelineIds[0].ApplyOutputConfigurations(ouputConfig);
            // With RunTime at double.MaxValue the pipeline keeps running until it is stopped or
            // disarmed.
            PipelineController.Instance.PipelineIds[0].RunTime = double.MaxValue;
        }



        #region Plot model
        /// <summary>
        /// Builds a one-line chart for this sensor's EMG channel and a fresh BlackBox at that
        /// channel's frequency; each call replaces both dictionaries.
        /// </summary>
        private void GeneratePlotModel(ChartType type1)
        {

            int lineindex = 0;

            ChartType type = type1;

            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();

            TrignoChannel currentLineChannel;

            // Takes the first EMG output channel whose parent is this sensor; if there is none the
            // result is null and the switch below throws NullReferenceException.
            currentLineChannel =
                mActivity.mOuputChannelDict.Values
                    .Where(t => t.ParentGuid == mItem.SensorID && t.Type == TrignoChannelTypes.EMG)
                    .FirstOrDefault();


            DataFormat dataformat = DataFormat.Default;
            bool isconverto1 = false;
            float gainfacotr = 1;
            string channelname = string.Empty;

            // The query above keeps only EMG channels, so the EMG case is the one taken here; the
            // other cases map other channel types to their data formats.
            switch (currentLineChannel.Type)
            {
                case TrignoChannelTypes.EMG:

                    // Matches MaxValue within 0.0001: a channel with MaxValue 0.0055 gets
                    // Emg_Range0_0_005 and 0.012 gets Emg_Range0_0_012; any other value leaves
                    // DataFormat.Default.
                    if (Math.Abs(currentLineChannel.MaxValue - 0.0055) < 0.0001)
                        dataformat = DataFormat.Emg_Range0_0_005;
                    else if (Math.Abs(currentLineChannel.MaxValue - 0.012) < 0.0001)
                        dataformat = DataFormat.Emg_Range0_0_012;

                    // InvalidateFragment multiplies every sample by this gain: a raw 0.002 is
                    // plotted as 2.
                    gainfacotr = 1000;
                    channelname = "EMG";
                    break;
                case TrignoChannelTypes.RMS:

                    if (Math.Abs(currentLineChannel.MaxValue - 0.0055) < 0.0001)
                        dataformat = DataFormat.Rms_Range0_0_005;
                    else if (Math.Abs(currentLineChannel.MaxValue - 0.012) < 0.0001)
                        dataformat = DataFormat.Rms_Range0_0_012;

                    gainfacotr = 1000;
                    channelname = "RMS";
                    break;
                case TrignoChannelTypes.ACC:

                    if (Math.Abs(currentLineChannel.MaxValue - 2.0) < 0.0001)
                        dataformat = DataFormat.Acc_Range0_2;
                    else if (Math.Abs(currentLineChannel.MaxValue - 4.0) < 0.0001)
                        dataformat = DataFormat.Acc_Range0_4;
                    else if (Math.Abs(currentLineChannel.MaxValue - 8.0) < 0.0001)
                        dataformat = DataFormat.Acc_Range0_8;
                    else if (Math.Abs(currentLineChannel.MaxValue - 16.0) < 0.0001)
                        dataformat = DataFormat.Acc_Range0_16;

                    isconverto1 = false;
                    gainfacotr = 1;
                    channelname = "ACC";
                    break;

                case TrignoChannelTypes.GYRO:

                    if (Math.Abs(currentLineChannel.MaxValue - 250.0) < 0.0001)
                        dataformat = DataFormat.Gyr_Range0_250;
                    else if (Math.Abs(currentLineChannel.MaxValue - 500.0) < 0.0001)
                        dataformat = DataFormat.Gyr_Range0_500;
                    else if (Math.Abs(currentLineChannel.MaxValue - 1000.0) < 0.0001)
                        dataformat = DataFormat.Gyr_Range0_1000;
                    else if (Math.Abs(currentLineChannel.MaxValue - 2000.0) < 0.0001)
                        dataformat = DataFormat.Gyr_Range0_2000;

                    isconverto1 = false;
                    gainfacotr = 1;
                    channelname = "GYRO";

                    break;
                case TrignoChannelTypes.MAG:

                    dataformat = DataFormat.Mag_Range0_4900;
                    isconverto1 = false;
                    gainfacotr = 1;
                    channelname = "MAG";
                    break;
                case TrignoChannelTypes.ORIENTATION:
                    dataformat = DataFormat.Quat_Range0_1;
                    isconverto1 = false;
                    gainfacotr = 1;
                    channelname = "Quaternion";
                    break;
                case TrignoChannelTypes.PitchRollYaw:

                    dataformat = DataFormat.PitchRollYaw;
                    isconverto1 = false;
                    gainfacotr = 1;
                    channelname = "PitchRollYaw";
                    break;
                case TrignoChannelTypes.ACCURACY:

                    dataformat = DataFormat.Accuracy;
                    isconverto1 = false;
                    gainfacotr = 1;
                    channelname = "Accuracy";
                    break;

                // Any channel type without a case stops plot creation with an exception.
                default:
                    throw new Exception("Not supported format");
            }



            // The title joins the parent sensor name and the channel label, such as the sensor
            // name followed by EMG.
            var modellinechart = new PlotModel(Guid.NewGuid(), mComponent.Id, dataformat, currentLineChannel.ParentName + " " + channelname, type, false);
            var linedataSeries = new LineSeries(currentLineChannel.ChannelGuid, modellinechart.SensorID, currentLineChannel.ChannelName, currentLineChannel.ParentName, (float)currentLineChannel.Frequency, mItem.IsTarget, (float)mItem.TargetMVC1, mItem.MVCRatio, 1000f);
            // lineindex is 0, so the series gets the first palette color; the modulo keeps the
            // index inside the palette.
            linedataSeries.SeriesPaint.Color = PlotColors.PlotColorsList[lineindex % PlotColors.PlotColorsList.Count];
            mDataLineDictionary.Add(currentLineChannel.ChannelGuid, linedataSeries);
            modellinechart.AddSeries(currentLineChannel.ChannelGuid, linedataSeries);

            mPlotModelDictionary.Add(modellinechart.ID, modellinechart);
            // The scorer is rebuilt with each plot model, so scores start over on every configure.
            mform2 = new BlackBox(currentLineChannel.Frequency);
        }


        /// <summary>
        /// Restores the default time window, zeroes mDataIndex and resets every plot model before a
        /// new run draws into them.
        /// </summary>
        public void ResetPlotModel()
        {

            ResetPlotXaxis();

            mDataIndex = 0;

            foreach (var model in mPlotModelDictionary.Values)
            {
                model.Reset();
            }
        }

        /// <summary>
        /// Reloads the four window values from the global timeline, discarding any sliding done by
        /// InvalidateFragment.
        /// </summary>
        public void ResetPlotXaxis()
        {

            X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }

        /// <summary>
        /// Replaces any previous plot container with a new one over the current models and the
        /// window X_Min to X_Max.
        /// </summary>
        private void AddPlotViewWrapper()
        {
            // Removing the old container first keeps only one plot in the layout after repeated
            // starts.
            mPlotLayout.RemoveAllViews();

            mSQPlotViewWrapperContainer = new SQPlotViewWrapperContainer(mActivity, mPlotModelDictionary, X_Min, X_Max, ChartType.LineChart);
            mSQPlotViewWrapperContainer.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            mSQPlotViewWrapperContainer.SetTitle(string.Empty);
            mPlotLayout.AddView(mSQPlotViewWrapperContainer);
        }

        #endregion

        #region Updata UI

        /// <summary>
        /// Called with each batch of transformed data; only the first element is used, and its Id
        /// must be the channel GUID added in GeneratePlotModel or the dictionary lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public void InvalidateFragment(TransformData[] someData)
        {
            // The BlackBox processes the batch first, so the scores read below reflect it.
            mform2.PreCompleteCurrentBuffer(someData[0].Data);
            clippingscore = mform2.sqstuff1.ClippingScore;
            // The clip label is shown only when the clipping score is 10, within 0.001.
            if (Math.Abs(clippingscore - 10f) < 0.001)
            {
                mIsClip.Visibility = ViewStates.Visible;
            }
            else
            {
                mIsClip.Visibility = ViewStates.Invisible;
            }
            // These logs run before the fields are reassigned, so they print the previous batch's
            // values.
            Console.WriteLine("snr:{0}", snr);
            Console.WriteLine("baseline:{0}", baselinescore);
            Console.WriteLine("linescore:{0}", linescore);
            snr = mform2.sqstuff1.SNR;
            linescore = mform2.sqstuff1.LineScore;

            baselinescore = mform2.sqstuff1.baseline_acrms;
            animate_snr(snr);

            animate_linescore(linescore);
            // The baseline is scaled by 1000 before the 0 to 40 clamp: 0.012 becomes 12, inside
            // the green band, and 0.025 becomes 25, inside the red band.
            animate_baseline(baselinescore*1000d);


            var data = someData[0].Data;
            Guid id = someData[0].Id;
      

            // One point per sample in the batch, all added to the series together.
            DataPoint[] dataPoints = new DataPoint[data.Count];

            for (int i = 0; i < data.Count; ++i)
            {
                // X is the series' running sample index divided by its frequency, and Y is the
                // sample times the gain; with a frequency of 2000 and an index of 4000, X is 2.0.
                dataPoints[i] = new DataPoint(mDataLineDictionary[id].Index / mDataLineDictionary[id].SeriesFrequency, (float)data[i] * mDataLineDictionary[id].GainFactor);
                mDataLineDictionary[id].Index += 1;
                mDataIndex = dataPoints[i].X;
            }

            // The series receives the whole batch of points at once.
            mDataLineDictionary[id].ReadData(dataPoints);
            // When the latest X reaches the window's end the window jumps forward to start there:
            // with X_Range 5 and X_Max 5, a point at 5.0 gives a new window of 5.0 to 10.0 and a
            // full redraw.
            if (mDataIndex >= X_Max)
            {
                X_Min = mDataIndex;
                X_Max = mDataIndex + X_Range;
                X_Current = mDataIndex;
                mSQPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
            }
            else
            {
                // Inside the window only the new data is redrawn, up to the latest X.
                X_Current = mDataIndex;

                mSQPlotViewWrapperContainer.InvalidatePlotViewWrapperOnlyData(mDataIndex);
            }


        }
        #endregion
        public void SelfCheck()
        {
        }

    
      
    }
}
