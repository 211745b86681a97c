using System;
using System.IO;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// One storage root for the whole test run: the host stand-in's root and the app's personal folder.
    /// </summary>
    public static class TestHost
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "trigno-tests-" + Guid.NewGuid().ToString("N"));

        public static void PrepareStorage()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_ROOT", Root);
            Environment.SetEnvironmentVariable("HOME", Root);
        }
    }
}
