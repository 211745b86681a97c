/*
 * Marker with no data, for fields; TransformChannelTypes puts it on RMS and the six acc and gyro
 * members.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AvantiAttribute:Attribute
    {
        public AvantiAttribute()
        {
        }
    }
}
