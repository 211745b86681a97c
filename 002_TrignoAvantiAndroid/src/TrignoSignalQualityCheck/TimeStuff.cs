using System;
using System.Globalization;
using System.Xml.Serialization;

namespace TrignoAvantiAndroid.TrignoSignalQualityCheck
{
    #region TimeImagerInfo
    /// <summary>
    /// Holds a sample rate in samples per second and the start time that sample zero maps to.
    /// </summary>
    public class TimeImagerInfo
    {
        private TimeImagerInfo()
        {
        }

        public TimeImagerInfo(double inSampleRate, DateTime inInitialTime)
        {
            this.mSampleRate = inSampleRate;
            this.mInitialTime = inInitialTime;
        }

        public TimeImagerInfo(double inSampleRate)
        {
            this.mSampleRate = inSampleRate;
            // DateTime.MinValue has zero ticks, so times computed from this info count from the
            // start of year 1.
            this.mInitialTime = DateTime.MinValue;  // Not initialized
        }

        public double SampleRate
        {
            get { return mSampleRate; }
        }

        public DateTime InitialTime
        {
            get { return mInitialTime; }
        }

        private double mSampleRate;   // Samples Per Second
        private DateTime mInitialTime;

    }
    #endregion

    #region SampleTime

    /// <summary>
    /// Class to identify a sample number.
    /// I have used these in several projects where I wanted to differentiate between regular ints and longs, and sample time
    /// </summary>
    [Serializable]
    public struct SampleTime : IComparable<SampleTime>
    {
        #region Static constructor items
        public static SampleTime One = new SampleTime(1);
        public static SampleTime MinusOne = new SampleTime(-1);
        public static SampleTime Zero = new SampleTime(0);
        #endregion

        //Intentionally set to be public to work around serialization problem by the app. For some reason making a property
        //doesn't work. This fixes it
        [XmlElement("TimeAsLong")]
        public long mInt;

        public SampleTime(long inInitialSampleNumber)
        {
            mInt = inInitialSampleNumber;
        }

