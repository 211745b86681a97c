using System;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// One trigger of a summary template: which sensor and channel it watches, how it fires and at
    /// what threshold. TriggerIndex links it to the TriggerTemplate and TriggerListItem entries that
    /// are cut by it. Type and channel stay null until the user has picked them.
    /// </summary>
    [Serializable]
    public class TrignoTriggerInfo
    {
        public int TriggerIndex { get; set; }

        public TrignoTriggerType? TriggerType { get; set; }

        public Guid TriggerSensorID { get; set; }

        /// <summary>
        /// Type code of the trigger sensor, e.g. "14"; lets a template find a connected sensor of the
        /// same type when the stored one is missing.
        /// </summary>
        public string SensorType { get; set; }

        public TransformChannelTypes? TriggerChannelType { get; set; }

        /// <summary>
        /// In the channel's own unit (V for RMS, g for acc, dps for gyro).
        /// </summary>
        public float Threshold { get; set; }

        /// <summary>
        /// Shortest time in seconds the signal must stay over the threshold to count; 0 counts
        /// every crossing.
        /// </summary>
        public float MinWindowInSec { get; set; }
    }
}
