using System;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// Cycles run from one rising edge of the trigger to the next: each rising edge ends the open
    /// cycle and starts the next one.
    /// </summary>
    public class OnSetCycleViewModel : CycleViewModel
    {
        public OnSetCycleViewModel(Guid id, Guid sourceID, Guid refID, double sourceFreq, double refFreq, string modelName,
            int normSize, float min, float max, int queueSize, float normalMin, float normalMax, float gain,
            string color, bool isTarget, float target)
            : base(id, sourceID, refID, sourceFreq, refFreq, modelName, normSize, min, max, queueSize, normalMin, normalMax,
                  gain, color, isTarget, target)
        {
        }

        protected override bool IsCycleStart(bool previousOn, bool on)
        {
            return on && !previousOn;
        }

        protected override bool IsCycleEnd(bool previousOn, bool on)
        {
            return on && !previousOn;
        }
    }
}
