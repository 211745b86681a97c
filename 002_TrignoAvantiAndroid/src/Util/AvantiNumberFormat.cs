/*
 * Derives an axis span: the lower bound is the current value floored, and the upper bound adds a
 * rounded range. Example: current 3.7, min 0.4 and max 10.2 give range 10 and bounds 3 and 13.
 */
using System;

namespace TrignoAvantiAndroid.Util
{
    public class AvantiNumberFormat
    {
        
        public static void NiceNumber(out float minNum, out float maxNum, out float range, float current, float max, float min)
        {
            range =   (float)( Math.Round(max - min));

            minNum = (float)(Math.Floor(current));
            maxNum = minNum + range;
            
        }

        /// <summary>
        /// When Lower/Higher threshold used
        /// </summary>
        public static void NiceNumber(out float minNum, out float maxNum, ref float range, float current)
        {
            // The rounded value is written back through ref to the caller's variable.
            range =  (float)(Math.Round(range));
            minNum = (float)(Math.Floor(current));
            maxNum = minNum + range;
        }
    }

}
