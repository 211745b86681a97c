// Stand-in for the sensor SDK's DelsysAPI.Utils.SelectionState: the selection state of a found sensor.
// The app spells the selected state several ways; each spelling names the same state.
namespace DelsysAPI.Utils
{
    public enum SelectionState
    {
        /// <summary>Found by the last scan, not yet selected.</summary>
        Unpaired = 0,

        /// <summary>Deselected after having been selected.</summary>
        Available = 1,

        /// <summary>Selected: it streams when the pipeline runs.</summary>
        Selected = 2,
        Active = Selected,
        Locked = Selected,
        Allocated = Selected,
        ComponentSelected = Selected
    }
}
