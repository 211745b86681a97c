using System;
using System.IO;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Host;
using Android.Widget;
using DelsysAPI.Pipelines;
using DelsysAPI.Simulation;
using TrignoAvantiAndroid.TrignoActivity;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// One storage root for the whole test run, and the start of the app on the stand-in host behind the licence
    /// check: the test's own simulated, licensed sensors are registered before the app starts.
    /// </summary>
    public static class TestHost
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "trigno-tests-" + Guid.NewGuid().ToString("N"));

        // Runs when the test assembly loads, before any test: the app keeps the storage paths it first reads.
        [ModuleInitializer]
        internal static void PrepareStorage()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_ROOT", Root);
            AndroidHost.StorageRoot = Root;
            // The app's personal folder (the template database) is its files dir, as on the device.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", AndroidHost.FilesDir);
        }

        public static string SettingFile
        {
            get { return Path.Combine(AndroidHost.FilesDir, "Setting.json"); }
        }

        public static string SummaryFolder
        {
            get { return Path.Combine(AndroidHost.DownloadDir, "Trigno Summary"); }
        }

        /// <summary>
        /// A simulated source that streams fast (ten times the real pace) and scans quickly.
        /// </summary>
        public static SimulatedDeviceSource NewSource()
        {
            return new SimulatedDeviceSource { TimeScale = 10, ScanDuration = TimeSpan.FromMilliseconds(100) };
        }

        /// <summary>
        /// Stops any earlier run, registers the source and launches the app from its launcher activity; returns
        /// FirstActivity once it is shown. With keepSettings false the app starts without a Setting.json.
        /// </summary>
        public static FirstActivity Launch(SimulatedDeviceSource source, bool keepSettings = false)
        {
            AndroidHost.Shutdown();
            PipelineController.Instance.RemoveAllPipelines();
            if (!keepSettings && File.Exists(SettingFile))
            {
                File.Delete(SettingFile);
            }
            PipelineController.Instance.AddPipeline(source);
            AndroidHost.Launch(typeof(Resource).Assembly);
            WaitFor(() => AndroidHost.CurrentActivity is FirstActivity, "FirstActivity is shown");
            var app = (FirstActivity)AndroidHost.CurrentActivity;
            // The automatic scan ends when the drawer's list holds a row for each sensor.
            WaitFor(() => app.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView).ChildCount == source.Sensors.Count,
                "the automatic scan lists the sensors");
            return app;
        }

        /// <summary>
        /// Waits (checking on the main thread) until the condition holds; fails the test after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, double seconds = 20)
        {
            Assert.True(AndroidHost.WaitUntil(condition, TimeSpan.FromSeconds(seconds)), "timed out waiting until " + what);
        }

        public static T OnMain<T>(Func<T> func)
        {
            return AndroidHost.RunOnMain(func);
        }

        public static void OnMain(Action action)
        {
            AndroidHost.RunOnMain(action);
        }
    }
}
