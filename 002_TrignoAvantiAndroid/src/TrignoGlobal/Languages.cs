/*
 * Holds the display names of seven interface languages as a fixed array.
 */
namespace TrignoAvantiAndroid.TrignoGlobal
{
    public static class Languages
    {
        public static readonly string[] locale = new string[]
        {
            "English", "German", "Dutch", "Spanish", "French", "Chinese", "Japanese"
        };
    }
}
