// Stand-in for the sensor SDK's DelsysAPI.Components.Component: a device found by a scan, with its id and
// selection state.
using System;
using DelsysAPI.Utils;

namespace DelsysAPI.Components
{
    public abstract partial class Component
    {
        protected Component(Guid id, string name)
        {
            Id = id;
            Name = name;
            State = SelectionState.Unpaired;
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }

        public SelectionState State { get; internal set; }
    }
}
