using System;

namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// A cycle is the time the trigger is on: it starts at a rising edge and ends at the next
    /// falling edge. Cycles are resampled to 80 points, as the screens ask of onset cycles.
    /// </summary>
    public class OnOffCycleViewModel : CycleViewModel
    {
        private const int NormSize = 80;

        public OnOffCycleViewModel(Guid id, Guid sourceID, Guid refID, double sourceFreq, double refFreq, string modelName,
            float min, float max, int queueSize, float normalMin, float normalMax, float gain,
            string color, bool isTarget, float target)
            : base(id, sourceID, refID, sourceFreq, refFreq, modelName, NormSize, min, max, queueSize, normalMin, normalMax,
                  gain, color, isTarget, target)
        {
        }

        protected override bool IsCycleStart(bool previousOn, bool on)
        {
            return on && !previousOn;
        }

        protected override bool IsCycleEnd(bool previousOn, bool on)
        {
            return !on && previousOn;
        }
    }
}
