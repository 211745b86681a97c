/*
 * Marker with no data, for fields; in TransformChannelTypes only the RMS member carries it.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsage(AttributeTargets.Field)]
    public class RmsAttribute:Attribute
    {
        public RmsAttribute()
        {
        }
    }
}
