using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Views;
using Android.Widget;
using DelsysAPI.Simulation;
using Newtonsoft.Json.Linq;
using Shpf;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.SummaryActivitys;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoGlobal;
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
            var app = Start(rename: false, countdown: true, showSummary: true);
            var menu = OpenLiveScreen(app, Resource.Id.EmgSummaryBtn);
            Play(app, menu);

            string file = Path.Combine(RmsFolder, "Run1.shpf");
            TestHost.OnMain(() => menu.Items[1].PerformTap());
            Assert.True(TestHost.OnMain(() => !app.IsRecordRunning && app.SupportFragmentManager.FindFragmentByTag("CountDownFragment") != null));
            TestHost.WaitFor(() => app.IsRecordRunning, "the countdown ends and the recording starts");
            TestHost.WaitFor(() => app.SupportFragmentManager.FindFragmentByTag("CountDownFragment") == null, "the countdown closes");
            AndroidHost.RunFor(TimeSpan.FromSeconds(0.5));
            TestHost.OnMain(() => menu.Items[1].PerformTap());

            TestHost.WaitFor(() => AndroidHost.CurrentActivity is EMGSummaryActivity, "the EMG summary opens");
            Assert.Equal(file, TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("datafile")));
            double rate;
            float[] recorded = ReadChannel(file, out rate);
            Assert.True(recorded.Length > 100, "samples recorded: " + recorded.Length);
            // The sensor streams the moving RMS of its input over a tenth of a second; the file holds an unbroken run of it.
            double[] rms = MovingRms(Emg, (int)Math.Round(0.1 * rate));
            int first = Array.FindIndex(rms, v => Math.Abs(v - recorded[0]) < 2e-10);
            Assert.True(first >= 0, "the first recorded value is a streamed RMS value");
            for (int i = 0; i < recorded.Length; i++)
            {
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
            var menu = OpenLiveScreen(app, Resource.Id.EmgSummaryBtn);

            TestHost.OnMain(() => menu.Items[1].PerformTap());

            Assert.Contains(TestHost.OnMain(() => app.GetString(Resource.String.toast_must_be_playing_to_record)), AndroidHost.Toasts);
            Assert.False(app.IsRecordRunning);
            Assert.Empty(Directory.GetFiles(RmsFolder));
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void SaveAsRenamesTheRecordingAndDiscardDeletesItAndStepsTheCounterBack()
        {
            var app = Start(rename: true, countdown: false, showSummary: false);
            var menu = OpenLiveScreen(app, Resource.Id.EmgSummaryBtn);
            Play(app, menu);

            var dialog = Record(app, menu);
            Assert.Equal("Run1", TestHost.OnMain(() => Find<EditText>(dialog.Window.DecorView).Text));
            TestHost.OnMain(() =>
            {
                Find<EditText>(dialog.Window.DecorView).Text = "Squat";
                dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            });
            Assert.True(File.Exists(Path.Combine(RmsFolder, "Squat.shpf")));
            Assert.False(File.Exists(Path.Combine(RmsFolder, "Run1.shpf")));

            dialog = Record(app, menu);
            Assert.True(File.Exists(Path.Combine(RmsFolder, "Run2.shpf")));
            TestHost.OnMain(() => dialog.GetButton((int)DialogButtonType.Negative).PerformClick());
            Assert.False(File.Exists(Path.Combine(RmsFolder, "Run2.shpf")));

            // The discarded run's number is used again.
            dialog = Record(app, menu);
            Assert.Equal("Run2", TestHost.OnMain(() => Find<EditText>(dialog.Window.DecorView).Text));
            Assert.True(File.Exists(Path.Combine(RmsFolder, "Run2.shpf")));
            Assert.Equal(new[] { "Run2.shpf", "Squat.shpf" }, Directory.GetFiles(RmsFolder).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Empty(AndroidHost.Errors);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CyclicRecordingWritesItsTriggerConfigNextToTheFile(bool rename)
        {
            var app = Start(rename, countdown: false, showSummary: true);
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.CyclicBtn).PerformClick());
            TestHost.WaitFor(() => app.FindViewById<Button>(Resource.Id.rmsBtn) != null, "the cyclic choice opens");
            var menu = OpenLiveScreen(app, Resource.Id.rmsBtn);
            Play(app, menu);

            TestHost.OnMain(() => menu.Items[1].PerformTap());
            AndroidHost.RunFor(TimeSpan.FromSeconds(0.3));
            TestHost.OnMain(() => menu.Items[1].PerformTap());
            string name = "Run1";
            if (rename)
            {
                TestHost.WaitFor(() => AndroidHost.Dialogs.LastOrDefault() is AlertDialog, "the save-as dialog shows");
                var dialog = (AlertDialog)AndroidHost.Dialogs.Last();
                name = "Lunge";
                TestHost.OnMain(() =>
                {
                    Find<EditText>(dialog.Window.DecorView).Text = name;
                    dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
                });
            }

            string folder = Path.Combine(TestHost.SummaryFolder, "Cyclic");
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is CyclicSummaryActivity || AndroidHost.CurrentActivity is CustomizedCyclicSummaryActivity,
                "the cyclic summary opens");
            Assert.Equal(Path.Combine(folder, name + ".shpf"), TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("datafile")));
            Assert.Equal(new[] { name + ".config", name + ".shpf" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            double rate;
            Assert.NotEmpty(ReadChannel(Path.Combine(folder, name + ".shpf"), out rate));
            // The config holds the trigger map of the cyclic screen: the one selected sensor as source of trigger 1.
            var map = JObject.Parse(File.ReadAllText(Path.Combine(folder, name + ".config")))["TriggerMap"];
            Assert.Single(map);
            Assert.Equal(1, (int)map[0]["SourceIndex"]);
            Assert.Equal(1, (int)map[0]["TriggerIndex"]);
            Assert.Empty(AndroidHost.Errors);
        }

        // Launches the app with the settings given and one selected sensor that streams Emg.
        private static FirstActivity Start(bool rename, bool countdown, bool showSummary)
        {
            TestHost.PrepareStorage();
            AndroidHost.Shutdown();
            Directory.CreateDirectory(AndroidHost.FilesDir);
            if (Directory.Exists(TestHost.SummaryFolder))
            {
                Directory.Delete(TestHost.SummaryFolder, true);
            }
            File.WriteAllText(TestHost.SettingFile, string.Format("{{\"IsRenameEnable\":{0},\"IsCountdownEnabled\":{1},\"IsShowSummary\":{2}}}",
                rename ? "true" : "false", countdown ? "true" : "false", showSummary ? "true" : "false"));
            var source = TestHost.NewSource();
            source.AddSensor(new Guid("00000000-0000-0000-0000-0000000000a6"), "0000A6A6", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, Emg);
            var app = TestHost.Launch(source, keepSettings: true);
            TestHost.WaitFor(() => Singleton.Instance.SensorList.Count == 1, "the scan lists the sensor");
            TestHost.OnMain(() =>
            {
                var list = app.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView);
                list.GetChildAt(0).FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView).PerformClick();
            });
            TestHost.WaitFor(() => Singleton.Instance.SensorList[0].IsSelected, "the sensor is selected");
            return app;
        }

        // Opens a live screen with the button given; returns the radial menu of the screen's fragment.
        private static SfRadialMenu OpenLiveScreen(FirstActivity app, int button)
        {
            TestHost.OnMain(() => app.FindViewById<Button>(button).PerformClick());
            TestHost.WaitFor(() => app.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer) is BaseRealTimeDataFragment,
                "the live screen opens");
            return TestHost.OnMain(() => Find<SfRadialMenu>(app.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer).View));
        }

        // Records for a moment and stops; returns the save-as dialog shown.
        private static AlertDialog Record(FirstActivity app, SfRadialMenu menu)
        {
            TestHost.OnMain(() => menu.Items[1].PerformTap());
            Assert.True(TestHost.OnMain(() => app.IsRecordRunning));
            AndroidHost.RunFor(TimeSpan.FromSeconds(0.2));
            TestHost.OnMain(() => menu.Items[1].PerformTap());
            TestHost.WaitFor(() => AndroidHost.Dialogs.LastOrDefault() is AlertDialog, "the save-as dialog shows");
            return (AlertDialog)AndroidHost.Dialogs.Last();
        }

        private static T Find<T>(View view) where T : View
        {
            if (view is T)
            {
                return (T)view;
            }
            var group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                var found = Find<T>(group.GetChildAt(i));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static void Play(FirstActivity app, SfRadialMenu menu)
        {
            TestHost.OnMain(() => menu.Items[0].PerformTap());
            TestHost.WaitFor(() => app.IsTaskRunning, "streaming starts");
        }

        // The values of the file's first channel, frame after frame, and the channel's sample rate.
        private static float[] ReadChannel(string path, out double rate)
        {
            using (var stream = File.OpenRead(path))
            {
                var file = new ShpfFile();
                file.LoadShpfFile(stream);
                var channel = file.ReadParameterList()[0];
                rate = channel.SampleRate;
                var values = new List<float>();
                for (int f = 0; f < file.TotalFrames; f++)
                {
                    values.AddRange(file.ReadDataFrame().Take(channel.ChannelWidth));
                }
                return values.ToArray();
            }
        }

        // The moving RMS over the window (shorter at the start), as a sensor in an RMS mode streams it.
        private static double[] MovingRms(double[] x, int window)
        {
            var result = new double[x.Length];
            double sum = 0;
            for (int k = 0; k < x.Length; k++)
            {
                sum += x[k] * x[k];
                if (k >= window)
                {
                    sum -= x[k - window] * x[k - window];
                }
                result[k] = Math.Sqrt(sum / Math.Min(k + 1, window));
            }
            return result;
        }
    }
}
