/*
 * Launches the app with two simulated sensors and checks start-up as a whole. The launcher must
 * reach FirstActivity with its layout views of the expected classes, and a string resource must
 * resolve by its numeric id. The summary folders and the log file must exist in the download
 * folder, and the automatic scan must fill SensorList with both sensors in a fixed order.
 */
using System;
using System.IO;
using System.Linq;
using Android.Host;
using Android.Widget;
using TrignoAvantiAndroid.TrignoGlobal;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J0: start-up from the launcher activity.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartOpensFirstActivityPreparesStorageAndScans()
        {
            var source = TestHost.NewSource();
            // The higher GUID is added first, yet the expected names put the other sensor first,
            // so the list does not simply follow the order of adding.
            source.AddSensor(new Guid("00000000-0000-0000-0000-000000000002"), "0000C0DE", "16", "1.4.0");
            source.AddSensor(new Guid("00000000-0000-0000-0000-000000000001"), "0000BEEF", "14", "1.2.0");

            // Without keepSettings this start has no Setting.json, and Launch only returns after
            // the drawer list holds a row for each sensor.
            var app = TestHost.Launch(source);

            // firstactivitylayout holds the views FirstActivity looks up, of the classes it casts them to.
            TestHost.OnMain(() =>
            {
                Assert.NotNull(app.FindViewById<Button>(Resource.Id.EmgSummaryBtn));
                Assert.NotNull(app.FindViewById<Button>(Resource.Id.CyclicBtn));
                Assert.NotNull(app.FindViewById<Button>(Resource.Id.CustomziedBtn));
                Assert.NotNull(app.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
                // The drawer and plotting views are checked by their runtime class name instead of
                // a typed lookup.
                Assert.Equal("CustomDrawerLayout", app.FindViewById<Android.Views.View>(Resource.Id.drawerLayout).GetType().Name);
                Assert.Equal("CustomPlottingLayout", app.FindViewById<Android.Views.View>(Resource.Id.plottingLayout).GetType().Name);
            });
            // The live screens name this string by its number (values/public.xml keeps it there).
            Assert.Equal("Please stop the task first", app.GetString(2131296378));
            Assert.True(Directory.Exists(Path.Combine(TestHost.SummaryFolder, "EMG RMS")));
            Assert.True(Directory.Exists(Path.Combine(TestHost.SummaryFolder, "Cyclic")));
            Assert.True(File.Exists(Path.Combine(AndroidHost.DownloadDir, "summarylogfile.txt")));

            // The drawer rows alone do not show that SensorList is filled, so it gets its own
            // wait.
            TestHost.WaitFor(() => Singleton.Instance.SensorList.Count == 2, "the scan lists both sensors");
            var names = TestHost.OnMain(() => Singleton.Instance.SensorList.Select(t => t.SensorName).ToList());
            Assert.Equal(new[] { "Avanti Sensor 1", "Quattro Sensor 2" }, names);
            Assert.Empty(AndroidHost.Errors);
        }
    }
}
