using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using Com.Syncfusion.Rangenavigator;
using DelsysAPI.Simulation;
using Shpf;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.SummaryActivitys;
using TrignoAvantiAndroid.TrignoActivity;
using VelleRel.TrignoSummary;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J8: the EMG summary report of an RMS recording, its range re-analysis and its PDF.
    /// </summary>
    public class EmgSummaryTests
    {
        private const string RmsFolder = "EMG RMS";

        // The simulated sensors stream this many times faster than real time.
        private const double Pace = 40;

        // The items of the report's radial menu.
        private const int RangeItem = 0;
        private const int PdfItem = 1;
        private const int BackItem = 2;

        // One RMS channel of a recording as the file holds it: the values and the sample rate.
        private sealed class RecordedChannel
        {
            public string Name;
            public List<double> Values = new List<double>();
            public float Rate;
        }

        // Two sensors whose EMG swells and fades at different strengths; recording needs rename off, summary on, no countdown.
        private static FirstActivity StartStreaming()
        {
            var source = TestHost.NewSource();
            source.TimeScale = Pace;
            source.AddSensor(Guid.NewGuid(), "0000A001", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, Emg(0.002, 0.7));
            source.AddSensor(Guid.NewGuid(), "0000A002", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, Emg(0.0005, 1.9));
            Directory.CreateDirectory(Path.Combine(TestHost.SummaryFolder, RmsFolder));
            foreach (var old in Directory.GetFiles(Path.Combine(TestHost.SummaryFolder, RmsFolder)))
            {
                File.Delete(old);
            }
            var app = AppSteps.LaunchAndWaitForScan(source);

            var settings = AppSteps.OpenSettings(app);
            TestHost.OnMain(() =>
            {
                settings.FindViewById<Switch>(Resource.Id.switchRenameData).Checked = false;
                settings.FindViewById<Switch>(Resource.Id.switchShowSummary).Checked = true;
                settings.FindViewById<Switch>(Resource.Id.switchCountdownBeforeCollection).Checked = false;
            });
            AppSteps.LeaveSettings(settings);

            // Select both sensors in the drawer's list, open the live RMS screen and press play.
            AppSteps.SelectAllSensors(app);
            AppSteps.Play(app, AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn));
            return app;
        }

        // Alternating-sign samples whose size swells and fades every `period` thousand samples.
        private static double[] Emg(double amplitude, double period)
        {
            return Enumerable.Range(0, 80000)
                .Select(k => (k % 2 == 0 ? 1 : -1) * amplitude * (1.2 + Math.Sin(2 * Math.PI * k / 1000.0 / period)))
                .ToArray();
        }

        private static SfRadialMenu ReportMenu(Activity summary)
        {
            return AppSteps.FindView<SfRadialMenu>(TestHost.OnMain(() => summary.FindViewById<RelativeLayout>(Resource.Id.emg_summary_root)));
        }

        // Records at least `dataSeconds` seconds of data, stops, and returns the summary opened.
        private static EMGSummaryActivity Record(FirstActivity app, double dataSeconds)
        {
            AppSteps.TapMenuItem(AppSteps.LiveMenu(app), AppSteps.RecordItem);
            TestHost.WaitFor(() => app.IsRecordRunning, "recording runs");
            // Two RMS channels of 4-byte values at 133 samples a second: wait until the file holds that much data.
            var folder = new DirectoryInfo(Path.Combine(TestHost.SummaryFolder, RmsFolder));
            TestHost.WaitFor(() => folder.GetFiles("*.shpf").OrderBy(f => f.LastWriteTimeUtc).Last().Length > dataSeconds * 2 * 133 * 4,
                "the recording holds " + dataSeconds + " s");
            AppSteps.TapMenuItem(AppSteps.LiveMenu(app), AppSteps.RecordItem);
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is EMGSummaryActivity, "the summary is shown");
            return (EMGSummaryActivity)AndroidHost.CurrentActivity;
        }

        // Opens the file browser from the options menu, goes into the EMG RMS folder and taps the recording.
        private static EMGSummaryActivity OpenInFileBrowser(FirstActivity app, string file)
        {
            AppSteps.StopPlaying(app, AppSteps.LiveMenu(app));
            var browser = AppSteps.OpenFileBrowser(app);
            AppSteps.TapBrowserRow(browser, RmsFolder);
            AppSteps.TapBrowserRow(browser, Path.GetFileName(file));
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is EMGSummaryActivity, "the summary is shown");
            return (EMGSummaryActivity)AndroidHost.CurrentActivity;
        }

        // The RMS channels of a recorded file, read back with the file library.
        private static List<RecordedChannel> ReadRms(string file, out DateTime start)
        {
            List<ShpfChannelParameter> parameters;
            var values = AppSteps.ReadShpf(file, out parameters);
            start = DateTime.Parse(parameters[0].StartTime);
            var channels = parameters.Select((p, i) => new RecordedChannel
            {
                Name = p.Name, Rate = p.PerChannelSampleRate, Values = values[i].Select(v => (double)(v * 1000f)).ToList()
            });
            return channels.Where(c => c.Name.IndexOf("RMS", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        private static List<SummaryDataPoint> Points(Activity summary, int chartId, int series = 0)
        {
            return TestHost.OnMain(() => ((IEnumerable<SummaryDataPoint>)summary.FindViewById<SfChart>(chartId).Series[series].ItemsSource).ToList());
        }

        // Each channel's share of the pie is its value over the sum of all channels' values.
        private static void AssertShares(IList<double> expected, List<SummaryDataPoint> pie)
        {
            Assert.Equal(expected.Count, pie.Count);
            for (int i = 0; i < expected.Count; i++)
            {
                Assert.Equal(expected[i], pie[i].YValue, 4);
                Assert.Equal(expected[i] / expected.Sum(), pie[i].YValue / pie.Sum(p => p.YValue), 4);
            }
        }

        private static void AssertSummaryOf(Activity summary, List<RecordedChannel> channels, Func<RecordedChannel, IEnumerable<double>> window)
        {
            Assert.Equal(channels.Select(c => c.Name), Points(summary, Resource.Id.emg_pie_chart_1).Select(p => (string)p.XValue));
            AssertShares(channels.Select(c => window(c).Max()).ToList(), Points(summary, Resource.Id.emg_pie_chart_1));
            AssertShares(channels.Select(c => window(c).Average()).ToList(), Points(summary, Resource.Id.emg_pie_chart_2));
        }

        [Fact]
        public void RecordingOpensSummaryWithPeakAndMeanSharesAndWritesPdf()
        {
            var app = StartStreaming();
            var files = new List<string>();

            // Two recordings of different lengths, each summarised as it stops; then the first again, tapped in the file browser.
            foreach (var seconds in new[] { 5.0, 12.0, 0 })
            {
                var summary = seconds > 0 ? Record(app, seconds) : OpenInFileBrowser(app, files[0]);
                string file = TestHost.OnMain(() => summary.Intent.GetStringExtra("datafile"));
                files.Add(file);
                Assert.Equal(RmsFolder, Path.GetFileName(Path.GetDirectoryName(file)));
                var channels = ReadRms(file, out DateTime start);
                Assert.Equal(2, channels.Count);
                Assert.True(channels[0].Values.Count >= (seconds > 0 ? seconds : 5.0) * channels[0].Rate);
                AssertSummaryOf(summary, channels, c => c.Values);
                Assert.Equal(Path.GetFileNameWithoutExtension(file), TestHost.OnMain(() => summary.FindViewById<EditText>(Resource.Id.TitleEditText).Text));

                // The pdf item writes <run>.pdf next to the recording; the back item closes the report.
                var menu = ReportMenu(summary);
                AppSteps.TapMenuItem(menu, PdfItem);
                Assert.True(File.Exists(Path.ChangeExtension(file, ".pdf")));
                AppSteps.TapMenuItem(menu, BackItem);
                TestHost.WaitFor(() => !(AndroidHost.CurrentActivity is EMGSummaryActivity), "the report is closed");
            }
            Assert.Equal(files[0], files[2]);
            Assert.True(new FileInfo(files[1]).Length > new FileInfo(files[0]).Length);
            Assert.NotEqual(files[0], files[1]);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void TimeChartKeepsEveryStepthSampleAtItsRecordedTime()
        {
            var summary = Record(StartStreaming(), 20.0);
            var channels = ReadRms(TestHost.OnMain(() => summary.Intent.GetStringExtra("datafile")), out DateTime start);

            for (int i = 0; i < channels.Count; i++)
            {
                var values = channels[i].Values;
                int step = values.Count / 1000;
                Assert.True(step >= 2, "the recording holds more than 2000 samples");
                var line = Points(summary, Resource.Id.emg_line_chart, i);
                Assert.Equal((values.Count + step - 1) / step, line.Count);
                for (int k = 0; k < line.Count; k += 97)
                {
                    Assert.Equal(values[k * step], line[k].YValue, 4);
                    Assert.Equal(start.AddSeconds((double)k * step / channels[i].Rate), (DateTime)line[k].XValue, TimeSpan.FromMilliseconds(1));
                }
            }
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void ChosenRangeRebuildsSharesFromTheSamplesInsideIt()
        {
            var summary = Record(StartStreaming(), 6.0);
            var channels = ReadRms(TestHost.OnMain(() => summary.Intent.GetStringExtra("datafile")), out DateTime start);
            var menu = ReportMenu(summary);

            // The range item opens the range viewer over the whole recording.
            var dialog = OpenRangeViewer(menu);
            var navigator = TestHost.OnMain(() => dialog.FindViewById<SfDateTimeRangeNavigator>(Resource.Id.dateTimeRangeNavigator));
            double recorded = (double)channels[0].Values.Count / channels[0].Rate;
            Assert.InRange((navigator.Maximum.Time - navigator.Minimum.Time) / 1000.0, recorded - 1, recorded + 1);

            // Saved as shown, without moving a thumb, the window is the range the navigator shows.
            double shownFrom = (navigator.ViewRangeStart.Time - Date(start, 0).Time) / 1000.0;
            double shownTo = (navigator.ViewRangeEnd.Time - Date(start, 0).Time) / 1000.0;
            TestHost.OnMain(() => dialog.FindViewById<Button>(Resource.Id.SaveButton).PerformClick());
            Assert.Empty(AndroidHost.Errors);
            AssertSummaryOf(summary, channels, c => Window(c, shownFrom, shownTo));

            dialog = OpenRangeViewer(menu);
            navigator = TestHost.OnMain(() => dialog.FindViewById<SfDateTimeRangeNavigator>(Resource.Id.dateTimeRangeNavigator));
            // A window from 1.5 s to past the end (the end thumb dragged to the navigator's last instant) keeps the samples from 1.5 s on.
            TestHost.OnMain(() =>
            {
                navigator.SelectRange(Date(start, 1.5), new Java.Util.Date(navigator.Maximum.Time + 5000));
                dialog.FindViewById<Button>(Resource.Id.SaveButton).PerformClick();
            });
            AssertSummaryOf(summary, channels, c => Window(c, 1.5, double.MaxValue));

            // A window inside the recording: from 1 s to 2.5 s, both ends included.
            dialog = OpenRangeViewer(menu);
            navigator = TestHost.OnMain(() => dialog.FindViewById<SfDateTimeRangeNavigator>(Resource.Id.dateTimeRangeNavigator));
            TestHost.OnMain(() =>
            {
                navigator.SelectRange(Date(start, 1.0), Date(start, 2.5));
                dialog.FindViewById<Button>(Resource.Id.SaveButton).PerformClick();
            });
            AssertSummaryOf(summary, channels, c => Window(c, 1.0, 2.5));
            Assert.Empty(AndroidHost.Errors);
        }

        // Taps the report's range item; returns the range viewer's view once its dialog is shown.
        private static View OpenRangeViewer(SfRadialMenu menu)
        {
            AppSteps.TapMenuItem(menu, RangeItem);
            TestHost.WaitFor(() => AndroidHost.Dialogs.Any(d => d.Window.DecorView.FindViewById<SfDateTimeRangeNavigator>(Resource.Id.dateTimeRangeNavigator) != null),
                "the range viewer is shown");
            return TestHost.OnMain(() => AndroidHost.Dialogs.Last().Window.DecorView);
        }

        // The samples recorded from `from` to `to` seconds after the start, both ends included.
        private static IEnumerable<double> Window(RecordedChannel channel, double from, double to)
        {
            return channel.Values.Where((v, k) => (double)k / channel.Rate >= from && (double)k / channel.Rate <= to);
        }

        private static Java.Util.Date Date(DateTime start, double seconds)
        {
            return new Java.Util.Date(new DateTimeOffset(DateTime.SpecifyKind(start.AddSeconds(seconds), DateTimeKind.Local)).ToUnixTimeMilliseconds());
        }
    }
}
