/*
 * Computes the root mean square of an array of samples.
 */
using System;

namespace TrignoAvantiAndroid.Util
{
    public class RMSGenerator
    {
        public RMSGenerator()
        {
        }


        public static double Calculate_MVC(double[] Data)
        {
            var rms = 0.0;
            for (var i = 0; i < Data.Length; i++)
            {
                rms += (Data[i] * Data[i]);
            }

            // Example: {3, 4} gives sqrt((9+16)/2), about 3.54; an empty array gives NaN.
            return Math.Sqrt(rms / (double)Data.Length);
        }
    }

}
