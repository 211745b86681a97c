using System;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// Start and end time of one cycle found in a recording.
    /// </summary>
    public class OnCycleRange
    {
        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public OnCycleRange(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }
    }
}
