/*
 * Event data for the start of a data marker: marker and sensor Guids plus a start position, all
 * set once by the constructor and read-only afterwards.
 */
using System;

namespace VelleRel.TrignoSummaryEvent
{
    public class DataMarkerStartEventArgs : EventArgs
    {
        public double StartPoint
        {
            get;
            private set;
        }

        public Guid ID
        {
            get;
            private set;
        }

        public Guid SensorID
        {
            get;
            private set;
        }

        public DataMarkerStartEventArgs(Guid id, Guid sensorid, double start)
        {
            this.ID = id;
            this.SensorID = sensorid;
            StartPoint = start;
        }
    }
}
