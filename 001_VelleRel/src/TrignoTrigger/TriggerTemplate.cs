using System;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// One rule of a TriggerManager: the source channel with index SourceIndex is cut into cycles by
    /// the trigger with index TriggerIndex, of the given type on the given channel.
    /// </summary>
    [Serializable]
    public class TriggerTemplate
    {
        public TrignoTriggerType? TriggerType { get; set; }

        public TransformChannelTypes SourceChannelType { get; set; }

        public TransformChannelTypes? TriggerChannelType { get; set; }

        public int SourceIndex { get; set; }

        public int TriggerIndex { get; set; }
    }
}
