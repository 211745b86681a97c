using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Android.Host;
using Android.Widget;
using Com.Syncfusion.Charts;
using DelsysAPI.Simulation;
using DelsysAPI.Utils;
using TrignoAvantiAndroid.TrignoActivity;
using VelleRel.TrignoSummary;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J7: cyclic live analysis (CyclicBtn → RMS or RMS+ACC → the onset cycle screen), and J11: the cyclic summaries.
    /// </summary>
    public class CyclicTests
    {
        private static T Chart<T>(FirstActivity app, int layout)
        {
            return TestHost.OnMain(() => (T)((SfChart)app.FindViewById<LinearLayout>(layout).GetChildAt(0)).Series.Last().ItemsSource);
        }

        // Opens the onset cycle screen with RMS or RMS+ACC, plays until the stream ends and returns the cycles' peaks.
        private static List<double> PlayAndReadCyclePeaks(FirstActivity app, int modeButton)
        {
            var menu = AppSteps.OpenCyclicScreen(app, modeButton);
            AppSteps.TapMenuItem(menu, AppSteps.PlayItem);
            var peaks = Chart<ObservableCollection<SummaryDataPoint>>(app, Resource.Id.barLayout);
            return AppSteps.WaitForCyclePeaks(app, peaks, 4);
        }

        [Fact]
        public void RmsCutsCyclesAtTheSensorsOwnRmsThresholdAndAveragesThem()
        {
            // 0.003 V stays under the 0.005 V threshold of the settings (it would cross the default 0.002 V). The second
            // sensor has an 8 mV target saved with its settings.
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000a1"), "0000A001", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, AppSteps.Bursts(150, 150, 0.003, 0.010, 0.020, 0.030, 0.040, 0.050));
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000a2"), "0000A002", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, AppSteps.Bursts(150, 150, 0.003, 0.012, 0.016, 0.020, 0.024, 0.050));
            var app = AppSteps.LaunchWithSettings(source, "{\"CyclicThresholdRMS\": 0.005, \"_SensorItemDictionary\": {\"00000000-0000-0000-0000-0000000000a2\": "
                + "{\"TargetMVC1\": 8.0, \"IsTarget\": true, \"SensorMode\": \"EMG RMS\", \"SensorGPIO\": 3, \"MVCRatio\": 1.0}}}");
            AppSteps.SelectAllSensors(app);

            var peaks = PlayAndReadCyclePeaks(app, Resource.Id.rmsBtn);

            // The bursts of 10..40 mV each open a cycle that the next burst closes; a cycle's peak is its burst level.
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, peaks);
            var average = Chart<List<SummaryDataPoint>>(app, Resource.Id.averageLayout);
            Assert.Equal(80, average.Count);
            Assert.Equal(25.0, average[20].YValue, 3);
            Assert.Equal(0.0, average[70].YValue, 3);

            // Chosen in the screen's channel list, the second sensor's cycle peaks are its bursts' shares of the target.
            TestHost.OnMain(() => app.FindViewById<Spinner>(Resource.Id.ModeSelectionSpinner).SetSelection(1));
            var shares = Chart<ObservableCollection<SummaryDataPoint>>(app, Resource.Id.barLayout).Select(p => Math.Round(p.YValue, 3));
            Assert.Equal(new[] { 1.5, 2.0, 2.5, 3.0 }, shares);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void RmsAccCutsTheSecondSensorsCyclesOnTheFirstSensorsTriggerAndRecordsEveryFrame()
        {
            // The first sensor streams raw EMG at 1 kHz (15 samples a 15 ms frame): after 0.6 s, one 0.1 s pulse every 1.5 s.
            // The first (3 mV) stays under the 4 mV CyclicThresholdAcc of the settings (it would cross the 2 mV RMS one); the
            // next five cross it at 2.1 s, 3.6 s, ... The second streams RMS at 2 samples a frame (200 samples a period): in
            // each period 40 silent samples, then 100 at the burst level, then 60 silent.
            var trigger = new List<double>(Enumerable.Repeat(0.0, 600));
            var bursts = new List<double>(Enumerable.Repeat(0.0, 80));
            double[] levels = { 0.060, 0.010, 0.020, 0.030, 0.040, 0.050 };
            for (int k = 0; k < levels.Length; k++)
            {
                trigger.AddRange(Enumerable.Repeat(k == 0 ? 0.003 : 0.010, 100).Concat(Enumerable.Repeat(0.0, 1400)));
                bursts.AddRange(Enumerable.Repeat(0.0, 40).Concat(Enumerable.Repeat(levels[k], 100)).Concat(Enumerable.Repeat(0.0, 60)));
            }
            trigger.AddRange(Enumerable.Repeat(0.0, 600));
            bursts.AddRange(Enumerable.Repeat(0.0, 80));
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000e1"), "0000E001", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, trigger);
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000e2"), "0000E002", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, bursts);
            var app = AppSteps.LaunchWithSettings(source, "{\"CyclicThresholdAcc\": 0.004, \"IsCountdownEnabled\": false, \"IsShowSummary\": false, "
                + "\"IsRenameEnable\": false}", emptySummaryFolder: true);
            AppSteps.SelectAllSensors(app);

            // Play, and record until the stream ends.
            var menu = AppSteps.OpenCyclicScreen(app, Resource.Id.rmsaccBtn);
            AppSteps.Play(app, menu);
            AppSteps.TapMenuItem(menu, AppSteps.RecordItem);
            var peaks = AppSteps.WaitForCyclePeaks(app, Chart<ObservableCollection<SummaryDataPoint>>(app, Resource.Id.barLayout), 4);

            // The five pulses close four cycles of the second sensor, each holding one burst: its peak is the burst level,
            // and each starts with the silence before the burst (a cycle cut on the second sensor's own level would not).
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, peaks);
            var average = Chart<List<SummaryDataPoint>>(app, Resource.Id.averageLayout);
            Assert.Equal(80, average.Count);
            Assert.Equal(0.0, average[8].YValue, 3);
            Assert.Equal(25.0, average[40].YValue, 3);
            Assert.Equal(0.0, average[70].YValue, 3);

            // The recording holds every sample streamed from its start to the stream's end, and both channels span the same time.
            var file = Directory.GetFiles(Path.Combine(TestHost.SummaryFolder, "Cyclic"), "*.shpf").Single();
            var recorded = AppSteps.ReadShpf(file, out var channels);
            var spans = channels.Select((c, i) => recorded[i].Count / (double)c.PerChannelSampleRate).ToList();
            Assert.All(spans, span => Assert.Equal(spans[0], span, 3));
            var raw = recorded[channels.FindIndex(c => c.Name.EndsWith("EMG 1"))];
            var rms = recorded[channels.FindIndex(c => c.Name.EndsWith("EMG RMS 2"))];
            Assert.Equal(trigger.Skip(trigger.Count - raw.Count).Select(v => (float)v), raw);
            // Where the streamed level has held for 20 samples, the streamed RMS is that level.
            for (int i = 0, j = bursts.Count - rms.Count; i < rms.Count; i++, j++)
            {
                if (j >= 20 && bursts.Skip(j - 20).Take(21).Distinct().Count() == 1)
                {
                    Assert.Equal(bursts[j], rms[i], 5);
                }
            }
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void WrongNumberOrTypeOfSensorsIsTurnedAway()
        {
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000c1"), "0000C001", "14", "1.2.0");
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000c2"), "0000C002", "16", "1.2.0");
            var app = AppSteps.LaunchWithSettings(source, "{}");
            AppSteps.SelectSensor(app, source.Sensors[0].Id);
            TestHost.WaitFor(() => source.Sensors[0].Component.State == SelectionState.Selected, "the Avanti sensor is selected");

            // RMS+ACC needs exactly two sensors.
            AppSteps.OpenCyclicChoice(app);
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.rmsaccBtn).PerformClick());
            Assert.Contains(app.GetString(Resource.String.OnsetAccNotification), AndroidHost.Toasts);
            Assert.Null(TestHost.OnMain(() => app.FindViewById(Resource.Id.onsetrootlayout)));

            // With the Quattro selected as well, RMS refuses the type it does not support.
            AppSteps.SelectSensor(app, source.Sensors[1].Id);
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
                .SetSamples(SimulatedInput.AnalogA, AppSteps.Bursts(300, 150, 0.010, 0.020, 0.030, 0.040, 0.050));
            var app = AppSteps.LaunchWithSettings(source, "{\"CyclicThresholdRMS\": 0.005, \"IsCountdownEnabled\": false, \"IsShowSummary\": true, \"IsRenameEnable\": "
                + (rename ? "true" : "false") + "}", emptySummaryFolder: true);
            AppSteps.SelectAllSensors(app);
            var menu = AppSteps.OpenCyclicScreen(app, Resource.Id.rmsBtn);
            AppSteps.Play(app, menu);
            AppSteps.TapMenuItem(menu, AppSteps.RecordItem);
            Assert.True(app.IsRecordRunning);
            string name = "Run1";
            if (rename)
            {
                name = "Lunge";
                AppSteps.SaveAs(name);
            }
            TestHost.WaitFor(() => !(AndroidHost.CurrentActivity is FirstActivity), "the summary opens");
            AppSteps.AssertRecordingWithConfig(Path.Combine(TestHost.SummaryFolder, "Cyclic"), name);
            return AndroidHost.CurrentActivity;
        }

        [Fact]
        public void CyclicRecordingOpensTheCyclicSummaryOfItsCycles()
        {
            var summary = RecordCyclic(false);
            Assert.IsType<TrignoAvantiAndroid.SummaryActivitys.CyclicSummaryActivity>(summary);
            AppSteps.AssertCycleSummary(summary);
        }

        [Fact]
        public void SavedCyclicRecordingOpensTheSummaryPairedByItsConfig()
        {
            var summary = RecordCyclic(true);
            Assert.IsType<TrignoAvantiAndroid.SummaryActivitys.CustomizedCyclicSummaryActivity>(summary);
            AppSteps.AssertCycleSummary(summary);
        }
    }
}
