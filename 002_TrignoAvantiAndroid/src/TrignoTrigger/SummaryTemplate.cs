/*
 * Named, serializable bundle holding a TriggerManager, two trigger lists and two SensorInfo lists;
 * it carries data only.
 */
using System;
using System.Collections.Generic;
using VelleRel.TrignoTrigger;

namespace TrignoAvantiAndroid.TrignoTrigger
{
    [Serializable]

    public class SummaryTemplate
    {

        public string _Name { get; set; }
        public TriggerManager _TriggerManager { get; set; }
        public List<TriggerListItem> _TriggerList { get; set; }
        public List<TrignoTriggerInfo> _TriggerInfoList { get; set; }
        public List<SensorInfo> _SensorInfoList { get; set; }
        public List<SensorInfo> _BodySensorInfoList { get; set; }
        /// <summary>
        /// Gives every member a fresh empty instance, so a new template needs no null checks; the
        /// public setters can still replace them.
        /// </summary>
        public SummaryTemplate()
        {
            _TriggerManager = new TriggerManager();
            _TriggerList = new List<TriggerListItem>();
            _TriggerInfoList = new List<TrignoTriggerInfo>();
            _BodySensorInfoList = new List<SensorInfo>();
            _SensorInfoList = new List<SensorInfo>();
        }
    }
}
