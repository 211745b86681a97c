// Stand-in for the sensor SDK's DelsysAPI.Events: the arguments of the scan, component and collection events.
using System;
using System.Collections.Generic;
using DelsysAPI.Components;
using DelsysAPI.Transforms;

namespace DelsysAPI.Events
{
    /// <summary>One batch of collected data: one TransformData per output channel, in output-index order.</summary>
    public partial class ComponentDataReadyEventArgs : EventArgs
    {
        internal ComponentDataReadyEventArgs(TransformData[] data)
        {
            Data = data;
        }

        public TransformData[] Data { get; private set; }
    }

    public partial class CollectionStartedEvent : EventArgs
    {
    }

    public partial class CollectionCompleteEvent : EventArgs
    {
    }

    /// <summary>The components a scan found, by id.</summary>
    public partial class ComponentScanCompletedEventArgs : EventArgs
    {
        internal ComponentScanCompletedEventArgs(Dictionary<Guid, Component> components)
        {
            ComponentDictionary = components;
        }

        public Dictionary<Guid, Component> ComponentDictionary { get; private set; }
    }

    public partial class ComponentAddedEventArgs : EventArgs
    {
    }

    public partial class ComponentLostEventArgs : EventArgs
    {
        internal ComponentLostEventArgs(Component component)
        {
            Component = component;
        }

        public Component Component { get; private set; }
    }

    public partial class ComponentRemovedEventArgs : EventArgs
    {
    }
}
