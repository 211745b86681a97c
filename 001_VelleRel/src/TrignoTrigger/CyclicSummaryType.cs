using System;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Members take values by order, so reordering changes what stored values mean.
    /// An on/off cycle runs from the trigger going on to it going off and is shown as a shaded
    /// span (DateTimeStamp); an onset cycle runs from one rising trigger edge to the next and is
    /// shown as a line at each start (TimerStamp). The cyclic, customized and body-map screens all
    /// cut onset cycles.
    /// </summary>
    [Serializable]
    public enum CyclicSummaryType
    {
        OnOffCycle,
        DateTimeStamp = OnOffCycle,
        OnSetCycle,
        TimerStamp = OnSetCycle,
        Constant = OnSetCycle,
        BufferDownloadSummary = OnSetCycle,
        ContinuousCyclic = OnSetCycle,
    }
}
