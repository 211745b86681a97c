using Android.Content;
using Android.Media;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace TrignoAvantiAndroid.Util
{
    //this class contains other methodes which can help to simplify other classes.
    public static class StringUtils
    {
        // 0.00 formar used in EMG summary
        public static string DoFormat2Dig(double myNumber)
        {
            // Formats with two decimals, e.g. 3.456 gives "3.46", while 3.001 rounds to "3.00" and
            // is returned as "3" instead.
            var s = string.Format("{0:0.00}", myNumber);
            // Only an all-zero fraction is trimmed; 3.10 stays "3.10" rather than "3.1".
            if (s.EndsWith("00"))
            {
                // Math.Round uses banker's rounding, so a value such as 2.5 that formats as "2.50"
                // does not end in "00" and never reaches this path; values like 2.999 give "3.00"
                // and round to 3.
                return ((int)Math.Round(myNumber)).ToString();
            }
            else
            {
                return s;
            }
        }
        // 0.0000 format used in Accelerator and Gyro
        public static string DoFormat4Dig(this double myNumber)
        {
            // Same rule as DoFormat2Dig with four decimals, e.g. 0.12345 gives "0.1235", while
            // 0.00001 gives "0.0000" and is returned as "0".
            var s = string.Format("{0:0.0000}", myNumber);
            if (s.EndsWith("0000"))
            {
                return ((int)Math.Round(myNumber)).ToString();
            }
            else
            {
                return s;
            }
        }


        private static string FindKey(string key, string source)
        {
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            // The key is inserted into the pattern unescaped, so regex metacharacters in it change
            // the match.
            MatchCollection values = Regex.Matches(source, "(?<key>" + key + "):(.+?),", RegexOptions.IgnoreCase);
            // Returns the text of the first group that matched the key before a colon, or an empty
            // string when there is no match.
            return (Regex.Match(source, "(?<key>" + key + "):").Groups[1].Value);


        }
        private static string[] keys = { "ACC", "GYRO" };
        private static void FindKeys(IEnumerable<string> keywords, string source)
        {
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

            // Keywords are joined as regex alternatives, e.g. {"ACC","GYRO"} gives "ACC|GYRO";
            // they are not escaped.
            string keyregex = string.Join("|", keywords.ToArray());
            MatchCollection keymatches = Regex.Matches(source, "(?<key>" + keyregex + "):", RegexOptions.IgnoreCase);
            foreach (Match keymatch in keymatches)
            {
                String keyword = keymatch.Groups["key"].ToString();
                // Each value runs from just after "KEY:" up to the start of the next key, or the
                // end of the source for the last key.
                int begin = keymatch.Index + keymatch.Length;
                Match nextKey = keymatch.NextMatch();
                int end = nextKey.Success ? nextKey.Index : source.Length;
                // Dictionary.Add throws on a repeated key, so a source containing the same key
                // twice throws here; keys are compared with their case as matched.
                keyValuePairs.Add(keyword, source.Substring(begin, end - begin));
            }

            foreach (var keyvalue in keyValuePairs)
            {
                Console.WriteLine("Key={0}, Value={1}", keyvalue.Key, keyvalue.Value);
            }
        }

        public static Java.Util.Calendar ConvertToCalendar(this DateTime date)
        {
            var cal = Java.Util.Calendar.Instance;
            // Java Calendar months are zero-based, hence Month - 1. Milliseconds are not set and
            // keep whatever value the current instance carries.
            cal.Set(date.Year, date.Month - 1, date.Day, date.Hour, date.Minute, date.Second);
            return cal;
        }
        // Convert unix time to net date time
        public static DateTime FromUnixTime(long unixTimeMillis, TimeSpan ts)
        {
            var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The result is UTC minus ts, e.g. 0 ms with ts of 2 hours gives 1969-12-31 22:00 UTC.
            return date.AddMilliseconds(unixTimeMillis).Subtract(ts);
        }

        public static DateTime FromUndefinedTime(long unixTimeMillis)
        {
            // Unspecified kind, so later ToLocalTime or ToUniversalTime calls treat the result as
            // local time.
            var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            return date.AddMilliseconds(unixTimeMillis);
        }
        //Convert date time to java native date
        public static Java.Util.Date DateTimeToNativeDate(DateTime date)
        {
            // The time is converted to UTC and measured against the UTC epoch, giving true epoch
            // milliseconds.
            long milliseconds = (long)(date.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
            var myDate = new Java.Util.Date(milliseconds);
            return myDate;
        }
        // Folds a time difference read off a 12-hour clock (labels with no AM/PM) into one 12-hour
        // cycle, so a time past the 12 o'clock wrap counts on from the offset instead of going
        // negative.
        public static TimeSpan WithinTwelveHours(TimeSpan span)
        {
            long halfDay = TimeSpan.FromHours(12).Ticks;
            return TimeSpan.FromTicks(((span.Ticks % halfDay) + halfDay) % halfDay);
        }
        // conver java native date to date time
        public static DateTime NativeDateToDateTime(Java.Util.Date date)
        {
            long milliseconds = date.Time;
            // The result is in UTC.
            DateTime myDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Add(TimeSpan.FromMilliseconds(milliseconds));

            return myDateTime;
        }

        //used to get descriptions of a enum
        /// <summary>
        /// Get description presented in Description attribute of
        /// corresponding enum type.
        /// </summary>
        /// <param name="value">Enum item</param>
        /// <returns>Description string</returns>
        public static string GetDescription(this Enum value)
        {
            // Takes the first DescriptionAttribute on the enum field, or the enum name when there
            // is none. For a value that has no named member, GetField returns null and this
            // throws.
            return value.GetType().GetField(value.ToString())
                .GetCustomAttributes(false)
                .Where(a => a is DescriptionAttribute)
                .FirstOrDefault() is DescriptionAttribute attribute
                ? attribute.Description
                : value.ToString();
        }
        /// <summary>
        /// Extension method to return a enum value description.
        /// </summary>
        /// <param name="enumerationValue">Enum item > T</param>
        /// <returns>Description string</returns>
        public static string GetDescription<T>(this object enumerationValue)
            where T : struct
        {
            Type type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            var memberInfo = type.GetMember(enumerationValue.ToString());
            // For an unnamed value ToString gives a number, no member is found, and the numeric
            // string is returned.
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attributes != null && attributes.Length > 0)
                {
                    //Pull out the description value
                    return ((DescriptionAttribute)attributes[0]).Description;
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();
        }
        /// <summary>
        /// Get enum value from corresponding string value
        /// </summary>
        /// <typeparam name="T">Enum</typeparam>
        /// <param name="description">Corresponding description</param>
        /// <returns></returns>
        public static T GetEnumValueFromDescription<T>(this string description)
        {
            var type = typeof(T);
            if (!type.IsEnum) throw new ArgumentException();
            var fields = type.GetFields();
            // SingleOrDefault throws when two members share the same description; no match returns
            // default(T), which is the zero value of the enum.
            var field = fields
                            .SelectMany(f => f.GetCustomAttributes(
                                typeof(DescriptionAttribute), false), (
                                    f, a) => new { Field = f, Att = a })
                            .Where(a => ((DescriptionAttribute)a.Att)
                                .Description == description).SingleOrDefault();
            return field == null ? default(T) : (T)field.Field.GetRawConstantValue();
        }
        /// <summary>
        /// Get all strings corresponding to given enum item.
        /// </summary>
        /// <param name="type">Input enumeration</param>
        /// <returns>An IEnumerable of corresponding strings </returns>
        public static IEnumerable<string> GetDescriptions(Type type)
        {
            List<string> descs = new List<string>();
            var names = Enum.GetNames(type);
            foreach (var name in names)
            {
                var field = type.GetField(name);
                var fds = field.GetCustomAttributes(typeof(DescriptionAttribute),
                    true);
                foreach (DescriptionAttribute fd in fds)
                {
                    descs.Add(fd.Description);
                }
            }
            return descs;
        }
        /// <summary>
        /// Find enums which contain explicit type of attribute.
        /// </summary>
        /// <typeparam name="TEnum">Enum to be check</typeparam>
        /// <typeparam name="TAttribute">Attribute class</typeparam>
        /// <returns>Enums contain given attribute.</returns>
        public static IEnumerable<TEnum> FilterEnumWithAttributeOf<TEnum, TAttribute>() 
            where TEnum : struct
            where TAttribute : class
        {
            
            // Public static fields of an enum are its members, so this yields each member carrying
            // TAttribute. The sequence is lazy and reruns the reflection on each enumeration.
            foreach (var field in typeof(TEnum).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy))
            {
                if (field.GetCustomAttributes(typeof(TAttribute), false).Length > 0)
                {
                      yield return (TEnum)field.GetValue(null);
                }
            }

           
        }

        /// <summary>
        /// Return if current enum is marked by attribute
        /// </summary>
        /// <typeparam name="TAttribute">Attribute</typeparam>
        /// <param name="enumerationValue">Enum item</param>
        /// <returns></returns>
        public static bool IsEnumContainAttribute<TAttribute>(this object enumerationValue)
            where TAttribute : class
        {
            Type type = enumerationValue.GetType();
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find the given attribute on the enum member
            var memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attributes = memberInfo[0].GetCustomAttributes(typeof(TAttribute), false);

                if (attributes != null && attributes.Length > 0)
                {
                    return true;
                }
            }
            //If we have no such attribute, return false
            return false;
        }

        /// <summary>
        /// Find enums which contain explicit type of attribute.
        /// </summary>
        /// <typeparam name="TEnum">Enum to be check</typeparam>
        /// <typeparam name="TAttribute">Attribute class</typeparam>
        /// <returns>description of Enums contain given attribute.</returns>
        public static IEnumerable<String> FilterStringEnumWithAttributeOf<TEnum, TAttribute>()
            where TEnum : struct
            where TAttribute : class
        {

            foreach (var field in typeof(TEnum).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy))
            {
                if (field.GetCustomAttributes(typeof(TAttribute), false).Length > 0)
                {
                    // Members carrying TAttribute but no Description are skipped, so the result
                    // can be shorter than FilterEnumWithAttributeOf.
                    var attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        //Pull out the description value
                        yield return ((DescriptionAttribute)attributes[0]).Description;
                    }
                }
            }


        }

        public static String GetUnitString(VelleRel.TrignoTrigger.TransformChannelTypes? type)
        {
            if (type.HasValue)
            {
                // The checks run in order, so a member with several attributes gets the first
                // matching unit: mV, then G, then Dps.
                if(type.GetValueOrDefault().IsEnumContainAttribute<VelleRel.TrignoAttribute.RmsAttribute>())
                {
                    return "mV";
                }
                if(type.GetValueOrDefault().IsEnumContainAttribute<VelleRel.TrignoAttribute.AccAttribute>())
                {
                    return "G";
                }
                if(type.GetValueOrDefault().IsEnumContainAttribute<VelleRel.TrignoAttribute.GyroAttribute>())
                {
                    return "Dps";
                }
                // Types with none of the three attributes, or a null type, show "N/A".
                return "N/A";
            }
            else
            {
                return "N/A";
            }
        }
        //Threshold presentation is different from other
        public static String GetThresholdString(VelleRel.TrignoTrigger.TransformChannelTypes? type, float data)
        {
            string unitStr = string.Empty;
            string dataStr = string.Empty;
            if (type.HasValue)
            {
                if (type.GetValueOrDefault().IsEnumContainAttribute<VelleRel.TrignoAttribute.RmsAttribute>())
                {
                    unitStr = "mV";
                }
                else if (type.GetValueOrDefault().IsEnumContainAttribute<VelleRel.TrignoAttribute.AccAttribute>())
                {
                    unitStr = "G";
                }
                else if (type.GetValueOrDefault().IsEnumContainAttribute<VelleRel.TrignoAttribute.GyroAttribute>())
                {
                    unitStr = "Dps";
                }

                switch (type)
                {
                    // The RMS threshold is scaled by 1000 to match the mV unit, e.g. 0.0123 gives
                    // "12.3" plus "mV" as "12.30mV"; other types are shown unscaled.
                    case VelleRel.TrignoTrigger.TransformChannelTypes.RMS:
                        dataStr = DoFormat2Dig(data * 1000);
                        break;
                    default:
                        dataStr = DoFormat2Dig(data);
                        break;
                }
                // The unit is appended without a space and is empty when no attribute matches,
                // e.g. "5G".
                return dataStr + unitStr;
            }
            else
            {
                return "N/A";
            }
        }
    }
}
