using System;
using System.Collections.Generic;

namespace VelleRel.TrignoTransform
{
    /// <summary>
    /// What the app knows about one transform class of the sensor library: its full name, its type,
    /// its fields and the parameters of its constructor (name to type).
    /// </summary>
    public class TransformInfo
    {
        public string ClassName { get; set; }

        public Type ClassType { get; set; }

        public Dictionary<string, Type> Fields { get; private set; }

        public Dictionary<string, Type> ConstructorValues { get; private set; }

        public TransformInfo()
        {
            Fields = new Dictionary<string, Type>();
            ConstructorValues = new Dictionary<string, Type>();
        }
    }
}
