/*
 * Base for real-time plotting fragments. It follows the host activity's task, scan, drawer and
 * recording events, keeps its start and record flags and the radial-menu icons in step with them,
 * and turns menu taps into calls on the activity. Subclasses supply sensor selection (LockSensor),
 * plot building (GeneratePlotModel, AddPlotViewWrapper) and redrawing (InvalidateFragment).
 * Starting runs LockSensor, ArmSensor on the first pipeline, GeneratePlotModel, ResetPlotModel,
 * AddPlotViewWrapper and then the activity's StartTask. The flags flip only when the activity
 * raises TaskStart or TaskComplete. CreateMenuButton must run before any activity event arrives,
 * because every handler indexes the radial menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using TrignoAvantiAndroid.TrignoInterface;
using System.Threading;
using TrignoAvantiAndroid;
using TrignoAvantiAndroid.TrignoEvent;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Global;
using TrignoAvantiAndroid.TrignoFragment;
using Android.Content.Res;
using Android.Graphics;

using Android.Content.PM;
using Android.Runtime;
using Android.Media;
using DelsysPlot.AndroidPlot.Abstraction;
using TrignoAvantiAndroid.TrignoActivity;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysAPI.Configurations;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Components;
using DelsysAPI.Utils;
using System.Threading.Tasks;
using Android.Util;
using Newtonsoft.Json;
using Syncfusion.SfRadialMenu.Android;

namespace TrignoAvantiAndroid.RealTimeFragments
{
    public abstract class BaseRealTimeDataFragment : Android.Support.V4.App.Fragment, IMajorFragment, ISequentialFragment, View.IOnTouchListener
    {
        /// <summary>
        /// These hold copies of the global timeline values taken when the fragment is constructed.
        /// ResetPlotXaxis re-reads them, so later changes to the globals show up here only after a
        /// reset.
        /// </summary>
        protected float X_Min = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Min;
        protected float X_Max = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Max;
        protected float X_Range = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Range;
        protected float X_Current = DelsysPlot.AndroidPlot.Global.GlobalPlotDataBase.Instance.X_TimeLine_Current;

        /// <summary>
        /// ResetPlotModel iterates both dictionaries, so a subclass must create them, for example
        /// in GeneratePlotModel, before that reset runs.
        /// </summary>
        protected Dictionary<Guid, PlotModel> mPlotModelDictionary;
        protected Dictionary<Guid, IPlotDataSeries> mDataLineDictionary;

        /// <summary>
        /// ResetPlotModel sets this back to zero.
        /// </summary>
        protected float mDataIndex;

        /// <summary>
        /// True from TaskStart until TaskComplete. It decides whether a play tap stops or starts,
        /// and it stops DrawerClose from rechecking sensors while a task runs.
        /// </summary>
        protected bool mStartFlag;

        /// <summary>
        /// Set by RecordDataStart and cleared by RecordDataStop. It decides whether a record tap
        /// stops or starts recording.
        /// </summary>
        protected bool mRecordFlag;

        public abstract string MajorFragmentTag { get; }

        /// <summary>
        /// SelfCheck writes this. While it is false, the play tap only shows a no-sensor toast.
        /// </summary>
        public virtual bool mAvailableFlag { get; set; }

        /// <summary>
        /// True only between TaskStart and TaskComplete, so recording can be started only while
        /// plotting runs.
        /// </summary>
        public virtual bool mRecordAvailableFlag { get; set; }

        protected abstract TopActivity mActivity { get; set; }

        public abstract event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public abstract event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;

        public bool GoNextFlag { get; set; }
        public bool GoPreviousFlag { get; set; }
        public bool GoHomeFlag { get; set; }

        /// <summary>
        /// Counts TaskComplete notifications, for the console log only.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Built by CreateMenuButton, with Items[0] for play, Items[1] for record and Items[2] for
        /// home. Each item's FrameLayout holds a base image as child 0 and an icon as child 1, and
        /// the handlers below rely on these positions.
        /// </summary>
        private SfRadialMenu _RadialMenu;

        /// <summary>
        /// The handlers subscribe here and are removed in OnDetach, so the activity does not keep
        /// this fragment reachable after detach.
        /// </summary>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            mActivity.TaskStart += MActivity_TaskStart;
            mActivity.TaskComplete += MActivity_TaskComplete;
            mActivity.ScanComplete += MActivity_ScanComplete;
            mActivity.DrawerClose += MActivity_DrawerClose;
            mActivity.RecordDataStart += MActivity_RecordDataStart;
            mActivity.RecordDataStop += MActivity_RecordDataStop;
        }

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
        /// Puts the record item's base image and the centre button back to their idle images. This
        /// handler only changes the record flag, not the start flag.
        /// </summary>
        private void MActivity_RecordDataStop(object sender, RecordStopEventArgs e)
        {
            mRecordFlag = false;
            //Record
            FrameLayout _Layout = _RadialMenu.Items[1].View as FrameLayout;
            if (_Layout.GetChildAt(0) is ImageView)
            {
                (_Layout.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.Red_Record_N);
                (_Layout.GetChildAt(0) as ImageView).ClearAnimation();
            }


            //Play
            FrameLayout _Layout2 = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView _ImageView2 = _Layout2.GetChildAt(0) as ImageView;
            _ImageView2.SetImageResource(Resource.Drawable.Menu_StartIcon_N);
        }

        private void MActivity_RecordDataStart(object sender, RecordStartEventArgs e)
        {
            // Changes the record item's base image and the centre button image to the recording
            // image.
            mRecordFlag = true;
            //Record
            FrameLayout _Layout = _RadialMenu.Items[1].View as FrameLayout;
            if (_Layout.GetChildAt(0) is ImageView)
            {
                (_Layout.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.White_RecordRed);
                Animation _Animation = AnimationUtils.LoadAnimation(mActivity, Resource.Animation.wait_anim);
            }


            //Play
            FrameLayout _Layout2 = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView _ImageView2 = _Layout2.GetChildAt(0) as ImageView;
            _ImageView2.SetImageResource(Resource.Drawable.White_RecordRed);
        }

        void MActivity_DrawerClose(object sender, OnDrawerCloseEventArgs e)
        {
            // Sensor availability is rechecked only while no task runs. SelfCheck can throw when
            // the pipeline has no manager.
            if (!mStartFlag)
            {
                SelfCheck();
            }
        }

        protected virtual void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            // Rechecks availability after every scan. An exception from SelfCheck is not caught
            // here.
            SelfCheck();
        }

        protected virtual void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            // Clears both flags, so play taps start again and record taps only show a toast. The
            // play item's icon (child 1) returns to run, its base image (child 0) is set to the
            // idle record image, and the centre button goes back to the start icon.
            System.Console.WriteLine("Task Complete notifiction received in Line Plot Fragment: {0}", index++);
            mStartFlag = false;
            mRecordAvailableFlag = false;
            FrameLayout _Layout = _RadialMenu.Items[0].View as FrameLayout;
            if (_Layout.GetChildAt(1) is ImageView)
            {
                (_Layout.GetChildAt(1) as ImageView).SetImageResource(Resource.Drawable.White_Run);
            }
            if (_Layout.GetChildAt(0) is ImageView)
            {
                (_Layout.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.Red_Record_N);
                (_Layout.GetChildAt(0) as ImageView).ClearAnimation();

            }


            FrameLayout _Layout2 = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView _ImageView2 = _Layout2.GetChildAt(0) as ImageView;
            _ImageView2.SetImageResource(Resource.Drawable.Menu_StartIcon_N);
        }

        protected virtual void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            // The reverse of TaskComplete: it sets both flags, shows the stop icon on the play
            // item and puts the record image on the play item's base and the centre button.
            System.Console.WriteLine("Task Start notifiction received in Line Plot Fragment");
            mStartFlag = true; 
            mRecordAvailableFlag = true;
            FrameLayout _Layout = _RadialMenu.Items[0].View as FrameLayout;
            if (_Layout.GetChildAt(1) is ImageView)
            {
                (_Layout.GetChildAt(1) as ImageView).SetImageResource(Resource.Drawable.White_Stop);
            }
            if (_Layout.GetChildAt(0) is ImageView)
            {
                (_Layout.GetChildAt(0) as ImageView).SetImageResource(Resource.Drawable.white_Record);
                Animation _Animation = AnimationUtils.LoadAnimation(mActivity, Resource.Animation.wait_anim);
            }


            FrameLayout _Layout2 = _RadialMenu.CenterButtonView as FrameLayout;
            ImageView _ImageView2 = _Layout2.GetChildAt(0) as ImageView;
            _ImageView2.SetImageResource(Resource.Drawable.white_Record);
        }

        protected abstract BTDsConfig LockSensor();

        /// <summary>
        /// Works only on PipelineIds[0]. It disarms that pipeline if it is running or armed,
        /// applies the locked input configuration, builds the output configuration from the
        /// activity's GenerateTransforms, and applies it. The order matters because outputs are
        /// configured after inputs.
        /// </summary>
        protected virtual void ArmSensor(BTDsConfig config)
        {
            //STEP1: Stop current task
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.RUNNING || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.ARMED)
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            //STEP2: Lock file channel
            var processState = PipelineController.Instance.PipelineIds[0].CurrentState;
            var result = PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(config);

            //STEP3: Apply OutputTypes Array
            OutputConfig outputConfig = mActivity.GenerateTransforms();

            //STEP4: Arm Pipeline
            var result2 = PipelineController.Instance.PipelineIds[0].ApplyOutputConfigurations(outputConfig);
            // RunTime is set to the largest double value.
            PipelineController.Instance.PipelineIds[0].RunTime = double.MaxValue;
        }

        public abstract void InvalidateFragment(TransformData[] data);

        protected virtual void ResetPlotModel()
        {
            // Resets in this order: the axis bounds from the globals, the data index to zero,
            // every data series, then every plot model.
            ResetPlotXaxis();
            mDataIndex = 0.0f;

            foreach (var plotDataSeries in mDataLineDictionary.Values)
            {
                plotDataSeries.Reset();
            }

            foreach (var plotModel in mPlotModelDictionary.Values)
            {
                plotModel.Reset();
            }

        }

        protected virtual void ResetPlotXaxis()
        {
            X_Min = GlobalPlotDataBase.Instance.X_TimeLine_Min;
            X_Max = GlobalPlotDataBase.Instance.X_TimeLine_Max;
            X_Range = GlobalPlotDataBase.Instance.X_TimeLine_Range;
            X_Current = GlobalPlotDataBase.Instance.X_TimeLine_Current;

        }

        protected abstract void GeneratePlotModel();


        protected abstract void AddPlotViewWrapper();


        /// <summary>
        /// Builds the three-item radial menu and the centre button, then adds the menu to the
        /// container at full size. The order of Items.Add sets the indexes the event handlers use,
        /// and the order of AddView inside each FrameLayout makes the base image child 0 and the
        /// icon child 1.
        /// </summary>
        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {

            _RadialMenu = new Syncfusion.SfRadialMenu.Android.SfRadialMenu(context);
            _RadialMenu.RimColor = Android.Graphics.Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;


            //Set Icon of each button
            FrameLayout _Layout = new FrameLayout(context);
            _Layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView _BaseIcon = new ImageView(context);
            _BaseIcon.LayoutParameters = _Layout.LayoutParameters;
            _BaseIcon.SetImageResource(Resource.Drawable.practice_Center);
            _BaseIcon.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView _ItemIcon = new ImageView(context);
            _ItemIcon.LayoutParameters = _Layout.LayoutParameters;
            _ItemIcon.SetImageResource(Resource.Drawable.White_Run);
            _ItemIcon.SetScaleType(ImageView.ScaleType.CenterInside);
            // The base image (FitXy) is added first and drawn under the centred icon
            // (CenterInside).
            _Layout.AddView(_BaseIcon);
            _Layout.AddView(_ItemIcon);


            SfRadialMenuItem _MenuItem = new SfRadialMenuItem(context)
            {
                View = _Layout,
                ItemWidth = 70,
                ItemHeight = 70
            };
            _MenuItem.ItemTapped += PlayMenuItem_ItemTapped;
            _RadialMenu.Items.Add(_MenuItem);




            //Recoder
            FrameLayout _Layout_Record = new FrameLayout(context);
            _Layout_Record.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView _BaseIcon_Record = new ImageView(context);
            _BaseIcon_Record.LayoutParameters = _Layout_Record.LayoutParameters;
            _BaseIcon_Record.SetImageResource(Resource.Drawable.practice_Center);
            _BaseIcon_Record.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView _ItemIcon_Record = new ImageView(context);
            _ItemIcon_Record.LayoutParameters = _Layout.LayoutParameters;
            _ItemIcon_Record.SetImageResource(Resource.Drawable.practice_RecordD);
            _ItemIcon_Record.SetScaleType(ImageView.ScaleType.CenterInside);
            _Layout_Record.AddView(_BaseIcon_Record);
            _Layout_Record.AddView(_ItemIcon_Record);


            SfRadialMenuItem _MenuItem_Record = new SfRadialMenuItem(context)
            {
                View = _Layout_Record,
                ItemWidth = 70,
                ItemHeight = 70
            };
            _MenuItem_Record.ItemTapped += RecordMenuItem_ItemTapped;
            _RadialMenu.Items.Add(_MenuItem_Record);

            //Home page
            FrameLayout _Layout3 = new FrameLayout(context);
            _Layout3.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView _BaseIcon2 = new ImageView(context);
            _BaseIcon2.LayoutParameters = _Layout3.LayoutParameters;
            _BaseIcon2.SetImageResource(Resource.Drawable.practice_Center);
            _BaseIcon2.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView _ItemIcon2 = new ImageView(context);
            _ItemIcon2.LayoutParameters = _Layout3.LayoutParameters;
            _ItemIcon2.SetImageResource(Resource.Drawable.white_Home);
            _ItemIcon2.SetScaleType(ImageView.ScaleType.CenterInside);
            _Layout3.AddView(_BaseIcon2);
            _Layout3.AddView(_ItemIcon2);


            SfRadialMenuItem _MenuItem3 = new SfRadialMenuItem(context)
            {
                View = _Layout3,
                ItemWidth = 70,
                ItemHeight = 70
            };
            _MenuItem3.ItemTapped += HomepageMenuItem_ItemTapped;
            _MenuItem3.PlaySoundEffect(SoundEffects.Click);
            _MenuItem3.SoundEffectsEnabled = true;
            _RadialMenu.Items.Add(_MenuItem3);

            //Center Button
            FrameLayout _Center_Layout = new FrameLayout(context);
            _Center_Layout.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            ImageView _Center_Image = new ImageView(context);
            _Center_Image.LayoutParameters = _Center_Layout.LayoutParameters;
            _Center_Image.SetImageResource(Resource.Drawable.Menu_StartIcon_N);
            _Center_Image.SetScaleType(ImageView.ScaleType.FitXy);
            ImageView _Center_Image2 = new ImageView(context);
            _Center_Image2.LayoutParameters = _Center_Layout.LayoutParameters;
            _Center_Image2.SetImageResource(Resource.Drawable.menu_Icon);
            _Center_Image2.SetScaleType(ImageView.ScaleType.CenterInside);
            _Center_Layout.AddView(_Center_Image);
            _Center_Layout.AddView(_Center_Image2);

            // The centre view's child 0 (the start image) is the one the task and record handlers
            // swap.
            _RadialMenu.CenterButtonView = _Center_Layout;
            _RadialMenu.IsDragEnabled = true;
            _RadialMenu.OuterRimColor = Android.Graphics.Color.Transparent;
            _RadialMenu.CenterButtonRadius = 50;
            _RadialMenu.RimRadius = 100;
            _RadialMenu.SelectionColor = Android.Graphics.Color.Transparent;
            _RadialMenu.CenterButtonBackground = Color.Transparent;
            _RadialMenu.EnableCenterButtonAnimation = true;
            _RadialMenu.EnableRotation = true;

            var heighPixels = context.Resources.DisplayMetrics.HeightPixels;
            var widthPixels = context.Resources.DisplayMetrics.WidthPixels;
            FrameLayout.LayoutParams _Params = new Android.Widget.FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, GravityFlags.Bottom | GravityFlags.Left);
            container.AddView(_RadialMenu, _Params);
            //Point (Origin point of radial menu)
            _RadialMenu.Point = new Point((int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.7), (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));

        }

        /// <summary>
        /// Recording needs mRecordAvailableFlag, which is set only while a task runs; otherwise a
        /// toast is shown. When recording, the tap stops it. When not recording, it either opens
        /// the countdown (which starts recording when it elapses) or starts recording at once,
        /// depending on the app setting.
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
                    if (TrignoGlobal.Singleton.Instance.AppSetting.IsCountdownEnabled)
                    {
                        DisplayCountdownFragment();
                    }
                    else
                    {
                        mActivity.StartRecord();
                    }
                }
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, this.Resources.GetString(Resource.String.toast_must_be_playing_to_record), ToastLength.Long).Show();
            }
        }

        protected virtual void PlayMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // mAvailableFlag comes from the last SelfCheck. A running task is stopped and a
            // stopped one is started, and the actual flag change waits for the activity's
            // TaskStart or TaskComplete.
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
                Toast.MakeText(Android.App.Application.Context, this.Resources.GetString(Resource.String.toast_no_sensor), ToastLength.Long).Show();
            }
        }

        protected virtual void HomepageMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
            // The activity decides whether leaving is allowed. If it is not, a toast is shown and
            // nothing is popped.
            if (this.mActivity.IsGoHomePageAllowed)
            {
                GotoHomePage();
            }
            else
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.toast_exit_not_allow, ToastLength.Long).Show();
            }
        }

        protected virtual void StartPlot()
        {
            // A null result from LockSensor aborts with a toast before any pipeline change.
            // Otherwise the pipeline is armed and the plots are built, reset and added before
            // StartTask, so they are in place when the task begins.
            var locksensor = LockSensor();
            if (locksensor == null)
            {
                Toast.MakeText(Android.App.Application.Context, this.Resources.GetString(Resource.String.toast_checked_availiable_sensor), ToastLength.Long).Show();
                return;
            }

            ArmSensor(locksensor);

            GeneratePlotModel();
            ResetPlotModel();
            AddPlotViewWrapper();
            mActivity.StartTask();
        }


        protected virtual void StopPlot()
        {
            // Only asks the activity to stop. The flags and icons reset when the activity raises
            // TaskComplete.
            mActivity.StopTask();
        }

        /// <summary>
        /// Unlike StartPlot, this builds the plots even when LockSensor gives null; only the arming
        /// is skipped then.
        /// </summary>
        protected virtual void UpdateUI()
        {
            var locksensor = LockSensor();
            if (locksensor != null)
            {
                ArmSensor(locksensor);
            }
            GeneratePlotModel();
            ResetPlotModel();
            AddPlotViewWrapper();
        }

        public virtual void SelfCheck()
        {
            // A missing manager throws a plain Exception. Otherwise availability means at least
            // one component is in the Allocated state: zero allocated sets the flag false, and one
            // or more sets it true.
            if (PipelineController.Instance.PipelineIds[0].TrignoBtManager == null)
            {
                throw new Exception("No component ready yet!");
            }
            else
            {
                var components = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Allocated).ToList();
                if (components.Count == 0)
                {
                    mAvailableFlag = false;
                    System.Console.WriteLine("No component selected");
                }
                else
                {
                    mAvailableFlag = true;
                }
            }// End of checking th SensorTrignoBt Manager
        }

        public void GotoNextFragment(IMajorFragment imf)
        {
        }

        public void GotoPreviousFragment(IMajorFragment imf)
        {
        }

        public void GotoHomePage()
        {
            // Pops the top entry of this fragment manager's back stack.
            FragmentManager.PopBackStack();
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Returns true for every view it is attached to, so all touches reaching it are
            // consumed.
            return true;
        }

        public void DisplayCountdownFragment()
        {
            // Nothing is shown when CountDownSeconds is zero or less. In that case a record tap
            // with the countdown enabled starts no recording.
            if (TrignoGlobal.Singleton.Instance.CountDownSeconds > 0)
            {
                CountDownFragment countDownFragment = new CountDownFragment();
                countDownFragment.CountDownElapsed += CountDownFragment_CountDownElapsed;
                Android.Support.V4.App.FragmentTransaction transaction = mActivity.SupportFragmentManager.BeginTransaction();
                // The fragment is added to the config container and put on the back stack under
                // its own tag, so the elapsed handler can find it by tag and pop it.
                transaction.Add(Resource.Id.Layout_config_container, countDownFragment, countDownFragment.MajorFragmentTag);
                transaction.Show(countDownFragment);
                transaction.AddToBackStack(countDownFragment.MajorFragmentTag);
                transaction.Commit();
            }
        }

        private void CountDownFragment_CountDownElapsed(object sender, EventArgs e)
        {
            // RunOnUiThread makes StartRecord run on the UI thread, whichever thread raised the
            // elapsed event.
            mActivity.RunOnUiThread(() =>
            {
                //Start Record
                mActivity.StartRecord();
            });

            //Pop Count down fragment
            CountDownFragment countdownFragment = sender as CountDownFragment;
            var frag = mActivity.SupportFragmentManager.FindFragmentByTag(countdownFragment.MajorFragmentTag);
            // The back stack is popped only while a fragment with the countdown's tag is still
            // registered. PopBackStack removes the top entry, which is the countdown unless
            // something was pushed after it.
            if (frag != null)
            {
                mActivity.SupportFragmentManager.PopBackStack();
            }
        }
    }
}
