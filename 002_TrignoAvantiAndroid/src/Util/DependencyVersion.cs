/*
 * Declares an empty internal class with only a parameterless constructor and no state.
 */
using Android.OS;

namespace TrignoAvantiAndroid.Util
{
    class DependencyVersion
    {
        public DependencyVersion()
        {
        }
    }
}
