/*
 * Records the EMG RMS live screen's stream of one simulated sensor to shpf files. Each test starts
 * the app through Start with its own rename, countdown and summary settings. The tests check the
 * countdown path and that the file holds an unbroken run of the streamed values. They also check
 * that recording is refused when nothing plays, and how save-as and discard change the files and
 * the run counter. MovingRms recomputes the sensor's stream from Emg so the recorded floats can be
 * matched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Widget;
using DelsysAPI.Simulation;
using Shpf;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.SummaryActivitys;
using TrignoAvantiAndroid.TrignoActivity;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J6: recording a live screen's stream to a file from the radial menu's record item.
    /// </summary>
    public class RecordTests
    {
        // EMG input: a slow rise, so every moving RMS value of the stream is different.
        private static readonly double[] Emg = Enumerable.Range(0, 40000).Select(k => 0.001 + k * 1e-8).ToArray();

        private static string RmsFolder
        {
            get { return Path.Combine(TestHost.SummaryFolder, "EMG RMS"); }
        }

        [Fact]
        public void RmsRecordingThroughCountdownHoldsStreamedFramesAndOpensSummary()
        {
            // Countdown on delays the recording, and show-summary on opens the summary when
            // recording stops.
            var app = Start(rename: false, countdown: true, showSummary: true);
            var menu = AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn);
            AppSteps.Play(app, menu);

            string file = Path.Combine(RmsFolder, "Run1.shpf");
            AppSteps.TapMenuItem(menu, AppSteps.RecordItem);
            // Right after the tap, the countdown fragment is up and recording has not started yet.
            Assert.True(TestHost.OnMain(() => !app.IsRecordRunning && app.SupportFragmentManager.FindFragmentByTag("CountDownFragment") != null));
            TestHost.WaitFor(() => app.IsRecordRunning, "the countdown ends and the recording starts");
            TestHost.WaitFor(() => app.SupportFragmentManager.FindFragmentByTag("CountDownFragment") == null, "the countdown closes");
            // About half a second of recording before the second tap stops it.
            AndroidHost.RunFor(TimeSpan.FromSeconds(0.5));
            AppSteps.TapMenuItem(menu, AppSteps.RecordItem);

            TestHost.WaitFor(() => AndroidHost.CurrentActivity is EMGSummaryActivity, "the EMG summary opens");
            // With rename off, the file takes the default name Run1 and its path goes to the
            // summary.
            Assert.Equal(file, TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("datafile")));
            List<ShpfChannelParameter> channels;
            float[] recorded = AppSteps.ReadShpf(file, out channels)[0].ToArray();
            double rate = channels[0].SampleRate;
            Assert.True(recorded.Length > 100, "samples recorded: " + recorded.Length);
            // The sensor streams the moving RMS of its input over a tenth of a second; the file holds an unbroken run of it.
            double[] rms = MovingRms(Emg, (int)Math.Round(0.1 * rate));
            // Adjacent RMS values differ by about 1e-8, far above the 2e-10 tolerance allowed for
            // float storage, so the first match gives the stream position.
            int first = Array.FindIndex(rms, v => Math.Abs(v - recorded[0]) < 2e-10);
            Assert.True(first >= 0, "the first recorded value is a streamed RMS value");
            for (int i = 0; i < recorded.Length; i++)
            {
                // Each following sample must be the next streamed value, so no frame is dropped or
                // repeated.
                Assert.True(Math.Abs(rms[first + i] - recorded[i]) < 2e-10, "sample " + i + " of the recording");
            }
            // The run counter moved on, and FirstActivity saved it when the summary covered it.
            Assert.Contains("\"RunIndex\":2", File.ReadAllText(TestHost.SettingFile));
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void RecordIsRefusedWhileNothingStreams()
        {
            var app = Start(rename: false, countdown: false, showSummary: false);
            var menu = AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn);

            // Without Play, the record item only shows a toast.
            AppSteps.TapMenuItem(menu, AppSteps.RecordItem);

            Assert.Contains(TestHost.OnMain(() => app.GetString(Resource.String.toast_must_be_playing_to_record)), AndroidHost.Toasts);
            Assert.False(app.IsRecordRunning);
            // Directory.GetFiles needs the EMG RMS folder to exist, and no file may be in it.
            Assert.Empty(Directory.GetFiles(RmsFolder));
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void SaveAsRenamesTheRecordingAndDiscardDeletesItAndStepsTheCounterBack()
        {
            var app = Start(rename: true, countdown: false, showSummary: false);
            var menu = AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn);
            AppSteps.Play(app, menu);

            AppSteps.Record(app, menu, 0.2);
            var dialog = AppSteps.SaveAsDialog();
            // The save-as dialog offers the run name, and the recording already exists under that
            // name while the dialog is shown.
            Assert.Equal("Run1", TestHost.OnMain(() => AppSteps.FindView<EditText>(dialog.Window.DecorView).Text));
            TestHost.OnMain(() =>
            {
                AppSteps.FindView<EditText>(dialog.Window.DecorView).Text = "Squat";
                dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            });
            Assert.True(File.Exists(Path.Combine(RmsFolder, "Squat.shpf")));
            Assert.False(File.Exists(Path.Combine(RmsFolder, "Run1.shpf")));

            AppSteps.Record(app, menu, 0.2);
            dialog = AppSteps.SaveAsDialog();
            // The counter moved on to Run2 even though Run1 was renamed to Squat.
            Assert.True(File.Exists(Path.Combine(RmsFolder, "Run2.shpf")));
            // The negative button deletes the recording just made.
            TestHost.OnMain(() => dialog.GetButton((int)DialogButtonType.Negative).PerformClick());
            Assert.False(File.Exists(Path.Combine(RmsFolder, "Run2.shpf")));

            // The discarded run's number is used again.
            AppSteps.Record(app, menu, 0.2);
            dialog = AppSteps.SaveAsDialog();
            // Discarding stepped the counter back, so the next recording is Run2 again.
            Assert.Equal("Run2", TestHost.OnMain(() => AppSteps.FindView<EditText>(dialog.Window.DecorView).Text));
            Assert.True(File.Exists(Path.Combine(RmsFolder, "Run2.shpf")));
            Assert.Equal(new[] { "Run2.shpf", "Squat.shpf" }, Directory.GetFiles(RmsFolder).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Empty(AndroidHost.Errors);
        }

        // Launches the app with the settings given and one selected sensor that streams Emg.
        private static FirstActivity Start(bool rename, bool countdown, bool showSummary)
        {
            var source = TestHost.NewSource();
            var sensor = source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000a6"), "0000A6A6", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, Emg);
            // Doubled braces escape the JSON braces inside string.Format.
            var app = AppSteps.LaunchWithSettings(source, string.Format("{{\"IsRenameEnable\":{0},\"IsCountdownEnabled\":{1},\"IsShowSummary\":{2}}}",
                rename ? "true" : "false", countdown ? "true" : "false", showSummary ? "true" : "false"), emptySummaryFolder: true);
            AppSteps.SelectSensor(app, sensor.Id);
            return app;
        }

        // The moving RMS over the window (shorter at the start), as a sensor in an RMS mode streams it.
        private static double[] MovingRms(double[] x, int window)
        {
            // For x = [1, 2, 3, 4] and window 3, the squared sums are 1, 5, 14, then 14 + 16 - 1 =
            // 29. The divisors are 1, 2, 3, 3, giving 1, sqrt(2.5), sqrt(14/3), sqrt(29/3).
            var result = new double[x.Length];
            double sum = 0;
            for (int k = 0; k < x.Length; k++)
            {
                sum += x[k] * x[k];
                if (k >= window)
                {
                    // Once k reaches the window, the oldest square leaves the running sum so it
                    // covers exactly window samples.
                    sum -= x[k - window] * x[k - window];
                }
                result[k] = Math.Sqrt(sum / Math.Min(k + 1, window));
            }
            return result;
        }
    }
}
