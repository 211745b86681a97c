/*
 * Subclasses Matrix so that writeObject and readObject can store its nine values from GetValues
 * and restore them with SetValues.
 */
using System;
using Android.Graphics;
using Java.IO;

namespace TrignoAvantiAndroid.TrignoGraphics
{
    [Serializable]
    public class SerializableMatrix : Matrix
    {
        static readonly long serialVersionUID;

        void writeObject(ObjectOutputStream output)
        {
            float[] values = new float[9];
            this.GetValues(values);
            output.WriteObject(values);
        }
        void readObject(ObjectInputStream input)
        {
            // The stream must hold a float array with nine values for SetValues to rebuild the
            // matrix.
            var values = new float[9];
            values = (float[])input.ReadObject();
            this.SetValues(values);
        }
    }
}
