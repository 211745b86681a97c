/*
 * Static helpers: a native call that computes RMS, mean, minimum, maximum and AC RMS for a float
 * array, rounding to long, and a generic clamp.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

namespace TrignoAvantiAndroid.TrignoSignalQualityCheck
{
    public class SQUtilities
	{

        /// <summary>
        /// Uses the cdecl calling convention; the native library must be loadable at run time, or
        /// the first call fails.
        /// </summary>
        [DllImport("NativeEW4Support.dll", EntryPoint = "FastSignalCharacteristics", CallingConvention = CallingConvention.Cdecl)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void FastSignalCharacteristics(float [] pfData, int dataLength, bool bUseSSE, out float rms, out float avg, out float min, out float max, out float ac_rms);

        /// <summary>
        /// Math.Round rounds midpoints to the even number, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public static long RoundL(double d)
		{
			return (long) (Math.Round(d));
		}

		/// <summary>
		/// The low limit is checked first. For example, Clamp(15, 0, 10) returns 10 and Clamp(-3,
		/// 0, 10) returns 0.
		/// </summary>
		public static T Clamp<T>(T theValue, T lowLimit, T hiLimit) where T :IComparable<T>
		{
            if (theValue.CompareTo(lowLimit) < 0) {
                return lowLimit;
            }
            if (theValue.CompareTo(hiLimit) > 0) {
                return hiLimit;
            }
            return theValue;
		}
    }
}
