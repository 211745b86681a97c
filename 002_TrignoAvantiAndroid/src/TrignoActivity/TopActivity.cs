/*
 * Provides an abstract Android activity base that holds shared device-manager, transform, pipeline
 * and Shpf file state for subclasses. It declares the task, recording, transform and sensor
 * operations each subclass must implement, and exposes events for task, recording, scan and drawer
 * changes. Subclasses raise those events through the protected On... methods, each of which reads
 * the delegate once before invoking it. That way a handler removed between the null check and the
 * call cannot cause a null reference. IsGoHomePageAllowed is derived from the two running flags.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using DelsysAPI.Configurations;
using DelsysAPI.Contracts;
using DelsysAPI.Pipelines;
using Shpf;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoInterface;

namespace TrignoAvantiAndroid.TrignoActivity
{
	public abstract class TopActivity : ActionBarActivity, ITaskEventHandler
	{
        public ITrignoBtManager mComponentManager = null;
        public ITransformManager mTransformManager = null;
        public Pipeline mPipeline = null;
        public IMajorFragment mCurrentDialogFrag = null;
        /// <summary>
        /// Starts as an empty dictionary rather than null, so subclasses can add channels keyed by
        /// Guid without creating it first.
        /// </summary>
        public Dictionary<Guid, TrignoChannel> mOuputChannelDict = new Dictionary<Guid, TrignoChannel>();
        /// <summary>
        /// The Shpf file, header and channel list start null, and nothing in this class assigns
        /// them, so readers must handle null until a subclass sets them.
        /// </summary>
        public ShpfFile mShpfFile = null;
        public ShpfHeader mShpfHeader = null;
        public List<ShpfChannelParameter> mShpfChannelList = null;

        public abstract bool IsChangeSettingAllowed { get; }

        public abstract void StartTask();

        public abstract System.Threading.Tasks.Task StopTask();

        public abstract void StartRecord();

        public abstract void StopRecord();

        public abstract OutputConfig GenerateTransforms();

        public abstract void UpdateSensorList();

        public abstract System.Threading.Tasks.Task DelectOtherComponents(Guid id);

        public abstract void RelinkSensor();

        public event EventHandler<TaskStartEventArgs> TaskStart;
        public event EventHandler<TaskCompleteEventArgs> TaskComplete;
        public event EventHandler<RecordStartEventArgs> RecordDataStart;
        public event EventHandler<RecordStopEventArgs> RecordDataStop;

        public event EventHandler<EventArgs> StartScan;
        public event EventHandler<OnSensorScanCompleteEventArgs> ScanComplete;

        public bool IsDrawerOpenFlag { get; set; }

        public event EventHandler<OnDrawerCloseEventArgs> DrawerClose;

        protected virtual void OnRecordDataStart(RecordStartEventArgs e)
        {
            EventHandler<RecordStartEventArgs> handler = RecordDataStart;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnRecordDataStop(RecordStopEventArgs e)
        {
            EventHandler<RecordStopEventArgs> handler = RecordDataStop;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        protected virtual void OnTaskStart(TaskStartEventArgs e)
        {
            EventHandler<TaskStartEventArgs> handler = TaskStart;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnTaskComplete(TaskCompleteEventArgs e)
        {
            EventHandler<TaskCompleteEventArgs> handler = TaskComplete;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnStartScanning(EventArgs e)
        {
            // The null-conditional call reads StartScan once, giving the same protection as the
            // local copies in the other raisers.
            StartScan?.Invoke(this, e);
        }

        protected virtual void OnSensorScanComplete(OnSensorScanCompleteEventArgs e)
        {
            EventHandler<OnSensorScanCompleteEventArgs> handler = ScanComplete;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnDrawerClose(OnDrawerCloseEventArgs e)
        {
            EventHandler<OnDrawerCloseEventArgs> handler = DrawerClose;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public virtual bool IsGoHomePageAllowed
        {
            get
            {
                // For example, with no task running but a recording running, this is false; it is
                // true only when both flags are false. Subclasses may override it to add
                // conditions.
                return !IsTaskRunning && !IsRecordRunning;
            }
        }

        /// <summary>
        /// Nothing in this class sets these flags, so whatever code sets them controls
        /// IsGoHomePageAllowed.
        /// </summary>
        public bool IsTaskRunning { get; set; }

        public bool IsRecordRunning { get; set; }
    }
}
