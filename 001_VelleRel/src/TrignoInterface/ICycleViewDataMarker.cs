/*
 * Contract for types that announce when a data marker starts and when it stops; the stop event
 * also carries averaged points.
 */
using VelleRel.TrignoSummaryEvent;
using System;

namespace VelleRel.TrignoInterface
{
    interface ICycleViewDataMarker
    {
        event EventHandler<DataMarkerStopEventArgs> DataMarkerStop;
        event EventHandler<DataMarkerStartEventArgs> DataMarkerStart;
    }
}
