// Part of the sensor SDK stand-in: a pipeline's sensor manager (the sensors its scans found and the commands sent to
// them) and transform manager (the transforms and their channels).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DelsysAPI.Channels;
using DelsysAPI.Channels.Transform;
using DelsysAPI.Components;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Contracts;
using DelsysAPI.Events;
using DelsysAPI.Transforms;
using DelsysAPI.Utils;
using DelsysAPI.Utils.TrignoBt;

namespace DelsysAPI.Pipelines
{
    internal sealed class TrignoBtManager : ITrignoBtManager
    {
        private readonly object mLock = new object();
        private readonly Pipeline mPipeline;
        private readonly List<SensorTrignoBt> mComponents = new List<SensorTrignoBt>();

        public TrignoBtManager(Pipeline pipeline)
        {
            mPipeline = pipeline;
            Configuration = new TrignoBTConfig();
        }

        public event EventHandler<ComponentAddedEventArgs> ComponentAdded;

        public event EventHandler<ComponentLostEventArgs> ComponentLost;

        public event EventHandler<ComponentRemovedEventArgs> ComponentRemoved;

        public event EventHandler<ComponentScanCompletedEventArgs> ComponentScanComplete;

        public List<SensorTrignoBt> Components
        {
            get
            {
                lock (mLock)
                {
                    return new List<SensorTrignoBt>(mComponents);
                }
            }
        }

        public TrignoBTConfig Configuration { get; set; }

        /// <summary>The source's scan time plus one second.</summary>
        public int ScanTimeout
        {
            get { return (int)mPipeline.Device.ScanDuration.TotalMilliseconds + 1000; }
        }

        // A scan found these sensors: they become the component list (in the order found), unpaired.
        internal void TakeScanResult(IList<SensorTrignoBt> found)
        {
            List<SensorTrignoBt> added = new List<SensorTrignoBt>();
            Dictionary<Guid, Component> dictionary = new Dictionary<Guid, Component>();
            lock (mLock)
            {
                foreach (SensorTrignoBt component in found)
                {
                    component.State = SelectionState.Unpaired;
                    if (!mComponents.Contains(component))
                    {
                        added.Add(component);
                    }
                    dictionary[component.Id] = component;
                }
                mComponents.Clear();
                mComponents.AddRange(found);
            }
            foreach (SensorTrignoBt component in added)
            {
                EventHandler<ComponentAddedEventArgs> handler = ComponentAdded;
                if (handler != null)
                {
                    handler(this, new ComponentAddedEventArgs());
                }
            }
            EventHandler<ComponentScanCompletedEventArgs> complete = ComponentScanComplete;
            if (complete != null)
            {
                complete(this, new ComponentScanCompletedEventArgs(dictionary));
            }
        }

        public Task<bool> SelectComponentAsync(SensorTrignoBt component)
        {
            return Task.FromResult(SetState(component, SelectionState.Selected, "select"));
        }

        public Task<bool> DeselectComponentAsync(SensorTrignoBt component)
        {
            return Task.FromResult(SetState(component, SelectionState.Available, "deselect"));
        }

        public Task<bool> IdentifyComponentAsync(SensorTrignoBt component)
        {
            return Task.FromResult(SetIdentifying(component, true));
        }

        public Task<bool> IdleComponentAsync(SensorTrignoBt component)
        {
            return Task.FromResult(SetIdentifying(component, false));
        }

        public Task<bool> DisconnectComponentAsync(SensorTrignoBt component)
        {
            lock (mLock)
            {
                if (component == null || mPipeline.IsCollecting || !mComponents.Remove(component))
                {
                    return Task.FromResult(false);
                }
                component.State = SelectionState.Unpaired;
            }
            EventHandler<ComponentRemovedEventArgs> handler = ComponentRemoved;
            if (handler != null)
            {
                handler(this, new ComponentRemovedEventArgs());
            }
            return Task.FromResult(true);
        }

        public Task<float?> QueryBatteryComponentAsync(SensorTrignoBt component)
        {
            lock (mLock)
            {
                if (component == null || !mComponents.Contains(component) || component.Signals == null)
                {
                    return Task.FromResult<float?>(null);
                }
            }
            return Task.FromResult(component.Signals.BatteryLevel);
        }

        private bool SetState(SensorTrignoBt component, SelectionState state, string what)
        {
            lock (mLock)
            {
                if (component == null || !mComponents.Contains(component))
                {
                    return false;
                }
                if (mPipeline.IsCollecting)
                {
                    mPipeline.WriteDebug("Cannot " + what + " a sensor while collecting.");
                    return false;
                }
                component.State = state;
                return true;
            }
        }

        private bool SetIdentifying(SensorTrignoBt component, bool identifying)
        {
            lock (mLock)
            {
                if (component == null || !mComponents.Contains(component) || mPipeline.IsCollecting)
                {
                    return false;
                }
            }
            if (component.Signals != null)
            {
                component.Signals.IsIdentifying = identifying;
            }
            return true;
        }
    }

    internal sealed class TransformManager : ITransformManager
    {
        private readonly List<Transform> mTransforms = new List<Transform>();

        public List<Transform> TransformList
        {
            get { return mTransforms; }
        }

        public void AddTransform(Transform transform)
        {
            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }
            if (!mTransforms.Contains(transform))
            {
                mTransforms.Add(transform);
            }
        }

        public void AddInputChannel(Transform transform, ChannelBase channel)
        {
            Check(transform, channel);
            if (transform.InputChannels.Count >= transform.InputCount)
            {
                throw new InvalidOperationException(transform.GetType().Name + " takes " + transform.InputCount + " input channel(s)");
            }
            transform.InputChannels.Add(channel);
        }

        public void AddOutputChannel(Transform transform, ChannelTransform channel)
        {
            Check(transform, channel);
            if (transform.OutputChannels.Count >= transform.OutputCount)
            {
                throw new InvalidOperationException(transform.GetType().Name + " gives " + transform.OutputCount + " output channel(s)");
            }
            transform.OutputChannels.Add(channel);
        }

        private void Check(Transform transform, ChannelBase channel)
        {
            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }
            if (!mTransforms.Contains(transform))
            {
                throw new InvalidOperationException("The transform was not added to this manager");
            }
        }
    }
}
