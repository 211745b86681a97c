// Stand-in for the sensor SDK's DelsysAPI.Pipelines.Pipeline: a data source's pipeline. It scans for sensors, keeps
// the input and output configuration and the transforms, and collects: while running, a background thread takes the
// samples of the same span of time (two of the longest frames) from each selected sensor channel the transforms read,
// runs the transforms and raises CollectionDataReady with one TransformData per output channel, at the pace of the frames.
// The app spells the process states several ways; each spelling names one of three states.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DelsysAPI.Channels;
using DelsysAPI.Channels.BT;
using DelsysAPI.Channels.Transform;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Configurations;
using DelsysAPI.Configurations.DataSource;
using DelsysAPI.Contracts;
using DelsysAPI.DelsysDevices;
using DelsysAPI.Events;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;

namespace DelsysAPI.Pipelines
{
    public partial class Pipeline
    {
        public enum ProcessState
        {
            /// <summary>Not armed: configurations may be applied.</summary>
            Initialized = 0,

            /// <summary>Output configuration applied: ready to start (also after a collection stopped).</summary>
            Armed = 1,
            ARMED = Armed,
            IsArmed = Armed,
            Paused = Armed,
            TrigWaiting = Armed,
            TrignoDataPrepared = Armed,

            /// <summary>Collecting.</summary>
            Running = 2,
            RUNNING = Running,
            IsRunning = Running,
            Collecting = Running,
            DataStreaming = Running,
            Streaming = Running,
            LiveData = Running,
            Start = Running,
            Started = Running,
            TrignoDataReady = Running,
            running_datasource = Running,
            running_Maintained = Running
        }

        /// <summary>Frames in one CollectionDataReady batch of the channels with the longest frames (the others carry the whole frames of the same span).</summary>
        internal const int FramesPerBatch = 2;

        private readonly object mLock = new object();
        private readonly IDelsysDevice mDevice;
        private readonly TrignoBtManager mTrignoBtManager;
        private readonly TransformManager mTransformManager;
        private ProcessState mState = ProcessState.Initialized;
        private BTDsConfig mInputConfig;
        private OutputConfig mOutputConfig;
        private CollectionSession mSession;
        private CollectionSession mLastSession;
        private IFileThing mLogFile;
        private bool mScanning;

        internal Pipeline(IDelsysDevice device)
        {
            mDevice = device;
            mTrignoBtManager = new TrignoBtManager(this);
            mTransformManager = new TransformManager();
            RunTime = double.MaxValue;
        }

        public event EventHandler<ComponentDataReadyEventArgs> CollectionDataReady;

        public event EventHandler<CollectionStartedEvent> CollectionStarted;

        public event EventHandler<CollectionCompleteEvent> CollectionComplete;

        public ProcessState CurrentState
        {
            get
            {
                lock (mLock)
                {
                    return mState;
                }
            }
        }

        public ITrignoBtManager TrignoBtManager
        {
            get { return mTrignoBtManager; }
        }

        public ITransformManager TransformManager
        {
            get { return mTransformManager; }
        }

        /// <summary>Longest time a collection runs, in seconds of data.</summary>
        public double RunTime { get; set; }

        internal IDelsysDevice Device
        {
            get { return mDevice; }
        }

        internal bool IsCollecting
        {
            get { return CurrentState == ProcessState.Running; }
        }

        public void InitLogFile(IFileThing fileHandle)
        {
            mLogFile = fileHandle;
        }

        /// <summary>Scans for sensors; raises ComponentScanComplete with what it found. False while collecting or scanning.</summary>
        public async Task<bool> Scan()
        {
            lock (mLock)
            {
                if (mState == ProcessState.Running || mScanning)
                {
                    WriteDebug("Scan refused: the pipeline is " + (mScanning ? "scanning" : "collecting") + ".");
                    return false;
                }
                mScanning = true;
            }
            try
            {
                await Task.Delay(mDevice.ScanDuration);
                IList<SensorTrignoBt> found = mDevice.FindSensors();
                WriteDebug("Scan complete: " + found.Count + " sensor(s) found.");
                mTrignoBtManager.TakeScanResult(found);
                return true;
            }
            finally
            {
                lock (mLock)
                {
                    mScanning = false;
                }
            }
        }

