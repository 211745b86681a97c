/*
 * Defines three parameterless marker attributes that are valid only on fields and hold no data, so
 * their only meaning is whether a field carries them.
 */
using System;

namespace VelleRel.TrignoAttribute
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AnalogAdapterAttribute : Attribute
    {
        public AnalogAdapterAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class DoubleMiniAttribute : Attribute
    {
        public DoubleMiniAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class FSRAttribute : Attribute
    {
        public FSRAttribute() { }
    }
}
