// Stand-in for the sensor SDK's DelsysAPI.Contracts: the sensor manager and the transform manager of a pipeline.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DelsysAPI.Channels;
using DelsysAPI.Channels.Transform;
using DelsysAPI.Components.TrignoBT;
using DelsysAPI.Events;
using DelsysAPI.Transforms;
using DelsysAPI.Utils.TrignoBt;

namespace DelsysAPI.Contracts
{
    /// <summary>The sensors a pipeline's scans found, and the commands sent to them.</summary>
    public partial interface ITrignoBtManager
    {
        /// <summary>The sensors found by the last scan (a copy, in scan order).</summary>
        List<SensorTrignoBt> Components { get; }

        TrignoBTConfig Configuration { get; set; }

        /// <summary>Longest time a scan may take, in milliseconds.</summary>
        int ScanTimeout { get; }

        event EventHandler<ComponentAddedEventArgs> ComponentAdded;

        event EventHandler<ComponentLostEventArgs> ComponentLost;

        event EventHandler<ComponentRemovedEventArgs> ComponentRemoved;

        event EventHandler<ComponentScanCompletedEventArgs> ComponentScanComplete;

        Task<bool> SelectComponentAsync(SensorTrignoBt component);

        Task<bool> DeselectComponentAsync(SensorTrignoBt component);

        /// <summary>Asks the sensor to show itself (blink) until it is set idle.</summary>
        Task<bool> IdentifyComponentAsync(SensorTrignoBt component);

        Task<bool> IdleComponentAsync(SensorTrignoBt component);

        Task<bool> DisconnectComponentAsync(SensorTrignoBt component);

        /// <summary>Battery level from 0 to 1, or null when the sensor does not answer.</summary>
        Task<float?> QueryBatteryComponentAsync(SensorTrignoBt component);
    }

    /// <summary>The transforms a pipeline runs, with their input and output channels.</summary>
    public partial interface ITransformManager
    {
        List<Transform> TransformList { get; }

        void AddTransform(Transform transform);

        void AddInputChannel(Transform transform, ChannelBase channel);

        void AddOutputChannel(Transform transform, ChannelTransform channel);
    }
}
