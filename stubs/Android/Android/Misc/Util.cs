// Stand-in for the Android host's Android.Util: Log (prints a line to the console), DisplayMetrics (the
// stand-in's screen), ComplexUnitType, and IAttributeSet (the XML attributes of an inflated view).
using System;
using Android.Host;

namespace Android.Util
{
    // The XML attributes of an inflated view.
    public partial interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }

    public static partial class Log
    {
        public static int Info(string tag, string msg)
        {
            Console.WriteLine("I/" + tag + ": " + msg);
            return 0;
        }
    }

    public partial class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetrics()
        {
            WidthPixels = Screen.WidthPixels;
            HeightPixels = Screen.HeightPixels;
            Density = Screen.Density;
        }

        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; }
    }

    public enum ComplexUnitType
    {
        Dip = 1
    }
}
