/*
 * Defines an enum with two choices of time range, Absolute or Relative.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TrignoAvantiAndroid.TrignoSummary
{
    public enum TimeRangeType
    {
        Absolute,
        Relative
    }
}
