// Starts the app on the stand-in Android host: the host's part only. Sets the storage root (first argument,
// or ANDROID_STANDIN_ROOT), launches the app's launcher activity, lets the app run for a number of seconds
// (second argument, default 5) and shuts it down. No sensors are registered: the licence check stays in force.
using System;
using System.Globalization;
using Android.Host;

namespace Launch
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0 && args[0].Length > 0)
            {
                AndroidHost.StorageRoot = args[0];
            }
            double seconds = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 5;
            Console.WriteLine("Storage root: " + AndroidHost.StorageRoot);

            AndroidHost.Launch(typeof(TrignoAvantiAndroid.Resource).Assembly);
            AndroidHost.RunFor(TimeSpan.FromSeconds(seconds));
            Console.WriteLine("Screen: " + AndroidHost.CurrentActivity?.GetType().FullName);

            AndroidHost.Shutdown();
            return 0;
        }
    }
}
