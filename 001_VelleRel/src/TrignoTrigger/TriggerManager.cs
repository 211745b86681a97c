using System;
using System.Collections.Generic;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// The trigger rules of a summary; written beside a recording as its ".config" (JSON) so the
    /// summary screen can cut the recorded channels the same way.
    /// </summary>
    [Serializable]
    public class TriggerManager
    {
        public CyclicSummaryType SummaryType { get; set; }

        public List<TriggerTemplate> TriggerMap { get; set; }

        public TriggerManager()
        {
            TriggerMap = new List<TriggerTemplate>();
        }
    }
}