        public SampleTime(int inInitialSampleNumber)
        {
            mInt = inInitialSampleNumber;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public SampleTime(SampleTime inSsampleTime)
        {
            mInt = inSsampleTime.mInt;
        }

        public SampleTime(double inSampleTime)
        {
            // Doubles are rounded to the nearest sample rather than truncated.
            mInt = SQUtilities.RoundL(inSampleTime);
        }



        /// <summary>
        /// Given a TimeImagerInfo, Create a sampletime object
        /// </summary>
        public SampleTime(TimeImagerInfo inTimeImagerInfo)
        {
            // DateTime ticks are 100 ns, so dividing by 1e7 gives seconds; e.g. 2 s of ticks at
            // 1000 Hz gives sample 2000.
            double seconds = ((double)inTimeImagerInfo.InitialTime.Ticks) / 10000000.0f;
            this.mInt = SQUtilities.RoundL(seconds * inTimeImagerInfo.SampleRate);
        }

        /// <summary>
        /// Given a TimeImagerInfo, and a number of seconds, Create a sampletime object
        /// </summary>
        public SampleTime(TimeImagerInfo inTimeImagerInfo, double inSeconds)
        {
            this.mInt = SQUtilities.RoundL(inSeconds * inTimeImagerInfo.SampleRate);
        }

        /// <summary>
        /// Resamples a sample number between rates: sample 300 at 150 Hz is 2 s, which is sample
        /// 4000 at 2000 Hz.
        /// </summary>
        public SampleTime(long inFromSampleNumber, TimeImagerInfo inFromTII, TimeImagerInfo inToTII)
        {
            double seconds = ((double)inFromSampleNumber) / inFromTII.SampleRate;
            this.mInt = SQUtilities.RoundL(seconds * inToTII.SampleRate);
        }

        /// <summary>
        /// Explicit conversion to an int
        /// </summary>
        public static explicit operator int(SampleTime inSampleTime)
        {
            // Narrowing cast; values beyond int range wrap silently in an unchecked context.
            return (int)inSampleTime.mInt;
        }

        /// <summary>
        /// Implicit converstion to a long
        /// </summary>
        public static implicit operator long(SampleTime inSampleTime)
        {
            return (long)inSampleTime.mInt;
        }

        /// <summary>
        /// Implicit converstion to a double
        /// </summary>
        public static implicit operator double(SampleTime inSampleTime)
        {
            return (double)inSampleTime.mInt;
        }

        #region Operators

        /// <summary>
        /// Addition
        /// </summary>
        public static SampleTime operator +(SampleTime a, SampleTime b)
        {
            return new SampleTime(a.mInt + b.mInt);
        }

        public static SampleTime operator +(SampleTime a, int b)
        {
            return new SampleTime(a.mInt + b);
        }

        /// <summary>
        /// Subtraction
        /// </summary>
        public static SampleTime operator -(SampleTime a, SampleTime b)
        {
            return new SampleTime(a.mInt - b.mInt);
        }

        /// <summary>
        /// Division - For computing length into search 
        /// </summary>
        public static SampleTime operator /(SampleTime a, SampleTime b)
        {
            // Integer division truncates toward zero, and a zero divisor throws
            // DivideByZeroException.
            return new SampleTime(a.mInt / b.mInt);
        }

        /// <summary>
        /// Multiplication
        /// </summary>
        public static SampleTime operator *(SampleTime a, SampleTime b)
        {
            return new SampleTime(a.mInt * b.mInt);
        }

        /// <summary>
        /// Multiplication
        /// </summary>
        public static SampleTime operator *(SampleTime a, double b)
        {
            // Goes through double and rounds, so large sample numbers may lose precision beyond
            // 2^53.
            return new SampleTime((double)a * b);
        }

        /// <summary>
        /// Division
        /// </summary>
        public static SampleTime operator /(SampleTime a, double b)
        {
            return new SampleTime((double)a / b);
        }

        /// <summary>
        /// Max
        /// </summary>
        public static SampleTime Max(SampleTime a, SampleTime b)
        {
            return new SampleTime(Math.Max(a.mInt, b.mInt));
        }

        /// <summary>
        /// Min
        /// </summary>
        public static SampleTime Min(SampleTime a, SampleTime b)
        {
            return new SampleTime(Math.Min(a.mInt, b.mInt));
        }

        /// <summary>
        /// Abs
        /// </summary>
        public static SampleTime Abs(SampleTime a)
        {
            if (a < Zero)
            {
                return new SampleTime(-1d * a.mInt);
            }
            return a;
        }


        /// <summary>
        /// Overloaded less than operator
        /// </summary>
        public static bool operator <(SampleTime a, SampleTime b)
        {
            return a.mInt < b.mInt;
        }

        /// <summary>
        /// Overloaded greater than operator
        /// </summary>
        public static bool operator >(SampleTime a, SampleTime b)
        {
            return a.mInt > b.mInt;
        }

        /// <summary>
        /// Equality
        /// </summary>
        // Null check is a standard C# practice
        public static bool operator ==(SampleTime a, SampleTime b)
        {
            // SampleTime is a struct, so both operands are boxed separately and these checks never
            // succeed; the result always comes from comparing mInt.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return a.mInt == b.mInt;
        }

        /// <summary>
        /// Equality
        /// </summary>
        public static bool operator !=(SampleTime a, SampleTime b)
        {
            return a.mInt != b.mInt;
        }

        /// <summary>
        /// Greater than or equal
        /// </summary>
        public static bool operator >=(SampleTime a, SampleTime b)
        {
            return a.mInt >= b.mInt;
        }

        /// <summary>
        /// less than or equal to
        /// </summary>
        public static bool operator <=(SampleTime a, SampleTime b)
        {
            return a.mInt <= b.mInt;
        }
        #endregion

        /// <summary>
        /// Needed to implement this for IComparable
        /// </summary>
        /// <returns>An indication of relative order</returns>
        public int CompareTo(SampleTime inOtherObj)
        {
            // Orders purely by sample number, matching the comparison operators.
            if (this > inOtherObj)
            {
                return 1;
            }
            else if (this == inOtherObj)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        public double ToSeconds(TimeImagerInfo inTII)
        {
            double seconds = 0.0f;
            // A zero sample rate gives infinity or NaN rather than an exception.
            seconds = ((double)mInt) / inTII.SampleRate;
            return seconds;
        }

        public double ToMilliseconds(TimeImagerInfo inTII)
        {
            return this.ToSeconds(inTII) * 1000.0f;
        }

        /// <summary>
        /// Only works for positive time data.
        /// </summary>
        public System.DateTime ToDateTime(TimeImagerInfo inTII)
        {
            // The result is the start time plus the sample offset; e.g. sample 500 at 1000 Hz adds
            // 0.5 s, i.e. 5,000,000 ticks.
            DateTime currentTimeInfo = new DateTime(inTII.InitialTime.Ticks);
            double seconds = ((double)mInt) / inTII.SampleRate;
            long deltaTicks = (long)((double)seconds * 10000000.0f);
            currentTimeInfo = new DateTime(currentTimeInfo.Ticks + deltaTicks);
            return currentTimeInfo;
        }

        public override string ToString()
        {
            return mInt.ToString();
        }

        public string ToString(TimeImagerInfo inTii)
        {
            DateTime currentTime = this.ToDateTime(inTii);
            // A new DateTimeFormatInfo is culture-invariant, so the text does not follow device
            // locale; milliseconds are appended as ".fff".
            DateTimeFormatInfo dfi = new DateTimeFormatInfo();
            string fmtstr = dfi.LongTimePattern + ".fff";
            string timestr = currentTime.ToString(fmtstr, dfi);
            return timestr;
        }

        /// <summary>
        /// Enum for the option of displaying or parsing a sample time
        /// </summary>
        public enum SampleTimeDisplayFormat
        {
            TimeOfDay = 0,
            SampleNumber = 1,      // Will display the data as a number
            Seconds = 2,      // Will display the data in numbers of seconds only
            SecondsShort = 3,      // Will display data short seconds                     
            Milliseconds = 4,      // Will display the data in milliseconds
            Minutes = 5       // Will display the data in DateTime formate using Hours, then minutes, then seconds 
        }

        /// <summary>
        /// For display purposes, Let the programmer determine the format they want to use
        /// </summary>
        public static string FormatTimeString(SampleTime inTime, TimeImagerInfo inTii, SampleTimeDisplayFormat inFormat)
        {
            string strTime = "?";

            switch (inFormat)
            {
                case SampleTimeDisplayFormat.TimeOfDay:
                    strTime = inTime.ToString(inTii);
                    break;
                case SampleTimeDisplayFormat.Seconds:
                    strTime = inTime.ToSeconds(inTii).ToString("####0.0#s");
                    break;
                case SampleTimeDisplayFormat.SecondsShort:
                    strTime = inTime.ToSeconds(inTii).ToString("####0 s");
                    break;
                case SampleTimeDisplayFormat.Milliseconds:
                    double SampleRate = inTii.SampleRate;

                    // More decimal places are shown as the rate rises so a single sample step
                    // stays visible, e.g. 20000 Hz uses two decimals for 0.05 ms steps.
                    if (SampleRate < 10000)
                    {
                        strTime = inTime.ToMilliseconds(inTii).ToString("###00.0ms");
                    }
                    else if (SampleRate < 100000)
                    {
                        strTime = inTime.ToMilliseconds(inTii).ToString("###00.00ms");
                    }
                    else if (SampleRate < 1000000)
                    {
                        strTime = inTime.ToMilliseconds(inTii).ToString("###00.000ms");
                    }
                    else
                    {
                        strTime = inTime.ToMilliseconds(inTii).ToString("###00.0000ms");
                    }

                    break;
                case SampleTimeDisplayFormat.Minutes:
                    // Uses a zero start time so the text is elapsed time rather than time of day.
                    strTime = (inTime.ToString(new TimeImagerInfo(inTii.SampleRate, new DateTime(0))));
                    break;
                default:
                    // SampleNumber and unknown values fall back to the plain sample number.
                    strTime = inTime.ToString();
                    break;
            }

            return strTime;
        }

        #region Parsing
        public static SampleTime Parse(string inString)
        {
            // Accepts only a plain integer; long.Parse throws on text in any display format.
            long longValue = long.Parse(inString);
            return new SampleTime(longValue);
        }

        public static SampleTime Parse(string inString, TimeImagerInfo inTII,
            SampleTimeDisplayFormat inFormat)
        {
            throw new Exception("Not tested yet");
        }
        #endregion
    }

    #endregion
}
