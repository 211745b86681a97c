using System;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// One channel shown in a summary: the sensor and channel it reads and the trigger that cuts it
    /// into cycles. SourceChannelIndex is the channel's place in the template (the trigger's own
    /// channel is 0); it is written to the recording so the summary can pair channels again.
    /// </summary>
    [Serializable]
    public class TriggerListItem
    {
        public TransformChannelTypes? InputChannelType { get; set; }

        public Guid InputSensorID { get; set; }

        public int SourceChannelIndex { get; set; }

        public string SensorType { get; set; }

        public TrignoTriggerInfo TrignoTriggerInfo { get; set; }

        public TriggerListItem()
        {
            TrignoTriggerInfo = new TrignoTriggerInfo();
        }
    }
}
