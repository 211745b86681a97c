/*
 * Subclasses PointF and keeps its own copies of x and y, which writeObject and readObject write
 * and read as a two-element float array.
 */
using System;
using Android.Graphics;
using Java.IO;

namespace TrignoAvantiAndroid.TrignoGraphics
{
    [Serializable]
    public class SerialiazblePointF : PointF
    {
        private static readonly long serialVersionUID = 1L;
        /// <summary>
        /// These fields are set only by the constructor and readObject, so later changes to the
        /// base point do not reach them.
        /// </summary>
        public float x;
        public float y;

        public SerialiazblePointF(float x, float y) : base(x, y)
        {
            this.x = x;
            this.y = y;
        }

        void writeObject(ObjectOutputStream output)
        {
            float[] values = new float[2];
            values[0] = x;
            values[1] = y;
            output.WriteObject(values);
        }

        void readObject(ObjectInputStream input)
        {
            var values = new float[2];
            // The cast throws if the stream does not hold a float array.
            values = (float[])input.ReadObject();
            x = values[0];
            y = values[1];
        }
    }
}
