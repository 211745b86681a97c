/*
 * Runs a timed recording from one active sensor's EMG channel, then computes a peak windowed RMS
 * value that is shown in the dialog and can be saved to the sensor item. OnResume and Start
 * configure the sensor and pipeline through LockSensor and rebuild a one-series plot. Start_Click
 * then starts or stops the activity's collection task. Each data batch passed to
 * InvalidateFragment is plotted and advances a state machine on elapsed seconds: prepare below 5
 * s, record from 5 to 10 s, calculate once between 10 and 12 s, then stop. Save and Cancel stop a
 * running task and wait on a semaphore, which the activity's TaskComplete handler releases, before
 * disarming the pipeline and dismissing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using System;
using System.Linq;
using Android.Widget;
using System.Threading;
using TrignoAvantiAndroid.TrignoActivity;
using DelsysAPI.Contracts;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Utils.TrignoBt;
using DelsysAPI.Configurations.Component;
using DelsysAPI.Pipelines;
using DelsysAPI.Transforms;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Abstraction;
using DelsysPlot.AndroidPlot.PlotView;
using System.Collections.Generic;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysAPI.Configurations;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoInterface;

namespace TrignoAvantiAndroid.TrignoLayout
{
    /// <summary>
    /// While it is open, the activity holds this dialog in mCurrentDialogFrag. The field is set in
    /// OnCreate and cleared on save, cancel and stop.
    /// </summary>
    public class TrignoBTMVCDialog : DialogFragment, IMajorFragment
    {
        public bool RelaxMode = false;
        public bool ContractMode = false;
        public int MVC_value;

        /// <summary>
        /// Raised by Save_Click before collection is stopped. It carries mIndex, a snapshot of all
        /// four target values plus IsTarget, and the current value.
        /// </summary>
        public event EventHandler<OnMVCSaveEventArgs> OnSaveMVC;
        /// <summary>
        /// Raised on every dismissal with a null argument, whether the dialog was saved or
        /// cancelled.
        /// </summary>
        public event EventHandler<OnMVCDismissEventArgs> OnDismissMVC;

        /// <summary>
        /// These three limits are absolute times, in seconds from the first plotted sample,
        /// compared against mDataIndex in InvalidateFragment.
        /// </summary>
        private readonly float PREPARE_BEFORE_START = 5f; // 5 seconds to prepare when dialog shows
        /// <summary>
        /// Recording runs from the 5 s mark up to this 10 s mark, so five seconds of samples feed
        /// the calculation.
        /// </summary>
        private readonly float CONTRACT_PERIOD = 10f;
        private readonly float RELAX_PERIOD = 12f; // 2 seconds for consecutive relax


        private Button mSaveButton;
        private Button mCancelButton;
        private Button mStartButton;
        private TextView MVCvalue;
        private TextView InfoTextView;
        private RelativeLayout mPlotLayout;
        private TopActivity mActivity;
        private SensorTrignoBt mComponent;
        private ITrignoBtManager mComponentManager;
        private ITransformManager mTransformManager;
        private SensorItem mItem;

        /// <summary>
        /// True while a collection task is taken to be running. Start_Click and MActivity_TaskStart
        /// set it, and MActivity_TaskComplete clears it.
        /// </summary>
        private bool mStartFlag = false;

        /// <summary>
        /// Keyed by channel GUID and rebuilt by every GeneratePlotModel call, so each holds a
        /// single entry.
        /// </summary>
        private Dictionary<Guid, IPlotDataSeries> mDataLineDictionary;
        private Dictionary<Guid, PlotModel> mPlotModelDictionary;

        /// <summary>
        /// These fields form the visible x-axis window in seconds. Once data reaches X_Max, the
        /// window shifts to start at the newest time and keeps the 13 s width.
        /// </summary>
        private float X_Min = 0;
        /// <summary>
        /// Holds the time in seconds of the last plotted sample, and drives the state machine.
        /// </summary>
        private float mDataIndex = 0;
        private float X_Current = 0;
        private float X_Max = 13f;
        private float X_Range = 13f;

        private PlotViewWrapperContainer mMVCPlotViewWrapperContainer;
        /// <summary>
        /// The count starts at 0 with a maximum of 1, so WaitAsync in Save_Click or Cancel_Click
        /// waits until MActivity_TaskComplete releases it once. Releasing past the maximum would
        /// throw, which is why release is gated by mLockFlag.
        /// </summary>
        private SemaphoreSlim mSignal = new SemaphoreSlim(0, 1);
        private bool mLockFlag = false;

        private TextView mTitleText;

        private bool IsFirstRun = false;

        /// <summary>
        /// Moves through Idle, Prepare, Record, Calculate and Finish. It is set by the task events
        /// and by InvalidateFragment.
        /// </summary>
        private MVCState mState = MVCState.Idle;
        /// <summary>
        /// Holds the value on screen. RefreshUI loads it from the item, Calculate_MVC overwrites
        /// it, and Save_Click writes it back to the item.
        /// </summary>
        private double mMVC;

        private Spinner _ChannelSpinner;
        /// <summary>
        /// Spinner position. It stays 0 for sensor types whose spinner is disabled.
        /// </summary>
        private int _SelectedChannel = 0;
        /// <summary>
        /// Passed unchanged to OnMVCSaveEventArgs.
        /// </summary>
        private int mIndex;

        /// <summary>
        /// Scaled samples gathered while in Record state. Start creates it fresh, so a previous
        /// run's samples are never included.
        /// </summary>
        private List<double> mDataCopy;
        public string MajorFragmentTag
        {
            get { return this.Tag; }
        }

        #region Events
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;
        #endregion

        /// <summary>
        /// context must be a TopActivity, because mActivity is used in every later step. OnCreate
        /// replaces the manager given here with the activity's own manager.
        /// </summary>
        public TrignoBTMVCDialog(Activity context, SensorTrignoBt component, SensorItem item, ITrignoBtManager manager, int index)
        {
            mActivity = context as TopActivity;
            mComponent = component;
            this.mComponentManager = manager;
            mItem = item;
            mIndex = index;
        }
        /// <summary>
        /// Registers this dialog with the activity and subscribes to its task events, so button
        /// icons and state follow collections started or stopped elsewhere.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.mComponentManager = mActivity.mComponentManager;
            mTransformManager = mActivity.mTransformManager;
            mActivity.mCurrentDialogFrag = this;
            mActivity.TaskStart += MActivity_TaskStart;
            mActivity.TaskComplete += MActivity_TaskComplete;
            mState = MVCState.Idle;
        }

        /// <summary>
        /// Runs when a collection ends. It first wakes a pending Save or Cancel, then returns the
        /// dialog to Idle with the play icon.
        /// </summary>
        private void MActivity_TaskComplete(object sender, TaskCompleteEventArgs e)
        {
            if (mLockFlag)
            {
                // The flag is cleared before Release, so a second completion cannot release again
                // and overflow the semaphore's maximum of 1.
                mLockFlag = false;
                mSignal.Release();
                Console.WriteLine("signal release");
            }

            mStartFlag = false;
            mState = MVCState.Idle;
            this.mStartButton.SetBackgroundResource(Resource.Drawable.play);
        }

        /// <summary>
        /// Sets Prepare as soon as the task starts. InvalidateFragment then recomputes the state
        /// from elapsed time.
        /// </summary>
        private void MActivity_TaskStart(object sender, TaskStartEventArgs e)
        {
            mStartFlag = true;
            mState = MVCState.Prepare;
            this.mStartButton.SetBackgroundResource(Resource.Drawable.pause);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            OnDismissMVC?.Invoke(this, new OnMVCDismissEventArgs(null));
        }

        /// <summary>
        /// Inflates the layout, wires the three buttons and fills the channel spinner according to
        /// sensor type. One group gets a disabled spinner with no choices, one gets two channels
        /// and one gets four. Types outside all three groups leave the spinner unpopulated.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.layout_align, container, false);

            mSaveButton = view.FindViewById<Button>(Resource.Id.save);
            mSaveButton.Click += this.Save_Click;

            mTitleText = view.FindViewById<TextView>(Resource.Id.txt_title);
            // Uses the alias when it is set, otherwise the sensor name.
            mTitleText.Text = string.IsNullOrEmpty(mItem.AliasName) ? mItem.SensorName : mItem.AliasName;

            mCancelButton = view.FindViewById<Button>(Resource.Id.cancel);
            mCancelButton.Click += this.Cancel_Click;

            mStartButton = view.FindViewById<Button>(Resource.Id.start);
            mStartButton.Click += this.Start_Click;

            mPlotLayout = view.FindViewById<RelativeLayout>(Resource.Id.plot_layout);
            MVCvalue = view.FindViewById<TextView>(Resource.Id.mvc_value);
            _ChannelSpinner = view.FindViewById<Spinner>(Resource.Id.spinner1);
            InfoTextView = view.FindViewById<TextView>(Resource.Id.tv_info);

            string SensorType = mComponent.Properties.SensorType;
            // These same three type groups appear again in RefreshUI and Save_Click. A change to
            // one must be made in all three, or the selected channel and the stored target fall
            // out of step.
            if (SensorType.Equals("14") || SensorType.Equals("18") || SensorType.Equals("19")
                || SensorType.Equals("24") || SensorType.Equals("21") || SensorType.Equals("22") || SensorType.Equals("26"))
            {
                _SelectedChannel = 0;
                _ChannelSpinner.Prompt = "Default";
                _ChannelSpinner.Enabled = false;
            }
            else if (SensorType.Equals("23") || SensorType.Equals("27") || SensorType.Equals("28"))
            {
                string[] items = new string[] { "Channel1", "Channel2" };
                ArrayAdapter<string> itemsAdapter = new ArrayAdapter<string>(this.mActivity, Android.Resource.Layout.SimpleSpinnerItem, items);
                itemsAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                _ChannelSpinner.Adapter = itemsAdapter;
                _ChannelSpinner.SetSelection(0);
                _ChannelSpinner.ItemSelected += _ChannelSpinner_ItemSelected;
            }
            else if (SensorType.Equals("16") || SensorType.Equals("17") || SensorType.Equals("20") || SensorType.Equals("25"))
            {
                string[] items = new string[] { "Channel1", "Channel2", "Channel3", "Channel4" };
                ArrayAdapter<string> itemsAdapter = new ArrayAdapter<string>(this.mActivity, Android.Resource.Layout.SimpleSpinnerItem, items);
                itemsAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                _ChannelSpinner.Adapter = itemsAdapter;
                _ChannelSpinner.SetSelection(0);
                _ChannelSpinner.ItemSelected += _ChannelSpinner_ItemSelected;
            }
            return view;
        }

        /// <summary>
        /// Only reloads and shows the stored target for the chosen channel. The sensor is
        /// reconfigured for that channel on the next Start, since LockSensor reads
        /// _SelectedChannel.
        /// </summary>
        private void _ChannelSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            _SelectedChannel = e.Position;
            RefreshUI();
        }

        /// <summary>
        /// The no-title feature has to be requested before base.OnActivityCreated, because Android
        /// rejects RequestFeature once the dialog's content has been added.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            Dialog.Window.Attributes.WindowAnimations = Resource.Style.dialog_animation_fade;
        }

        private void MCheckBox_Click(object sender, EventArgs e)
        {
            CheckBox mCheckBox = sender as CheckBox;
            if (mCheckBox.Checked)
            {
                mCheckBox.Text = "MVC Enabled";
            }
            else
            {
                mCheckBox.Text = "MVC Disabled";
            }
        }

        /// <summary>
        /// Each resume reconfigures the sensor and pipeline, builds a new plot with its axis reset
        /// to 0–13 s, and shows the stored target for the current channel.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            LockSensor();
            GeneratePlotModel(ChartType.MVC);
            ResetPlotModel();
            AddPlotViewWrapper();
            IsFirstRun = true;
            InfoTextView.Text = "Click Play to Begin";
            RefreshUI();
        }

        /// <summary>
        /// Copies the item's target for the selected channel into mMVC and displays it with a mV
        /// suffix. For an unlisted sensor type, mMVC keeps its previous value. A channel index
        /// beyond the group's count throws.
        /// </summary>
        private void RefreshUI()
        {
            string SensorType = mComponent.Properties.SensorType;
            if (SensorType.Equals("14") || SensorType.Equals("18") || SensorType.Equals("19")
                || SensorType.Equals("24") || SensorType.Equals("21") || SensorType.Equals("22") || SensorType.Equals("26"))
            {
                mMVC = mItem.TargetMVC1;
            }
            else if (SensorType.Equals("23") || SensorType.Equals("27") || SensorType.Equals("28"))
            {
                switch (_SelectedChannel)
                {
                    case 0: mMVC = mItem.TargetMVC1; break;
                    case 1: mMVC = mItem.TargetMVC2; break;
                    default: throw new Exception("Not supported");
                }
            }
            else if (SensorType.Equals("16") || SensorType.Equals("17") || SensorType.Equals("20") || SensorType.Equals("25"))
            {
                switch (_SelectedChannel)
                {
                    case 0: mMVC = mItem.TargetMVC1; break;
                    case 1: mMVC = mItem.TargetMVC2; break;
                    case 2: mMVC = mItem.TargetMVC3; break;
                    case 3: mMVC = mItem.TargetMVC4; break;
                    default: throw new Exception("Not supported");
                }
            }
            MVCvalue.Text = StringUtils.DoFormat4Dig(mMVC) + "mV";
        }

        /// <summary>
        /// Stores mMVC in the target field of the selected channel, then raises OnSaveMVC with a
        /// snapshot of all targets. If a collection is running, it stops it and waits for
        /// completion. Finally it disarms an Armed or Paused pipeline and dismisses.
        /// </summary>
        private async void Save_Click(object sender, EventArgs e)
        {
            string SensorType = mComponent.Properties.SensorType;
            if (SensorType.Equals("14") || SensorType.Equals("18") || SensorType.Equals("19")
                || SensorType.Equals("24") || SensorType.Equals("21") || SensorType.Equals("22") || SensorType.Equals("26"))
            {
                mItem.TargetMVC1 = mMVC;
            }
            else if (SensorType.Equals("23") || SensorType.Equals("27") || SensorType.Equals("28"))
            {
                switch (_SelectedChannel)
                {
                    case 0: mItem.TargetMVC1 = mMVC; break;
                    case 1: mItem.TargetMVC2 = mMVC; break;
                    default: throw new Exception("Not supported");
                }
            }
            else if (SensorType.Equals("16") || SensorType.Equals("17") || SensorType.Equals("20") || SensorType.Equals("25"))
            {
                switch (_SelectedChannel)
                {
                    case 0: mItem.TargetMVC1 = mMVC; break;
                    case 1: mItem.TargetMVC2 = mMVC; break;
                    case 2: mItem.TargetMVC3 = mMVC; break;
                    case 3: mItem.TargetMVC4 = mMVC; break;
                    default: throw new Exception("Not supported");
                }
            }
            // The snapshot copies all four targets, so the listener receives the unchanged
            // channels as well as the updated one.
            SensorSetting setting = new SensorSetting
            {
                TargetMVC1 = mItem.TargetMVC1,
                TargetMVC2 = mItem.TargetMVC2,
                TargetMVC3 = mItem.TargetMVC3,
                TargetMVC4 = mItem.TargetMVC4,
                IsTarget = mItem.IsTarget
            };
            OnSaveMVC?.Invoke(this, new OnMVCSaveEventArgs(mIndex, setting, this.mMVC));
            if (mStartFlag)
            {
                await mActivity.StopTask();
                // Tells MActivity_TaskComplete that a waiter exists, so it releases the semaphore
                // exactly once for this wait.
                mLockFlag = true;
                // wait until last collection stop
                await mSignal.WaitAsync();
            }
            // Only Armed or Paused pipelines are disarmed. Any other state is left as it is.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Paused)
            {
                await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            // The reference is cleared before Dismiss, so the activity no longer routes data to a
            // closing dialog.
            mActivity.mCurrentDialogFrag = null;
            Dismiss();
        }

        /// <summary>
        /// Follows the same shutdown sequence as Save_Click, but leaves the item's targets
        /// untouched and raises no save event.
        /// </summary>
        private async void Cancel_Click(object sender, EventArgs e)
        {
            if (mStartFlag)
            {
                await mActivity.StopTask();
                mLockFlag = true;
                // wait until last collection stop
                await mSignal.WaitAsync();
                Console.WriteLine("signal capture");
            }
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Paused)
            {
                await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            mActivity.mCurrentDialogFrag = null;
            Dismiss();
        }

        /// <summary>
        /// Toggles collection. The icon and flag change at once, and the TaskStart and TaskComplete
        /// handlers set them again when the activity reports the change.
        /// </summary>
        private void Start_Click(object sender, EventArgs e)
        {
            if (mStartFlag)
            {
                this.mStartButton.SetBackgroundResource(Resource.Drawable.play);
                mStartFlag = !mStartFlag;
                Stop();
            }
            else
            {
                this.mStartButton.SetBackgroundResource(Resource.Drawable.pause);
                mStartFlag = !mStartFlag;
                Start();
            }
        }

        /// <summary>
        /// StopTask is not awaited here. MActivity_TaskComplete resets the state once the task
        /// ends.
        /// </summary>
        private void Stop()
        {
            mActivity.StopTask();
        }

        /// <summary>
        /// The order matters. The sensor and pipeline are configured and the plot rebuilt before
        /// data can arrive. mDataCopy must exist before StartTask, because InvalidateFragment
        /// appends to it in Record state.
        /// </summary>
        private void Start()
        {
            LockSensor();
            GeneratePlotModel(ChartType.MVC);
            ResetPlotModel();
            AddPlotViewWrapper();
            mDataCopy = new List<double>();
            mActivity.StartTask();
        }

        /// <summary>
        /// Puts the pipeline into EMG mode and requires exactly one active component, otherwise it
        /// throws. It builds a per-channel sample configuration from the sensor type and the
        /// selected channel, applies it to the component, disarms an Armed or Paused pipeline, and
        /// then applies input and output configurations with an unlimited run time.
        /// </summary>
        private void LockSensor()
        {
            TrignoBTConfig config = new TrignoBTConfig();
            config.EOS = EmgOrSimulate.Emg;
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.Configuration = new TrignoBTConfig { EOS = EmgOrSimulate.Emg };
            BTDsConfig inputConfig = new BTDsConfig();
            // Counts every component of the pipeline's manager, not only the active ones.
            inputConfig.NumberOfSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count;
            List<SensorTrignoBt> components = mComponentManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Active).ToList();
            int Count = components.Count;
            // The dialog works on a single sensor. Zero or several active components stop the
            // setup here.
            if (Count != 1)
            {
                throw new Exception("Trigno MVC should be only 1 ");
            }
            BTCompConfig btCompConfig = new BTCompConfig();
            string SensorType = mComponent.Properties.SensorType;
            // The types matched in these branches differ from the spinner groups. A type that
            // matches none of them gets no analog channel calls, and only the settings after the
            // branches apply to it.
            if (SensorType.Equals("14") || SensorType.Equals("18") || SensorType.Equals("24"))
            {
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChOne, 30, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChTwo, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChThree, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChFour, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);

            }
            else if (SensorType.Equals("19"))
            {
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChOne, 15, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChTwo, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChThree, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChFour, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
            }
            else if (SensorType.Equals("16") || SensorType.Equals("17"))
            {
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChOne, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChTwo, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChThree, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChFour, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                // All four channels are set first and then the selected one is set again, so
                // exactly one channel carries the nonzero first argument. For example,
                // _SelectedChannel 2 gives ChThree 14 and the others 0.
                switch (_SelectedChannel)
                {
                    case 0: btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChOne, 14, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0); break;
                    case 1: btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChTwo, 14, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0); break;
                    case 2: btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChThree, 14, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0); break;
                    case 3: btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChFour, 14, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0); break;
                    default: throw new Exception("Not supported");
                }
            }
            else if (SensorType.Equals("27") || SensorType.Equals("28"))
            {
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChOne, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChTwo, 0, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0);
                // Same pattern for two-channel types: channel 0 or 1 receives 15, the other keeps
                // 0.
                switch (_SelectedChannel)
                {
                    case 0: btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChOne, 15, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0); break;
                    case 1: btCompConfig.SetAnalogChanConfiguration(BTCompConfig.AnalogChannel.ChTwo, 15, 16, BTCompConfig.Multiplex.EMG, BTCompConfig.OperationType.None, 0, 0); break;
                    default: throw new Exception("Not supported");
                }
            }
            // These settings are the same for every sensor type.
            btCompConfig.SetAccConfiguration(0, 16, 0, 11, 7, 2, 0);
            btCompConfig.SetGyroConfiguration(0, 16, 0, 11, 0, 3, 0);
            btCompConfig.SetMagConfiguration(0, 16, 0);
            btCompConfig.SetOrientationConfiguration(0, 32, 9);
            btCompConfig.SetConnectionSupervisionTimeout(5000);
            btCompConfig.SetFrameInterval(15000);
            btCompConfig.SetGPIO(2);

            mComponent.SensorConfiguration.SelectSampleConfig(btCompConfig);
            // The pipeline must leave the Armed or Paused state before new input and output
            // configurations are applied.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Paused)
            {
                PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            PipelineController.Instance.PipelineIds[0].ApplyInputConfigurations(inputConfig);
            var outConfig = mActivity.GenerateTransforms();
            PipelineController.Instance.PipelineIds[0].ApplyOutputConfigurations(outConfig);
            // The run has no time limit. It ends through StopTask, either from the user or from
            // InvalidateFragment after 12 s.
            PipelineController.Instance.PipelineIds[0].RunTime = double.MaxValue;
        }

        /// <summary>
        /// Finds this sensor's first EMG output channel and builds one plot model containing one
        /// line series for it. If the sensor has no EMG channel, channel is null and the switch
        /// throws. Because the lookup filters on EMG, only the EMG case runs here.
        /// </summary>
        private void GeneratePlotModel(ChartType type1)
        {
            int c = 0;

            var type = type1;
            mDataLineDictionary = new Dictionary<Guid, IPlotDataSeries>();
            mPlotModelDictionary = new Dictionary<Guid, PlotModel>();
            TrignoChannel channel = mActivity.mOuputChannelDict.Values.Where(t => t.ParentGuid == mItem.SensorID && t.Type == TrignoChannelTypes.EMG).FirstOrDefault();
            DataFormat format = DataFormat.EMG16V;
            bool isSaved = false;
            float gain = 1;
            string name = string.Empty;
            switch (channel.Type)
            {
                case TrignoChannelTypes.EMG:
                    // The format is picked by matching MaxValue within 0.0001. For example, 0.012
                    // selects EMG12MV, and any unmatched value keeps EMG16V.
                    if (Math.Abs(channel.MaxValue - 0.0055) < 0.0001)
                    {
                        format = DataFormat.EMG5_5MV;
                    }
                    else if (Math.Abs(channel.MaxValue - 0.012) < 0.0001)
                    {
                        format = DataFormat.EMG12MV;
                    }
                    // A gain of 1000 scales the plotted and recorded values to match the mV label
                    // shown with the result.
                    gain = 1000f;
                    name = "EMG";
                    break;
                case TrignoChannelTypes.RMS:
                    if (Math.Abs(channel.MaxValue - 0.0055) < 0.0001)
                    {
                        format = DataFormat.RMS5_5MV;
                    }
                    else if (Math.Abs(channel.MaxValue - 0.012) < 0.0001)
                    {
                        format = DataFormat.RMS12MV;
                    }
                    gain = 1000f;
                    name = "RMS";
                    break;
                case TrignoChannelTypes.ACC:
                    if (Math.Abs(channel.MaxValue - 2) < 0.0001)
                    {
                        format = DataFormat.ACC2G;
                    }
                    else if (Math.Abs(channel.MaxValue - 4) < 0.0001)
                    {
                        format = DataFormat.ACC4G;
                    }
                    else if (Math.Abs(channel.MaxValue - 8) < 0.0001)
                    {
                        format = DataFormat.ACC8G;
                    }
                    else if (Math.Abs(channel.MaxValue - 16) < 0.0001)
                    {
                        format = DataFormat.ACC16G;
                    }
                    isSaved = false;
                    gain = 1f;
                    name = "ACC";
                    break;
                case TrignoChannelTypes.GYRO:
                    if (Math.Abs(channel.MaxValue - 250) < 0.0001)
                    {
                        format = DataFormat.GYR250DGR;
                    }
                    else if (Math.Abs(channel.MaxValue - 500) < 0.0001)
                    {
                        format = DataFormat.GYR500DGR;
                    }
                    else if (Math.Abs(channel.MaxValue - 1000) < 0.0001)
                    {
                        format = DataFormat.GYR1000DGR;
                    }
                    else if (Math.Abs(channel.MaxValue - 2000) < 0.0001)
                    {
                        format = DataFormat.GYR2000DGR;
                    }
                    isSaved = false;
                    gain = 1f;
                    name = "GYRO";
                    break;
                case TrignoChannelTypes.MAG:
                    format = DataFormat.MAG;
                    isSaved = false;
                    gain = 1f;
                    name = "MAG";
                    break;
                case TrignoChannelTypes.ORIENTATION:
                    format = DataFormat.QUATERNION;
                    isSaved = false;
                    gain = 1f;
                    name = "Quaternion";
                    break;
                case TrignoChannelTypes.PitchRollYaw:
                    format = DataFormat.PITCHROLLYAW;
                    isSaved = false;
                    gain = 1f;
                    name = "PitchRollYaw";
                    break;
                case TrignoChannelTypes.ACCURACY:
                    format = DataFormat.ACCURACY;
                    isSaved = false;
                    gain = 1f;
                    name = "Accuracy";
                    break;
                default:
                    throw new Exception("Not supported format");
            }
            PlotModel pm = new PlotModel(System.Guid.NewGuid(), mComponent.Id, format, channel.ParentName + " " + name, type, false);
            // The series is built with TargetMVC1 and MVCRatio from the item, whatever channel is
            // selected.
            IPlotDataSeries line = new LineSeries(channel.ChannelGuid, pm.SensorID, channel.ChannelName, channel.ParentName, (float)channel.Frequency, false, (float)mItem.TargetMVC1, mItem.MVCRatio, gain);
            // c is 0, so the first light colour is used.
            line.SeriesPaint.Color = PlotColors.LightPlotColorsList[c % PlotColors.LightPlotColorsList.Count];
            mDataLineDictionary.Add(channel.ChannelGuid, line);
            pm.AddSeries(channel.ChannelGuid, line);
            mPlotModelDictionary.Add(pm.ID, pm);
        }

        /// <summary>
        /// Resets the axis window, the elapsed time and every plot model, so the next batch
        /// restarts the state machine from 0 s.
        /// </summary>
        public void ResetPlotModel()
        {
            ResetPlotXaxis();
            mDataIndex = 0;
            foreach (PlotModel plotModel in mPlotModelDictionary.Values)
            {
                plotModel.Reset();
            }
        }

        /// <summary>
        /// A 13 s window covers the whole 12 s run, so a normal run does not scroll.
        /// </summary>
        public void ResetPlotXaxis()
        {
            X_Min = 0;
            X_Max = 13f;
            X_Range = 13f;
            X_Current = 0;
        }

        /// <summary>
        /// Removes any previous plot view, then adds a view bound to the current models and axis
        /// limits.
        /// </summary>
        private void AddPlotViewWrapper()
        {
            mPlotLayout.RemoveAllViews();
            mMVCPlotViewWrapperContainer = new PlotViewWrapperContainer(this.mActivity, mPlotModelDictionary, X_Min, X_Max, ChartType.MVC, PlotterTheme.DARK);
            mMVCPlotViewWrapperContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            mMVCPlotViewWrapperContainer.SetTitle("MVC");
            mPlotLayout.AddView(mMVCPlotViewWrapperContainer);
        }

        /// <summary>
        /// Handles one batch of samples. It first records or calculates using the state left by the
        /// previous batch, then plots and advances time, then sets the new state from that time,
        /// and finally redraws. Exactly one data set is accepted per call.
        /// </summary>
        public void InvalidateFragment(TransformData[] someData)
        {
            if (someData.Length != 1)
            {
                throw new Exception("MVC data not compatible");
            }
            // Because the state comes from the previous batch, the batch that first crosses 5 s is
            // plotted but not recorded.
            if (mState == MVCState.Record)
            {
                var tmpKey = someData[0].Id;
                // Values are scaled by the series gain, so the result has the same units as the
                // plot.
                var datacopy = someData[0].Data.Select(i => i * mDataLineDictionary[tmpKey].GainFactor);
                mDataCopy.AddRange(datacopy);
            }
            // This branch runs on the batch after the state became Calculate. The check below then
            // moves to Finish, since the state is no longer Record, so the calculation runs once
            // per run. If time jumps straight past 12 s, it never runs.
            if (mState == MVCState.Calculate)
            {
                Console.WriteLine("Length of datacopy = {0}", mDataCopy.Count);
                double[] tmp = new double[mDataCopy.Count];
                tmp = mDataCopy.ToArray();
                Calculate_MVC(tmp);
            }
            for (int i = 0; i < someData.Length; i++)
            {
                List<double> withValues = someData[i].Data;
                Guid tmpKey = someData[i].Id;
                DataPoint[] dataPoints = new DataPoint[withValues.Count];
                for (int j = 0; j < withValues.Count; j++)
                {
                    // X is the sample index divided by the series frequency, which gives seconds.
                    // For example, index 5000 at 1000 Hz plots at 5 s.
                    dataPoints[j] = new DataPoint(mDataLineDictionary[tmpKey].Index / mDataLineDictionary[tmpKey].SeriesFrequency, (float)withValues[j] * mDataLineDictionary[tmpKey].GainFactor);
                    mDataLineDictionary[tmpKey].Index += 1;
                    // After the loop, mDataIndex holds the time of the batch's last sample.
                    mDataIndex = dataPoints[j].X;
                }
                mDataLineDictionary[tmpKey].ReadData(dataPoints);
            }
            if (mDataIndex < PREPARE_BEFORE_START)
            {
                mState = MVCState.Prepare;
                // For example, at 2.4 s this shows 5 − 2.4 = 2.6, rounded to 3 secs.
                this.InfoTextView.Text = "Contract muscle in " + (int)Math.Round(PREPARE_BEFORE_START - mDataIndex, 0) + " secs";
            }
            else if (mDataIndex >= PREPARE_BEFORE_START && mDataIndex < CONTRACT_PERIOD)
            {
                mState = MVCState.Record;
                // For example, at 7.3 s the state is Record, and 10 − 7.3 = 2.7 rounds to 3 secs.
                this.InfoTextView.Text = "Recording end in " + (int)Math.Round(CONTRACT_PERIOD - mDataIndex, 0) + " secs";
            }
            else if (mDataIndex >= CONTRACT_PERIOD && mDataIndex < RELAX_PERIOD)
            {
                if (mState == MVCState.Record)
                {
                    mState = MVCState.Calculate;
                }
                else
                {
                    mState = MVCState.Finish;
                    this.InfoTextView.Text = "Done";
                }
            }
            else
            {
                // Beyond 12 s the run is over. StopTask is not awaited, and later batches reaching
                // this branch call it again.
                mState = MVCState.Idle;
                this.InfoTextView.Text = "Click Play to Begin";
                mActivity.StopTask();
            }
            // When data reaches the right edge, the window jumps so the newest sample sits at its
            // left, and the whole view is redrawn. Otherwise only the new data is drawn.
            if (mDataIndex >= this.X_Max)
            {
                X_Min = mDataIndex;
                X_Max = mDataIndex + X_Range;
                X_Current = mDataIndex;
                mMVCPlotViewWrapperContainer.InvalidatePlotViewWrapperWholeView(X_Min, X_Max);
            }
            else
            {
                X_Current = mDataIndex;
                mMVCPlotViewWrapperContainer.InvalidatePlotViewWrapperOnlyData(mDataIndex);
            }
        }

        /// <summary>
        /// Splits the samples into windows of 600 with a step of 300 (half overlap), takes the RMS
        /// of each and keeps the largest. With 1500 samples, windows start at 0, 300, 600 and 900.
        /// At 1200 fewer than 600 remain, so nothing is written and the buffer still holds the 900
        /// window, whose RMS is added again without changing the maximum. Fewer than 600 samples
        /// give 0, and an empty array makes Max throw.
        /// </summary>
        public void Calculate_MVC(double[] Data)
        {
            int wind_size = 600;
            double tempSum;
            double[] _sqrData = new double[wind_size];
            List<double> _RMS = new List<double>();
            for (int i = 0; i < Data.Length; i = i + wind_size / 2)
            {
                for (int j = i; j < i + wind_size; j++)
                {
                    if (Data.Length - i < wind_size) break;
                    _sqrData[j - i] = Data[j] * Data[j];
                }
                tempSum = _sqrData.Sum();
                _RMS.Add(Math.Sqrt(tempSum / (double)(_sqrData.Length)));
            }
            this.mMVC = _RMS.Max();
            Console.WriteLine("MVC value is = {0}", mMVC);
            MVCvalue.Text = StringUtils.DoFormat4Dig(mMVC) + "mV";

        }
        /// <summary>
        /// Clears the activity's reference whenever the dialog stops, including when it is hidden
        /// without Save or Cancel.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            mActivity.mCurrentDialogFrag = null;
        }

        /// <summary>
        /// Does nothing for this dialog.
        /// </summary>
        public void SelfCheck()
        {
        }
    }
}
