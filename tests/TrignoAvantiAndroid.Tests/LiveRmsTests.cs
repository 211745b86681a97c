/*
 * Checks the live EMG RMS screen against simulated sensors with known inputs. One test gives
 * sensors saved modes and targets, streams constant square waves and compares each chart's plotted
 * values and the peak and mean tables with hand-computed numbers. One checks that Play without a
 * selected sensor only shows a toast. One streams twelve channels. The helpers read the fragment's
 * charts by title and the metric tables by row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Host;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using DelsysAPI.Pipelines;
using DelsysAPI.Simulation;
using DelsysPlot.AndroidPlot.Model;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J5: live EMG RMS from the EMG summary button.
    /// </summary>
    public class LiveRmsTests
    {
        /// <summary>
        /// Fixed ids so the saved settings below apply to the simulated sensors added with the same
        /// ids.
        /// </summary>
        private static readonly Guid AvantiId = new Guid("00000000-0000-0000-0005-000000000001");
        private static readonly Guid QuattroId = new Guid("00000000-0000-0000-0005-000000000002");

        [Fact]
        public void PlayStreamsRmsInMillivoltsOrShareOfTargetThenStopsAndGoesHome()
        {
            // Saved settings: the Avanti in another mode, both sensors with targets; the Quattro has none for channel 2.
            var settings = new UserSettings();
            // IsTarget with TargetMVC1 makes the Avanti's chart show its RMS as a share of 2.0
            // instead of millivolts.
            settings._SensorItemDictionary[AvantiId] = new SensorSetting
            {
                ID = AvantiId, SensorMode = "EMG RMS+ACC,ACC:+/-16g", SensorGPIO = 3, IsTarget = true, TargetMVC1 = 2.0, MVCRatio = 1f
            };
            settings._SensorItemDictionary[QuattroId] = new SensorSetting
            {
                ID = QuattroId, SensorMode = "EMG RMS x4", SensorGPIO = 3, IsTarget = true, TargetMVC1 = 3.0, MVCRatio = 1f
            };

            // Inputs of constant size stream a constant moving RMS: 0.5 mV; 1.5 mV and 1 mV (channels 3 and 4 read 0).
            var source = TestHost.NewSource();
            // Square(size) alternates +size and -size, so its moving RMS is size at every sample.
            // The Avanti gives 0.5 mV, and the Quattro gives 1.5 mV on channel 1 and 1 mV on
            // channel 2.
            var avanti = source.AddSensor(AvantiId, "0000A501", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, Square(0.0005));
            var quattro = source.AddSensor(QuattroId, "0000A502", "16", "1.4.0")
                .SetSamples(SimulatedInput.AnalogA, Square(0.0015)).SetSamples(SimulatedInput.AnalogB, Square(0.001));
            var app = AppSteps.LaunchWithSettings(source, settings);
            AppSteps.SelectSensor(app, AvantiId);
            AppSteps.SelectSensor(app, QuattroId);

            var menu = AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn);
            var fragment = Fragment(app);
            AppSteps.TapMenuItem(menu, AppSteps.PlayItem);
            // Play puts the Avanti in plain "EMG RMS" even though its saved mode is another one.
            Assert.Equal("EMG RMS", avanti.Component.SensorConfiguration.SampleKeyString);
            Assert.Equal("EMG RMS x4", quattro.Component.SensorConfiguration.SampleKeyString);
            Assert.True(TestHost.OnMain(() => app.IsTaskRunning));
            // Waits until every chart holds over 100 points, so the values checked below come from
            // a running stream.
            TestHost.WaitFor(() => Points(fragment).Values.All(p => p.Count > 100), "every channel plots");
            // Tapping the play item again stops streaming; the wait also requires the first
            // pipeline to have left Running.
            AppSteps.TapMenuItem(menu, AppSteps.PlayItem);
            TestHost.WaitFor(() => !app.IsTaskRunning && PipelineController.Instance.PipelineIds[0].CurrentState != Pipeline.ProcessState.Running,
                "streaming stops");

            // Values shown: a share of the target where one is set, else millivolts.
            int a = AppSteps.IndexOfSensor(AvantiId) + 1;
            int q = AppSteps.IndexOfSensor(QuattroId) + 1;
            // Worked values: the Avanti 0.5 mV over target 2.0 is 0.25. Quattro channel 1, 1.5 mV
            // over 3.0, is 0.5. Channel 2 has no target and stays at 1.0 mV.
            var expected = new Dictionary<string, double>
            {
                { "EMG RMS " + a, 0.5 / 2.0 },
                { "EMG RMS " + q + "-1", 1.5 / 3.0 },
                { "EMG RMS " + q + "-2", 1.0 },
                { "EMG RMS " + q + "-3", 0.0 },
                { "EMG RMS " + q + "-4", 0.0 }
            };
            var points = TestHost.OnMain(() => Points(fragment));
            Assert.Equal(expected.Keys.OrderBy(k => k), points.Keys.OrderBy(k => k));
            foreach (var channel in expected)
            {
                // Every plotted point, not just the last, must match to 4 decimal places.
                Assert.All(points[channel.Key], y => Assert.Equal(channel.Value, y, 4));
            }

            // Peak and mean shares of the channels' RMS in millivolts (0.5, 1.5, 1, 0, 0).
            var shares = new Dictionary<string, string>
            {
                { "EMG RMS " + a, string.Format("{0:00%}", 0.5 / 3.0) },
                { "EMG RMS " + q + "-1", string.Format("{0:00%}", 1.5 / 3.0) },
                { "EMG RMS " + q + "-2", string.Format("{0:00%}", 1.0 / 3.0) },
                { "EMG RMS " + q + "-3", string.Format("{0:00%}", 0.0) },
                { "EMG RMS " + q + "-4", string.Format("{0:00%}", 0.0) }
            };
            var metrics = TestHost.OnMain(() => fragment.View.FindViewById<LinearLayout>(Resource.Id.LayoutMetric));
            // With constant inputs the peak table (box 1) and the mean table (box 3) hold the same
            // shares.
            Assert.Equal(shares, TestHost.OnMain(() => Table(metrics, 1)));
            Assert.Equal(shares, TestHost.OnMain(() => Table(metrics, 3)));

            AppSteps.TapMenuItem(menu, AppSteps.HomeItem);
            // The home item removes the RMS fragment from the container.
            TestHost.WaitFor(() => Fragment(app) == null, "home is shown again");
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void PlayWithoutSelectedSensorOnlyTellsTheUser()
        {
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0005-000000000003"), "0000A503", "14", "1.2.0");
            var app = AppSteps.LaunchAndWaitForScan(source);
            // The toast count is taken first, so only toasts raised by Play are checked; Single
            // requires exactly one.
            int toasts = AndroidHost.Toasts.Count;

            AppSteps.TapMenuItem(AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn), AppSteps.PlayItem);
            Assert.False(TestHost.OnMain(() => app.IsTaskRunning));
            Assert.Equal(TestHost.OnMain(() => app.GetString(Resource.String.toast_no_sensor)), AndroidHost.Toasts.Skip(toasts).Single());
            Assert.Empty(AndroidHost.Errors);
        }

        /// <summary>
        /// Twelve channels, more than the palette's ten colours, each get a chart that plots.
        /// </summary>
        [Fact]
        public void PlayPlotsMoreChannelsThanPaletteColours()
        {
            var source = TestHost.NewSource();
            // Three sensors with GUIDs ending in 1 to 3, of the type that gave four channels
            // above, make twelve charts.
            var ids = Enumerable.Range(1, 3)
                .Select(n => source.AddSensor(new Guid("00000000-0000-0000-0005-00000000001" + n), "0000A51" + n, "16", "1.4.0").Id).ToArray();
            var app = AppSteps.LaunchAndSelect(source, ids);

            var menu = AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn);
            var fragment = Fragment(app);
            AppSteps.Play(app, menu);
            TestHost.WaitFor(() => Points(fragment).Count == 12 && Points(fragment).Values.All(p => p.Count > 100), "twelve channels plot");
            // Past the charts' first 10 s they are built again.
            AndroidHost.RunFor(TimeSpan.FromSeconds(2));
            AppSteps.StopPlaying(app, menu);
            Assert.Empty(AndroidHost.Errors);
        }

        private static IEnumerable<double> Square(double size)
        {
            // 3000 samples alternating +size and -size.
            return Enumerable.Range(0, 3000).Select(k => k % 2 == 0 ? size : -size);
        }

        private static RmsRealTimeDataFragment Fragment(FirstActivity app)
        {
            // Null when the container holds anything but the RMS fragment, which is how the home
            // check sees the screen leave.
            return TestHost.OnMain(() => app.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer) as RmsRealTimeDataFragment);
        }

        // The plotted Y values of each channel chart, by chart title.
        private static Dictionary<string, List<double>> Points(RmsRealTimeDataFragment fragment)
        {
            // Each child of the plot frame is cast to SfChart, and its first series gives the Y
            // values. Charts are keyed by title, so two charts sharing a title keep only the last
            // one.
            var plots = fragment.View.FindViewById<LinearLayout>(Resource.Id.RealTimePlotFrameLayout);
            var result = new Dictionary<string, List<double>>();
            for (int i = 0; i < plots.ChildCount; i++)
            {
                var chart = (SfChart)plots.GetChildAt(i);
                result[chart.Title.Text] = chart.Series[0].ItemsSource.Cast<FastDataPoint>().Select(p => p.YValue).ToList();
            }
            return result;
        }

        // Channel name and share of each row of the peak (box 1) or mean (box 3) table.
        private static Dictionary<string, string> Table(LinearLayout metrics, int box)
        {
            // Each metric box's first child is the table, and each row's first two children are
            // the channel name and its share.
            var table = (ViewGroup)((ViewGroup)metrics.GetChildAt(box)).GetChildAt(0);
            var rows = new Dictionary<string, string>();
            for (int r = 0; r < table.ChildCount; r++)
            {
                var row = (ViewGroup)table.GetChildAt(r);
                rows[((TextView)row.GetChildAt(0)).Text] = ((TextView)row.GetChildAt(1)).Text;
            }
            return rows;
        }
    }
}
