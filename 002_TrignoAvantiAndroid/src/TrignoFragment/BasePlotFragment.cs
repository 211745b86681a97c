/*
 * An abstract Android fragment that plots live Trigno sensor data and hosts a draggable radial
 * menu with play, record and home items. While attached it listens to the host activity's task,
 * scan, drawer and recording events, keeps mStartFlag, mRecordFlag and the two availability flags
 * in step with them, and swaps menu images and animations to match. Starting a plot locks a sensor
 * configuration from the subclass, reconfigures the first pipeline held by PipelineController, has
 * the subclass build, reset and wrap its plot views, then asks the activity to start the task.
 * Subclasses supply the sensor lock, plot model creation, view wrapping and handling of incoming
 * transform data. CreateMenuButton needs to have run before the activity raises task or recording
 * events, because those handlers index into the menu it builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TrignoAvantiAndroid.TrignoActivity;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.Model;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using DelsysPlot.AndroidPlot.Global;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views.Animations;
using DelsysAPI.Configurations;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Utils;
using Android.Content.Res;
using DelsysAPI.Transforms;
using System.Threading.Tasks;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.TrignoLayout;
using DelsysAPI.Configurations.DataSource;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoSensor;

namespace TrignoAvantiAndroid.TrignoFragment
{
    /// <summary>
    /// Subclasses supply the tag, the activity reference, the two visibility events and the
    /// abstract steps; mActivity is read in OnAttach, so it has to return the host activity by
    /// then.
    /// </summary>
    public abstract class BasePlotFragment : Android.Support.V4.App.Fragment, IMajorFragment, IMvcFragment
    {
        public bool mMvcFlag { get; set; } = true; //Set it default as true to get settings from box

        /// <summary>
        /// Neither dictionary is created in this class; ResetPlotModel walks both, so a subclass
        /// has to assign them before StartPlot or UpdateUI reaches the reset.
        /// </summary>
        protected Dictionary<Guid, PlotModel> mPlotModelDictionary;
        protected Dictionary<Guid, IPlotDataSeries> mDataLineDictionary;

        /// <summary>
        /// The visible time window is copied from the shared GlobalPlotDataBase when the fragment
        /// is built, and copied again by ResetPlotXaxis on every plot reset.
        /// </summary>
        protected float X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
        protected float X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
        protected float X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
        protected float X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;

        /// <summary>
        /// Set back to zero on every ResetPlotModel, so each new plot run starts counting from
        /// zero.
        /// </summary>
        protected float mDataIndex = 0;


        public abstract string MajorFragmentTag { get; }

        protected abstract TopActivity mActivity { get; set; }

        public abstract event EventHandler<OnHideFragmentEventArgs> HideFragment;

        public abstract event EventHandler<OnShowFragmentEventArgs> ShowFragment;


        /// <summary>
        /// Changed only by the TaskStart and TaskComplete handlers, not by StartPlot or StopPlot,
        /// so it follows what the activity reports rather than what was requested.
        /// </summary>
        protected bool mStartFlag = false;

        /// <summary>
        /// Whether a task is running here, for code outside the fragment.
        /// </summary>
        public bool mStartFlagBackup => mStartFlag;

        /// <summary>
        /// Set by the activity's record start and stop events; the record tap reads it to choose
        /// between stopping and starting a recording.
        /// </summary>
        protected bool mRecordFlag = false;

        /// <summary>
        /// Counts task-complete notifications for the console log only.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// Built by CreateMenuButton; items are read back by position, with index 0 the play item,
        /// 1 the record item and 2 the home item.
        /// </summary>
        private SfRadialMenu _RadialMenu;

        /// <summary>
        /// Counter printed after each finished RelinkSensor run.
        /// </summary>
        private int ssss;


        /// <summary>
        /// Returning null makes StartPlot show the scan error message and stop, while UpdateUI just
        /// skips arming and still rebuilds the plots.
        /// </summary>
        protected abstract BTDsConfig LockSensor();

        public abstract void InvalidateFragment(TransformData[] data);

        /// <summary>
        /// Called after ArmSensor and before ResetPlotModel in both StartPlot and UpdateUI.
        /// </summary>
        protected abstract void GeneratePlotModel();

        /// <summary>
        /// Called last, after the models and series have been reset.
        /// </summary>
        protected abstract void AddPlotViewWrapper();

        /// <summary>
        /// Written by SelfCheck; the play tap refuses to start while it is false.
        /// </summary>
        public virtual bool mAvailableFlag { get; set; }

        /// <summary>
        /// True from TaskStart until TaskComplete, so recording can only be toggled while data is
        /// streaming.
        /// </summary>
        public virtual bool mRecordAvailableFlag { get; set; }


        /// <summary>
        /// Raised only by the home tap, and only when no task is running, carrying this fragment's
        /// Tag and the homepage tag.
        /// </summary>
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;


        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // These handlers are attached every time the fragment attaches and removed in OnDetach,
            // so re-attaching does not add them twice.
            mActivity.TaskStart += MActivity_TaskStart;

            mActivity.TaskComplete += MActivity_TaskComplete;

            mActivity.ScanComplete += MActivity_ScanComplete;

            mActivity.DrawerClose += MActivity_DrawerClose;

            mActivity.RecordDataStart += MActivity_RecordDataStart;

            mActivity.RecordDataStop += MActivity_RecordDataStop;
        }

        /// <summary>
        /// Removes the six handlers added in OnAttach; the null check lets detach go on when the
        /// subclass returns no activity.
        /// </summary>
        public override void OnDetach()
        {
            if (mActivity != null)
            {
                mActivity.TaskStart -= MActivity_TaskStart;
                mActivity.TaskComplete -= MActivity_TaskComplete;
                mActivity.ScanComplete -= MActivity_ScanComplete;
                mActivity.DrawerClose -= MActivity_DrawerClose;
                mActivity.RecordDataStart -= MActivity_RecordDataStart;
                mActivity.RecordDataStop -= MActivity_RecordDataStop;
            }
            base.OnDetach();
        }

        /// <summary>
        /// Child 0 of the record item's frame is its background layer (menuBg at creation);
        /// stopping puts ic_playprev_normal there and ends the rotation, and the centre button's
        /// child 0 goes back to sidebar_play_normal, the image it was created with.
        /// </summary>
        void MActivity_RecordDataStop(object sender, RecordStopEventArgs e)
        {
            mRecordFlag = false;
            FrameLayout fl = _RadialMenu.Items[1].View as FrameLayout;

            if(fl.GetChildAt(0) is ImageView)
            {
                (fl.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.ic_playprev_normal);//设置视图的背景
                (fl.GetChildAt(0) as ImageView).ClearAnimation();
            }

            FrameLayout centerButton = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView CenterImg = centerButton.GetChildAt(0) as ImageView;
            CenterImg.SetImageResource(Resource.Drawable.sidebar_play_normal);
        }

        /// <summary>
        /// Setting mRecordFlag first makes the next record tap call StopRecord; the rotate
        /// animation is loaded fresh on each start, using the activity as the context.
        /// </summary>
        void MActivity_RecordDataStart(object sender, RecordStartEventArgs e)
        {
            mRecordFlag = true;

            FrameLayout fl = _RadialMenu.Items[1].View as FrameLayout;

            if (fl.GetChildAt(0) is ImageView)
            {
                (fl.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.ic_play_recording);
                Animation animation = AnimationUtils.LoadAnimation(mActivity, Resource.Animation.more_two_bulk_rotate);
                (fl.GetChildAt(0) as ImageView).StartAnimation(animation);
            }

            FrameLayout centerButton = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView CenterImg = centerButton.GetChildAt(0) as ImageView;
            CenterImg.SetImageResource(Resource.Drawable.ic_play_recording);
        }

        /// <summary>
        /// Availability is rechecked only while idle, so closing the drawer during streaming leaves
        /// mAvailableFlag unchanged.
        /// </summary>
        void MActivity_DrawerClose(object sender, OnDrawerCloseEventArgs e)
        {
            if (!mStartFlag)
            {
                SelfCheck();
            }
        }

        /// <summary>
        /// Unlike the drawer handler, this rechecks the selection even while a task runs.
        /// </summary>
        protected virtual void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            SelfCheck();
        }

        /// <summary>
        /// Clearing mRecordAvailableFlag makes later record taps show the streaming message until
        /// the next TaskStart; on the play item, child 1 (the icon) returns to ic_play and child 0
        /// (the background) gets ic_playprev_normal with its rotation stopped.
        /// </summary>
        protected virtual void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            Console.WriteLine("Task Complete notifiction received in Line Plot Fragment: {0}", index++);


            mStartFlag = false;

            mRecordAvailableFlag = false;

            FrameLayout fl = _RadialMenu.Items[0].View as FrameLayout;

            if (fl.GetChildAt(1) is ImageView)
            {
                (fl.GetChildAt(1) as ImageView).SetImageResource(Resource.Drawable.ic_play);//设置视图的背景
            }

            if (fl.GetChildAt(0) is ImageView)
            {
                (fl.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.ic_playprev_normal);//设置视图的背景
                (fl.GetChildAt(0) as ImageView).ClearAnimation();
            }

            FrameLayout centerButton = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView CenterImg = centerButton.GetChildAt(0) as ImageView;
            CenterImg.SetImageResource(Resource.Drawable.sidebar_play_normal);
        }

        /// <summary>
        /// Mirror of the completion handler: the play icon becomes ic_stop so the next play tap
        /// reads as stop, and the background and centre button show ic_play_sensor_scanned, with
        /// the background rotating.
        /// </summary>
        protected virtual void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            Console.WriteLine("Task Start notifiction received in Line Plot Fragment");

            mStartFlag = true;

            mRecordAvailableFlag = true;

            FrameLayout fl = _RadialMenu.Items[0].View as FrameLayout;

            if (fl.GetChildAt(1) is ImageView)
            {
                (fl.GetChildAt(1) as ImageView).SetImageResource(Resource.Drawable.ic_stop);//设置视图的背景
            }

            if (fl.GetChildAt(0) is ImageView)
            {
                (fl.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.ic_play_sensor_scanned);
                Animation animation = AnimationUtils.LoadAnimation(mActivity, Resource.Animation.more_two_bulk_rotate);
                (fl.GetChildAt(0) as ImageView).StartAnimation(animation);
            }

            FrameLayout centerButton = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView CenterImg = centerButton.GetChildAt(0) as ImageView;
            CenterImg.SetImageResource(Resource.Drawable.ic_play_sensor_scanned);
        }

        /// <summary>
        /// Only the pipeline at index 0 is used. If it is running or initialized it is disarmed
        /// first, then the locked input configuration is applied, then the output transforms the
        /// activity generates, and finally the run time is set to Double.MaxValue.
        /// </summary>
        protected virtual void ArmSensor(BTDsConfig config)
        {
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Start || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Initialized)
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            var state = PipelineController.Instance.PipelineIds[0].CurrentState;

            PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(config);

            var outputConfigs = mActivity.GenerateTransforms();

            bool outputResults = PipelineController.Instance.PipelineIds[0].ApplyOutputConfigurations(outputConfigs);


            //While using recording function, the time of data stream should not be limited
            PipelineController.Instance.PipelineIds[0].RunTime = Double.MaxValue;
        }

        /// <summary>
        /// The x window is restored first, the data index zeroed, then every data series and after
        /// them every plot model is reset.
        /// </summary>
        protected virtual void ResetPlotModel()
        {
            ResetPlotXaxis();

            mDataIndex = 0;

            foreach (var t in mDataLineDictionary.Values)
            {
                t.Reset();
            }

            foreach (var t in mPlotModelDictionary.Values)
            {
                t.Reset();
            }
        }

        /// <summary>
        /// Rereads the global values at call time, so changes made to GlobalPlotDataBase since the
        /// fragment was built take effect on the next reset.
        /// </summary>
        protected virtual void ResetPlotXaxis()
        {
            X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;
        }

        /// <summary>
        /// Each menu item is a FrameLayout whose child 0 is a stretched background image and child
        /// 1 a centred icon; the event handlers rely on this child order and on the order items are
        /// added, which fixes their indexes.
        /// </summary>
        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {
            _RadialMenu = new SfRadialMenu(context);
            _RadialMenu.RimColor = Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;

            FrameLayout centralButtonView = new FrameLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };

            ImageView ivc1 = new ImageView(context)
            {
                LayoutParameters = centralButtonView.LayoutParameters,
            };
            ivc1.SetImageResource(Resource.Drawable.menuBg);
            ivc1.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView ivc2 = new ImageView(context)
            {
                LayoutParameters = centralButtonView.LayoutParameters,
            };

            ivc2.SetImageResource(Resource.Drawable.ic_play);
            ivc2.SetScaleType(ImageView.ScaleType.CenterInside);

            centralButtonView.AddView(ivc1);//将View添加到布局中显示
            centralButtonView.AddView(ivc2);//将View添加到布局中显示

            // Item 0: the task handlers swap its child 1 between ic_play and ic_stop and its child
            // 0 background image.
            SfRadialMenuItem playMenuItem = new SfRadialMenuItem(context)
            {
                View = centralButtonView,
                ItemWidth = 70,
                ItemHeight = 70,
            };

            playMenuItem.ItemTapped += PlayMenuItem_ItemTapped;

            _RadialMenu.Items.Add(playMenuItem);


            FrameLayout centralButtonView1 = new FrameLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };

            ImageView ivc3 = new ImageView(context)
            {
                LayoutParameters = centralButtonView1.LayoutParameters,
            };
            ivc3.SetImageResource(Resource.Drawable.menuBg);
            ivc3.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView ivc4 = new ImageView(context)
            {
                LayoutParameters = centralButtonView.LayoutParameters,
            };

            ivc4.SetImageResource(Resource.Drawable.ic_play_orange);
            ivc4.SetScaleType(ImageView.ScaleType.CenterInside);

            centralButtonView1.AddView(ivc3);//将View添加到布局中显示
            centralButtonView1.AddView(ivc4);//将View添加到布局中显示

            // Item 1: the recording handlers change only its child 0.
            SfRadialMenuItem RecordMenuItem = new SfRadialMenuItem(context)
            {
                View = centralButtonView1,
                ItemWidth = 70,
                ItemHeight = 70,
            };

            RecordMenuItem.ItemTapped += RecordMenuItem_ItemTapped;

            _RadialMenu.Items.Add(RecordMenuItem);


            FrameLayout centralButtonView2 = new FrameLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };

            ImageView ivc5 = new ImageView(context)
            {
                LayoutParameters = centralButtonView2.LayoutParameters,
            };
            ivc5.SetImageResource(Resource.Drawable.menuBg);
            ivc5.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView ivc6 = new ImageView(context)
            {
                LayoutParameters = centralButtonView2.LayoutParameters,
            };

            ivc6.SetImageResource(Resource.Drawable.ic_home_normal);
            ivc6.SetScaleType(ImageView.ScaleType.CenterInside);

            centralButtonView2.AddView(ivc5);//将View添加到布局中显示
            centralButtonView2.AddView(ivc6);//将View添加到布局中显示

            // Item 2 is never changed by the event handlers; it only switches back to the
            // homepage.
            SfRadialMenuItem HomepageMenuItem = new SfRadialMenuItem(context)
            {
                View = centralButtonView2,
                ItemWidth = 70,
                ItemHeight = 70,
            };

            HomepageMenuItem.ItemTapped += HomepageMenuItem_ItemTapped;

            HomepageMenuItem.PlaySoundEffect(SoundEffects.Click);
            HomepageMenuItem.SoundEffectsEnabled = true;

            _RadialMenu.Items.Add(HomepageMenuItem);



            FrameLayout centralButtonView3 = new FrameLayout(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };

            ImageView ivc7 = new ImageView(context)
            {
                LayoutParameters = centralButtonView3.LayoutParameters,
            };
            ivc7.SetImageResource(Resource.Drawable.sidebar_play_normal);
            ivc7.SetScaleType(ImageView.ScaleType.FitXy);

            ImageView ivc8 = new ImageView(context)
            {
                LayoutParameters = centralButtonView3.LayoutParameters,
            };

            ivc8.SetImageResource(Resource.Drawable.ic_operate);
            ivc8.SetScaleType(ImageView.ScaleType.CenterInside);

            centralButtonView3.AddView(ivc7);//将View添加到布局中显示
            centralButtonView3.AddView(ivc8);//将View添加到布局中显示

            // The centre button's child 0 is the image the task and recording handlers replace;
            // child 1 keeps the ic_operate icon.
            _RadialMenu.CenterButtonView = centralButtonView3;

            _RadialMenu.IsDragEnabled = true;

            _RadialMenu.OuterRimColor = Color.Transparent;

            _RadialMenu.CenterButtonRadius = 50;

            _RadialMenu.RimRadius = 100;

            _RadialMenu.SelectionColor = Color.Transparent;

            _RadialMenu.CenterButtonBackground = Color.Transparent;

            _RadialMenu.EnableCenterButtonAnimation = true;

            _RadialMenu.EnableRotation = true;

            double screenHeight = context.Resources.DisplayMetrics.HeightPixels;   //像素
            double screenWidth = context.Resources.DisplayMetrics.WidthPixels;



            FrameLayout.LayoutParams param = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent, GravityFlags.Bottom | GravityFlags.Left);

            container.AddView(_RadialMenu, param);
            // The position is in density-independent units: on a 1080 by 1920 pixel screen at
            // density 3 it is 1080/3/2.2 = 163.6, cast to 163, and 1920/3/3.5 = 182.9, cast to
            // 182.
            _RadialMenu.Point = new Android.Graphics.Point((int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.2), (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));

        }

        /// <summary>
        /// The tap only asks the activity to start or stop recording; mRecordFlag and the icons
        /// change later, when the activity raises its record events.
        /// </summary>
        protected virtual void RecordMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            if (mRecordAvailableFlag)
            {
                if (mRecordFlag)
                {
                    mActivity.StopRecord();
                }
                else
                {
                    mActivity.StartRecord();
                }
            }
            else
            {
                Toast.MakeText(Application.Context, "Start data streaming first", ToastLength.Long).Show();  //display message with long time period
            }
        }

        /// <summary>
        /// mAvailableFlag comes from SelfCheck, so a sensor must be selected; mStartFlag picks stop
        /// or start.
        /// </summary>
        protected virtual void PlayMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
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
                Toast.MakeText(Application.Context, "Select sensor first", ToastLength.Long).Show();  //display message with long time period
            }
        }

        /// <summary>
        /// Leaving is blocked while a task runs; otherwise the event asks the host to switch to the
        /// homepage fragment.
        /// </summary>
        protected virtual void HomepageMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            Console.WriteLine("home Button in LinePlotFragment clicked");
            if (mStartFlag)
            {
                Toast.MakeText(Application.Context, "Please stop task first", ToastLength.Long).Show();  //display message with long time period
            }
            else
            {
                SwitchFragment?.Invoke(this, new OnSwitchFragmentEventArgs(Tag, FragmentTag.HomepageTag));
            }
        }

        /// <summary>
        /// Order matters: the sensor is locked and the pipeline armed before the plots are built,
        /// and the task starts only after the plot views are added. A null config ends the method
        /// before anything is changed.
        /// </summary>
        protected virtual void StartPlot()
        {
            var config = LockSensor();

            if (config == null)
            {
                Toast.MakeText(Application.Context, Resources.GetString(Resource.String.right_ScanErrTip), ToastLength.Long).Show();//display message with long time period

                return;
            }

            ArmSensor(config);

            GeneratePlotModel();

            ResetPlotModel();

            AddPlotViewWrapper();

            mActivity.StartTask();

        }

        /// <summary>
        /// Only a request; the flags and icons are reset when the activity raises TaskComplete.
        /// </summary>
        protected virtual void StopPlot()
        {
            mActivity.StopTask();
        }

        /// <summary>
        /// This runs the same sequence as StartPlot but never starts the task; a null config is
        /// not armed, and the plots are still built.
        /// </summary>
        protected virtual void UpdateUI()
        {
            var config = LockSensor();//Lock the sensor to avoid the signal disruption caused by the displayed signal choosen from device list with different channel settings 

            if (config != null)
            {
                ArmSensor(config);
            }

            GeneratePlotModel();

            ResetPlotModel();

            AddPlotViewWrapper();
        }

        /// <summary>
        /// Throws when pipeline 0 has no TrignoBtManager; otherwise the fragment is available when
        /// at least one component is in the ComponentSelected state, for example one selected out
        /// of three gives true, none out of three gives false.
        /// </summary>
        public virtual void SelfCheck()
        {
            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager == null)
            {
                throw new Exception("No component ready yet!");
            }

            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.ComponentSelected).ToList().Count == 0)
            {
                mAvailableFlag = false;
                Console.WriteLine("No component selected");
                return;
            }
            mAvailableFlag = true;
        }

        /// <summary>
        /// Refuses while a task runs or when the manager lists no components; otherwise it disarms
        /// a started or initialized pipeline 0 and shows a dialog that, with Cancelable false,
        /// cannot be dismissed by back or outside touches.
        /// </summary>
        public void PopMVCSettingDialog()
        {
            if (mStartFlag)
            {
                Toast.MakeText(Application.Context, "Please stop task first", ToastLength.Long).Show();//When the data streaming starts, the sensor could not be set as disconnected.
                return;
            }

            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.ToList().Count == 0)
            {
                Toast.MakeText(Application.Context, "No sensor connected yet", ToastLength.Long).Show();
                return;
            }

            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Start || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Initialized)
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            mMvcFlag = true;

            FragmentManager fm = mActivity.FragmentManager;

            FragmentTransaction trans = fm.BeginTransaction();

            TrignoMVCListDialog tmld = new TrignoMVCListDialog(mActivity, this);
            tmld.Cancelable = false;

            tmld.OnMVCListClose += Tmld_OnMVCListClose;


            tmld.Show(trans, "mvclist");
        }

        /// <summary>
        /// SelfCheck runs first so mAvailableFlag reflects the choices made in the dialog before
        /// UpdateUI re-arms the sensor and rebuilds the plots.
        /// </summary>
        void Tmld_OnMVCListClose(object sender, OnMVCListCloseEventArgs e)
        {
            SelfCheck();

            UpdateUI();
        }

        /// <summary>
        /// This is async void, so nothing can await its completion; a sensor whose select or
        /// deselect fails keeps its state.
        /// </summary>
        public virtual async void RelinkSensor()
        {
            var state = PipelineController.Instance.PipelineIds[0].CurrentState;

            Console.WriteLine("Statue: {0}", state.ToString());

            List<SensorItem> list = TrignoGlobal.Singleton.Instance.SensorList;


            #region Solution A

            bool flag;

            // Each sensor whose IsPreviousSelected differs from IsSelected is selected or
            // deselected through the manager, one await at a time; sensors whose two states
            // already match are skipped.
            foreach (var item in TrignoGlobal.Singleton.Instance.SensorList)
            {
                if (item.IsPreviousSelected)
                {
                    if (!item.IsSelected)
                    {
                        //Select the visible item in TrignoPlotCollect
                        flag = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.SelectComponentAsync(item.Sensor);
                        // A false result leaves the item as it is and the walk goes on with the
                        // next items.
                        if (!flag)
                        {
                            continue;
                        }
                        else
                        {
                            item.IsSelected = flag;
                        }


                    }

                }
                else
                {
                    if (item.IsSelected)
                    {
                        //Deselect the invisible item in TrignoPlotCollect
                        bool flag1 = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.DeselectComponentAsync(item.Sensor);
                        if (!flag1)
                        {
                            continue;
                        }
                        else
                        {
                            // On success flag1 is true, so this stores false, marking the sensor
                            // as deselected.
                            item.IsSelected = !flag1;
                        }
                    }

                }
            }
            #endregion

            // Set after the walk whatever the individual select or deselect results were.
            mMvcFlag = true;

            Console.WriteLine("relink sensor complete:{0}", ssss++);
        }
    }
}