        /// <summary>Keeps the input configuration. False (nothing kept) while collecting, for no configuration, or when a selected sensor streams no channel.</summary>
        public bool ApplyInputConfigurations(BTDsConfig config)
        {
            if (config == null)
            {
                WriteDebug("Input configuration refused: none given.");
                return false;
            }
            lock (mLock)
            {
                if (mState == ProcessState.Running)
                {
                    WriteDebug("Input configuration refused: the pipeline is collecting.");
                    return false;
                }
                foreach (SensorTrignoBt component in mTrignoBtManager.Components.Where(c => c.State == SelectionState.Selected))
                {
                    if (!component.SensorConfiguration.IsComponentAvailable())
                    {
                        WriteDebug("Input configuration refused: sensor " + component.Id + " streams no channel.");
                        return false;
                    }
                }
                mInputConfig = config;
                return true;
            }
        }

        /// <summary>
        /// Keeps the output configuration and arms the pipeline. False (nothing armed) while collecting, or when a
        /// configuration is given, a mapped channel is no transform's output, a transform lacks inputs or outputs, or reads a sensor that is not
        /// selected.
        /// </summary>
        public bool ApplyOutputConfigurations(OutputConfig config)
        {
            if (config == null)
            {
                WriteDebug("Output configuration refused: none given.");
                return false;
            }
            lock (mLock)
            {
                if (mState == ProcessState.Running)
                {
                    WriteDebug("Output configuration refused: the pipeline is collecting.");
                    return false;
                }
                string problem = CheckOutputs(config, mTransformManager.TransformList.ToList());
                if (problem != null)
                {
                    WriteDebug("Output configuration refused: " + problem);
                    return false;
                }
                if (config.NumChannels != config.MappedChannels.Count)
                {
                    WriteDebug("Output configuration: " + config.NumChannels + " channel(s) declared, " + config.MappedChannels.Count + " mapped; the mapped ones are delivered.");
                }
                mOutputConfig = config;
                mState = ProcessState.Armed;
                return true;
            }
        }

        /// <summary>Starts collecting (raises CollectionStarted). False when the pipeline is not armed.</summary>
        public Task<bool> Start()
        {
            CollectionSession session;
            CollectionSession previous;
            lock (mLock)
            {
                if (mState != ProcessState.Armed || mOutputConfig == null || mSession != null)
                {
                    WriteDebug("Start refused: the pipeline is " + mState + ".");
                    return Task.FromResult(false);
                }
                List<Transform> transforms = mTransformManager.TransformList.ToList();
                string problem = CheckOutputs(mOutputConfig, transforms);
                if (problem != null)
                {
                    WriteDebug("Start refused: " + problem);
                    return Task.FromResult(false);
                }
                session = new CollectionSession(this, transforms, mOutputConfig.MappedChannels.OrderBy(p => p.Key).Select(p => p.Value).ToList(),
                    RunTime, mDevice.TimeScale, SynchronizationContext.Current);
                previous = mLastSession;
                mSession = session;
                mLastSession = session;
                mState = ProcessState.Running;
            }
            // The transforms are shared with the previous run: let its thread finish its last batch first.
            if (previous != null)
            {
                previous.Exited.Wait(TimeSpan.FromSeconds(2));
            }
            WriteDebug("Collection started.");
            RaiseCollectionStarted();
            session.Begin();
            return Task.FromResult(true);
        }

        /// <summary>Stops collecting. CollectionComplete follows once the collection thread has ended.</summary>
        public async Task<bool> Stop()
        {
            CollectionSession session = EndSession(ProcessState.Armed);
            if (session == null)
            {
                return true;
            }
            await session.Exited;
            RaiseCollectionCompleteAfter();
            return true;
        }

        /// <summary>Disarms the pipeline (stopping a collection first; CollectionComplete follows then).</summary>
        public async Task<bool> DisarmPipeline()
        {
            CollectionSession session = EndSession(ProcessState.Initialized);
            if (session != null)
            {
                await session.Exited;
                RaiseCollectionCompleteAfter();
            }
            return true;
        }

