/*
 * Event data for the end of a data marker: marker and sensor Guids, start and end positions and a
 * list of averaged points, all set once by the constructor.
 */
using System;
using System.Collections.Generic;
using VelleRel.TrignoSummary;

namespace VelleRel.TrignoSummaryEvent
{
    public class DataMarkerStopEventArgs : EventArgs
    {
        public double StartPoint
        {
            get;
            private set;
        }

        public double EndPoint
        {
            get;
            private set;
        }

        public Guid ID
        {
            get;
            private set;
        }

        public List<SummaryDataPoint> AverageData
        {
            get;
            private set;
        }

        public Guid SensorID
        {
            get;
            private set;
        }

        public DataMarkerStopEventArgs(Guid id, Guid sensorid, double start, double end, List<SummaryDataPoint> list)
        {
            this.ID = id;
            this.SensorID = sensorid;
            StartPoint = start;
            EndPoint = end;
            // Stores the list reference, so later changes to that list are seen through
            // AverageData.
            AverageData = list;
        }
    }
}
