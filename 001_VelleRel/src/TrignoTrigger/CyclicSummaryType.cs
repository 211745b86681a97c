using System;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Members take values by order, so reordering changes what stored values mean.
    /// </summary>
    [Serializable]
    public enum CyclicSummaryType
    {
        OnOffCycle,
        OnSetCycle,
    }
}