        /// <summary>Stops everything without raising events (the pipeline is being removed).</summary>
        internal void Shutdown()
        {
            CollectionSession session = EndSession(ProcessState.Initialized);
            if (session != null)
            {
                session.Exited.Wait(TimeSpan.FromSeconds(5));
            }
        }

        internal void WriteDebug(string line)
        {
            mDevice.WriteDebug(line);
        }

        // Takes the running session off the pipeline and tells it to stop; the state becomes the given one at once.
        private CollectionSession EndSession(ProcessState newState)
        {
            CollectionSession session;
            lock (mLock)
            {
                session = mSession;
                mSession = null;
                if (session != null || newState == ProcessState.Initialized)
                {
                    mState = newState;
                }
            }
            if (session != null)
            {
                session.RequestStop();
                WriteDebug("Collection stopped.");
            }
            return session;
        }

        // Called on the collection thread when it ends by itself (samples ran out or the run time was reached).
        internal void OnSessionFinished(CollectionSession session)
        {
            lock (mLock)
            {
                if (mSession != session)
                {
                    return;
                }
                mSession = null;
                mState = ProcessState.Armed;
            }
            WriteDebug("Collection complete.");
            Post(session.Context, RaiseCollectionComplete);
        }

        internal void RaiseDataReady(TransformData[] data)
        {
            EventHandler<ComponentDataReadyEventArgs> handler = CollectionDataReady;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(this, new ComponentDataReadyEventArgs(data));
            }
            catch (Exception e)
            {
                WriteDebug("CollectionDataReady handler failed: " + e);
            }
        }

        private void RaiseCollectionStarted()
        {
            EventHandler<CollectionStartedEvent> handler = CollectionStarted;
            if (handler != null)
            {
                handler(this, new CollectionStartedEvent());
            }
        }

        private void RaiseCollectionComplete()
        {
            EventHandler<CollectionCompleteEvent> handler = CollectionComplete;
            if (handler != null)
            {
                handler(this, new CollectionCompleteEvent());
            }
        }

        // After Stop or DisarmPipeline: the event comes after the caller's await has resumed when the caller runs on
        // a synchronization context (the UI thread), else right away.
        private void RaiseCollectionCompleteAfter()
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(state => RaiseCollectionComplete(), null);
            }
            else
            {
                RaiseCollectionComplete();
            }
        }

        private static void Post(SynchronizationContext context, Action action)
        {
            if (context != null)
            {
                context.Post(state => action(), null);
            }
            else
            {
                action();
            }
        }

        private string CheckOutputs(OutputConfig config, List<Transform> transforms)
        {
            if (config.MappedChannels.Count == 0)
            {
                return "no output channel is mapped.";
            }
            HashSet<Guid> available = new HashSet<Guid>();
            HashSet<Guid> selected = new HashSet<Guid>(mTrignoBtManager.Components.Where(c => c.State == SelectionState.Selected).Select(c => c.Id));
            foreach (Transform transform in transforms)
            {
                if (transform.InputChannels.Count != transform.InputCount || transform.OutputChannels.Count != transform.OutputCount)
                {
                    return transform.GetType().Name + " has " + transform.InputChannels.Count + " of " + transform.InputCount + " input(s) and "
                        + transform.OutputChannels.Count + " of " + transform.OutputCount + " output(s).";
                }
                foreach (ChannelBase input in transform.InputChannels)
                {
                    ChannelBt sensorChannel = input as ChannelBt;
                    if (sensorChannel != null)
                    {
                        if (!selected.Contains(sensorChannel.Owner.Id))
                        {
                            return transform.GetType().Name + " reads a sensor that is not selected.";
                        }
                    }
                    else if (!available.Contains(input.Id))
                    {
                        return transform.GetType().Name + " reads a channel no earlier transform gives.";
                    }
                }
                foreach (ChannelTransform output in transform.OutputChannels)
                {
                    available.Add(output.Id);
                }
            }
            foreach (KeyValuePair<int, ChannelTransform> mapped in config.MappedChannels)
            {
                if (!available.Contains(mapped.Value.Id))
                {
                    return "output " + mapped.Key + " is no transform's output channel.";
                }
            }
            return null;
        }
    }
}
