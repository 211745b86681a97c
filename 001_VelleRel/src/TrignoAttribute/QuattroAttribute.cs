/*
 * Marker with no data, for fields; TransformChannelTypes puts it on RMS_1 to RMS_4 and on the acc
 * and gyro members.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsage(AttributeTargets.Field)]
    public class QuattroAttribute:Attribute
    {
        public QuattroAttribute()
        {
        }
    }
}
