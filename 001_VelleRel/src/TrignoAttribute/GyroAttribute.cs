/*
 * Marker with no data, for fields; TransformChannelTypes puts it on Gyro_X, Gyro_Y and Gyro_Z.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsage(AttributeTargets.Field)]
    public class GyroAttribute:Attribute
    {
        public GyroAttribute()
        {
        }
    }
}
