using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Host;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using DelsysAPI.Pipelines;
using DelsysAPI.Simulation;
using DelsysAPI.Utils;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoGlobal;
using VelleRel.TrignoSummary;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J7: cyclic live analysis (CyclicBtn → RMS or RMS+ACC → the onset cycle screen), and J11: the cyclic summaries.
    /// </summary>
    public class CyclicTests
    {
        /// <summary>
        /// Silence, then one burst per amplitude (constant level for half the period, then zero), then silence. The
        /// moving RMS of the input crosses any threshold below the amplitudes once per burst, at its onset.
        /// </summary>
        private static List<double> Bursts(int lead, int period, params double[] amplitudes)
        {
            var samples = new List<double>(Enumerable.Repeat(0.0, lead));
            foreach (double a in amplitudes)
            {
                samples.AddRange(Enumerable.Repeat(a, period / 2));
                samples.AddRange(Enumerable.Repeat(0.0, period - period / 2));
            }
            samples.AddRange(Enumerable.Repeat(0.0, lead));
            return samples;
        }

        private static FirstActivity LaunchWith(SimulatedDeviceSource source, string settings)
        {
            TestHost.PrepareStorage();
            AndroidHost.Shutdown();
            File.WriteAllText(TestHost.SettingFile, settings);
            var app = TestHost.Launch(source, keepSettings: true);
            TestHost.WaitFor(() => Singleton.Instance.SensorList.Count == source.Sensors.Count, "the scan lists the sensors");
            return app;
        }

        /// <summary>Ticks the group check area of each listed sensor in the drawer (J1).</summary>
        private static void SelectAll(FirstActivity app, int count)
        {
            TestHost.OnMain(() =>
            {
                var list = app.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView);
                for (int i = 0; i < count; i++)
                {
                    list.GetChildAt(i).FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView).PerformClick();
                }
            });
            TestHost.WaitFor(() => PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components
                .Count(c => c.State == SelectionState.Selected) == count, "the sensors are selected");
        }

        private static void OpenCyclic(FirstActivity app, int button)
        {
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.CyclicBtn).PerformClick());
            TestHost.OnMain(() => app.FindViewById<Button>(button).PerformClick());
        }

        private static SfRadialMenu RadialMenu(FirstActivity app)
        {
            return TestHost.OnMain(() =>
            {
                var root = app.FindViewById<RelativeLayout>(Resource.Id.onsetrootlayout);
                for (int i = 0; i < root.ChildCount; i++)
                {
                    if (root.GetChildAt(i) is SfRadialMenu menu)
                    {
                        return menu;
                    }
                }
                return null;
            });
        }

        private static T Chart<T>(FirstActivity app, int layout)
        {
            return TestHost.OnMain(() => (T)((SfChart)app.FindViewById<LinearLayout>(layout).GetChildAt(0)).Series.Last().ItemsSource);
        }

        private static SfRadialMenu OpenOnsetScreen(FirstActivity app, int button)
        {
            OpenCyclic(app, button);
            var menu = RadialMenu(app);
            Assert.NotNull(menu);
            return menu;
        }

        private static List<double> Values(IEnumerable<SummaryDataPoint> points)
        {
            return TestHost.OnMain(() => points.Select(p => Math.Round(p.YValue, 3)).ToList());
        }

        [Fact]
        public void RmsCutsCyclesAtTheSensorsOwnRmsThresholdAndAveragesThem()
        {
            // 0.003 V stays under the 0.005 V threshold of the settings (it would cross the default 0.002 V).
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000a1"), "0000A001", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, Bursts(150, 150, 0.003, 0.010, 0.020, 0.030, 0.040, 0.050));
            var app = LaunchWith(source, "{\"CyclicThresholdRMS\": 0.005}");
            SelectAll(app, 1);

            var menu = OpenOnsetScreen(app, Resource.Id.rmsBtn);
            TestHost.OnMain(() => menu.Items[0].PerformTap());
            var peaks = Chart<System.Collections.ObjectModel.ObservableCollection<SummaryDataPoint>>(app, Resource.Id.barLayout);
            TestHost.WaitFor(() => peaks.Count >= 4, "four cycles are cut");
            TestHost.WaitFor(() => !app.IsTaskRunning, "the stream ends");

            // The bursts of 10..40 mV each open a cycle that the next burst closes; a cycle's peak is its burst level.
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, Values(peaks));
            var average = Chart<List<SummaryDataPoint>>(app, Resource.Id.averageLayout);
            Assert.Equal(80, average.Count);
            Assert.Equal(25.0, average[20].YValue, 3);
            Assert.Equal(0.0, average[70].YValue, 3);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void RmsAccCutsTheSecondSensorsCyclesOnTheFirstSensorsTrigger()
        {
            // The first sensor streams raw EMG at 1 kHz (15 ms frames): after 0.54 s, one 0.1 s pulse every 1.35 s. The
            // first (3 mV) stays under the 4 mV CyclicThresholdAcc of the settings (it would cross the 2 mV RMS one); the
            // next five cross it at 1.89 s, 3.24 s, ... The second streams RMS at 2 samples a 13.5 ms frame (200 samples a
            // period): in each period 40 silent samples, then 100 at the burst level, then 60 silent.
            var trigger = new List<double>(Enumerable.Repeat(0.0, 540));
            var bursts = new List<double>(Enumerable.Repeat(0.0, 80));
            double[] levels = { 0.060, 0.010, 0.020, 0.030, 0.040, 0.050 };
            for (int k = 0; k < levels.Length; k++)
            {
                trigger.AddRange(Enumerable.Repeat(k == 0 ? 0.003 : 0.010, 100).Concat(Enumerable.Repeat(0.0, 1250)));
                bursts.AddRange(Enumerable.Repeat(0.0, 40).Concat(Enumerable.Repeat(levels[k], 100)).Concat(Enumerable.Repeat(0.0, 60)));
            }
            trigger.AddRange(Enumerable.Repeat(0.0, 540));
            bursts.AddRange(Enumerable.Repeat(0.0, 80));
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000e1"), "0000E001", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, trigger);
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000e2"), "0000E002", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, bursts);
            var app = LaunchWith(source, "{\"CyclicThresholdAcc\": 0.004}");
            SelectAll(app, 2);

            var menu = OpenOnsetScreen(app, Resource.Id.rmsaccBtn);
            TestHost.OnMain(() => menu.Items[0].PerformTap());
            var peaks = Chart<System.Collections.ObjectModel.ObservableCollection<SummaryDataPoint>>(app, Resource.Id.barLayout);
            TestHost.WaitFor(() => peaks.Count >= 4, "four cycles are cut");
            TestHost.WaitFor(() => !app.IsTaskRunning, "the stream ends");

            // The five pulses close four cycles of the second sensor, each holding one burst: its peak is the burst level,
            // and each starts with the silence before the burst (a cycle cut on the second sensor's own level would not).
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, Values(peaks));
            var average = Chart<List<SummaryDataPoint>>(app, Resource.Id.averageLayout);
            Assert.Equal(80, average.Count);
            Assert.Equal(0.0, average[8].YValue, 3);
            Assert.Equal(25.0, average[40].YValue, 3);
            Assert.Equal(0.0, average[70].YValue, 3);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void WrongNumberOrTypeOfSensorsIsTurnedAway()
        {
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000c1"), "0000C001", "14", "1.2.0");
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000c2"), "0000C002", "16", "1.2.0");
            var app = LaunchWith(source, "{}");
            int avanti = TestHost.OnMain(() => Singleton.Instance.SensorList.FindIndex(s => s.SensorType == "14"));
            TestHost.OnMain(() => app.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView)
                .GetChildAt(avanti).FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView).PerformClick());
            TestHost.WaitFor(() => source.Sensors[0].Component.State == SelectionState.Selected, "the Avanti sensor is selected");

            // RMS+ACC needs exactly two sensors.
            OpenCyclic(app, Resource.Id.rmsaccBtn);
            Assert.Contains(app.GetString(Resource.String.OnsetAccNotification), AndroidHost.Toasts);
            Assert.Null(TestHost.OnMain(() => app.FindViewById(Resource.Id.onsetrootlayout)));

            // With the Quattro selected as well, RMS refuses the type it does not support.
            TestHost.OnMain(() => app.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView)
                .GetChildAt(1 - avanti).FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView).PerformClick());
            TestHost.WaitFor(() => source.Sensors[1].Component.State == SelectionState.Selected, "the Quattro sensor is selected");
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.rmsBtn).PerformClick());
            Assert.Contains(app.GetString(Resource.String.UnSupportedRms), AndroidHost.Toasts);
            Assert.Null(TestHost.OnMain(() => app.FindViewById(Resource.Id.onsetrootlayout)));
            Assert.Empty(AndroidHost.Errors);
        }
        /// <summary>
        /// Records the whole stream of the RMS onset screen (the record item is tapped during the leading silence; the
        /// recording ends with the stream) and returns the summary screen that opens.
        /// </summary>
        private static Android.App.Activity RecordCyclic(bool rename)
        {
            var source = TestHost.NewSource();
            source.TimeScale = 4;
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000d1"), "0000D001", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, Bursts(300, 150, 0.010, 0.020, 0.030, 0.040, 0.050));
            TestHost.PrepareStorage();
            AndroidHost.Shutdown();
            if (Directory.Exists(TestHost.SummaryFolder))
            {
                Directory.Delete(TestHost.SummaryFolder, true);
            }
            var app = LaunchWith(source, "{\"CyclicThresholdRMS\": 0.005, \"IsCountdownEnabled\": false, \"IsShowSummary\": true, \"IsRenameEnable\": "
                + (rename ? "true" : "false") + "}");
            SelectAll(app, 1);
            var menu = OpenOnsetScreen(app, Resource.Id.rmsBtn);
            TestHost.OnMain(() => menu.Items[0].PerformTap());
            TestHost.WaitFor(() => app.IsTaskRunning, "streaming starts");
            TestHost.OnMain(() => menu.Items[1].PerformTap());
            Assert.True(app.IsRecordRunning);
            if (rename)
            {
                Android.App.AlertDialog saveAs = null;
                TestHost.WaitFor(() => (saveAs = AndroidHost.Dialogs.OfType<Android.App.AlertDialog>().LastOrDefault()) != null, "the save-as dialog");
                TestHost.OnMain(() => saveAs.GetButton((int)Android.App.DialogButtonType.Positive).PerformClick());
            }
            TestHost.WaitFor(() => !(AndroidHost.CurrentActivity is FirstActivity), "the summary opens");
            Assert.True(File.Exists(Path.Combine(TestHost.SummaryFolder, "Cyclic", "Run1.config")));
            return AndroidHost.CurrentActivity;
        }

        /// <summary>
        /// The summary shows the four recorded cycles (10..40 mV bursts) on the line chart and their mean with a band
        /// of one population standard deviation (√125 mV) on the average chart.
        /// </summary>
        private static void AssertSummary(Android.App.Activity summary)
        {
            TestHost.OnMain(() =>
            {
                var line = (SfChart)summary.FindViewById<LinearLayout>(Resource.Id.linechartLayout).GetChildAt(0);
                // The cyclic summary shades each cycle, the customized one marks each cycle's start.
                Assert.Equal(4, ((RangeAxisBase)line.PrimaryAxis).StripLines.Count + line.Annotations.Count);
                var band = (List<SummaryDeviationPoint>)((SfChart)summary.FindViewById<LinearLayout>(Resource.Id.averageLayout).GetChildAt(0)).Series[0].ItemsSource;
                Assert.Equal(80, band.Count);
                Assert.Equal(25.0, band[20].YValue, 3);
                Assert.Equal(25.0 + Math.Sqrt(125), band[20].High, 3);
                Assert.Equal(25.0 - Math.Sqrt(125), band[20].Low, 3);
                Assert.Equal(0.0, band[70].YValue, 3);
            });
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void CyclicRecordingOpensTheCyclicSummaryOfItsCycles()
        {
            var summary = RecordCyclic(false);
            Assert.IsType<TrignoAvantiAndroid.SummaryActivitys.CyclicSummaryActivity>(summary);
            AssertSummary(summary);
        }

        [Fact]
        public void SavedCyclicRecordingOpensTheSummaryPairedByItsConfig()
        {
            var summary = RecordCyclic(true);
            Assert.IsType<TrignoAvantiAndroid.SummaryActivitys.CustomizedCyclicSummaryActivity>(summary);
            AssertSummary(summary);
        }
    }
}
