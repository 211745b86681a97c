using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using DelsysAPI.Pipelines;
using DelsysAPI.Simulation;
using DelsysAPI.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shpf;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.Util;
using VelleRel.TrignoSummary;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// The user's steps the job tests share: start the app, select sensors in the drawer, work a live screen's radial
    /// menu, record and answer the save-as dialog, open screens from the options menu, tap rows of the file browser;
    /// and what the tests read back (views, dialogs, recordings).
    /// </summary>
    internal static class AppSteps
    {
        // The live screens' radial menu holds its items in a fixed order: play (a second tap stops), record (a second tap
        // stops the recording), home.
        public const int PlayItem = 0;
        public const int RecordItem = 1;
        public const int HomeItem = 2;

        /// <summary>
        /// Launches the app (Setting.json removed unless kept) and waits until its automatic scan is over.
        /// </summary>
        public static FirstActivity LaunchAndWaitForScan(SimulatedDeviceSource source, bool keepSettings = false)
        {
            var app = TestHost.Launch(source, keepSettings);
            WaitForScan(source);
            return app;
        }

        /// <summary>
        /// Launches the app with the Setting.json given and waits for its automatic scan. The file is written after the
        /// earlier run is shut down (an earlier run still open would write its own settings when it closes); with
        /// emptySummaryFolder the recordings of earlier tests are deleted first.
        /// </summary>
        public static FirstActivity LaunchWithSettings(SimulatedDeviceSource source, string settingJson, bool emptySummaryFolder = false)
        {
            AndroidHost.Shutdown();
            Directory.CreateDirectory(AndroidHost.FilesDir);
            if (emptySummaryFolder && Directory.Exists(TestHost.SummaryFolder))
            {
                Directory.Delete(TestHost.SummaryFolder, true);
            }
            File.WriteAllText(TestHost.SettingFile, settingJson);
            return LaunchAndWaitForScan(source, keepSettings: true);
        }

        public static FirstActivity LaunchWithSettings(SimulatedDeviceSource source, UserSettings settings)
        {
            return LaunchWithSettings(source, JsonConvert.SerializeObject(settings));
        }

        /// <summary>
        /// Launches the app without Setting.json, waits for the scan and selects the sensors given in the drawer's list.
        /// </summary>
        public static FirstActivity LaunchAndSelect(SimulatedDeviceSource source, params Guid[] selected)
        {
            var app = LaunchAndWaitForScan(source);
            foreach (Guid id in selected)
            {
                SelectSensor(app, id);
            }
            return app;
        }

        // The automatic scan is over: its dialog is closed and the drawer's list holds each of the source's sensors.
        public static void WaitForScan(SimulatedDeviceSource source)
        {
            TestHost.WaitFor(() => AndroidHost.Dialogs.Count == 0 && Singleton.Instance.SensorList.Count == source.Sensors.Count
                && source.Sensors.All(s => Singleton.Instance.SensorList.Any(t => t.SensorID == s.Id)), "the scan lists the sensors");
        }

        public static int IndexOfSensor(Guid id)
        {
            return TestHost.OnMain(() => Singleton.Instance.SensorList.FindIndex(s => s.SensorID == id));
        }

        // The group rows of the drawer's sensor list, top to bottom (an expanded sensor's child row is passed over).
        public static List<View> SensorRows(Activity app)
        {
            var list = app.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView);
            var rows = new List<View>();
            for (int i = 0; i < list.ChildCount; i++)
            {
                if (list.GetChildAt(i).FindViewById(Resource.Id.DeviceNameTextView) != null)
                {
                    rows.Add(list.GetChildAt(i));
                }
            }
            return rows;
        }

        // Taps a view of a group row of the drawer's sensor list: the check area (IsSelctSensorImageView of
        // ExpandableTrignoBTListAdapter) selects or deselects the sensor, the expand area opens its child row.
        public static void TapInSensorRow(Activity app, int row, int viewId)
        {
            TestHost.OnMain(() => SensorRows(app)[row].FindViewById(viewId).PerformClick());
            AndroidHost.WaitIdle(TimeSpan.FromSeconds(5));
        }

        // Taps the check area of the sensor's row in the drawer's list and waits until the sensor is selected.
        public static void SelectSensor(FirstActivity app, Guid id)
        {
            int index = IndexOfSensor(id);
            TapInSensorRow(app, index, Resource.Id.IsSelctSensorImageView);
            TestHost.WaitFor(() => Singleton.Instance.SensorList[index].IsSelected, "the sensor is selected");
        }

        // Taps the check area of every listed sensor, then waits until the SDK has selected them all.
        public static void SelectAllSensors(FirstActivity app)
        {
            int count = TestHost.OnMain(() => Singleton.Instance.SensorList.Count);
            for (int index = 0; index < count; index++)
            {
                int row = index;
                TapInSensorRow(app, row, Resource.Id.IsSelctSensorImageView);
                TestHost.WaitFor(() => Singleton.Instance.SensorList[row].IsSelected, "sensor " + row + " is selected");
            }
            TestHost.WaitFor(() => PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count == count
                && PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.All(c => c.State == SelectionState.Selected),
                "the sensors are selected");
        }

        // The live screen shown in FirstActivity's major container, or null.
        public static BaseRealTimeDataFragment LiveScreen(FirstActivity app)
        {
            return TestHost.OnMain(() => app.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer) as BaseRealTimeDataFragment);
        }

        // The radial menu of the live screen shown, or null.
        public static SfRadialMenu LiveMenu(FirstActivity app)
        {
            return TestHost.OnMain(() =>
            {
                var screen = LiveScreen(app);
                return screen == null ? null : FindView<SfRadialMenu>(screen.View);
            });
        }

        /// <summary>
        /// Taps the button that opens a live screen; the screen of that kind is shown once the click's work has run.
        /// Returns the screen's radial menu.
        /// </summary>
        public static SfRadialMenu OpenLiveScreen<TScreen>(FirstActivity app, int button) where TScreen : BaseRealTimeDataFragment
        {
            TestHost.OnMain(() => app.FindViewById<Button>(button).PerformClick());
            Assert.True(LiveScreen(app) is TScreen, "the live screen " + typeof(TScreen).Name + " opens");
            var menu = LiveMenu(app);
            Assert.NotNull(menu);
            return menu;
        }

        // The cyclic button opens the choice of RMS or RMS+ACC.
        public static void OpenCyclicChoice(FirstActivity app)
        {
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.CyclicBtn).PerformClick());
            Assert.True(TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.rmsBtn) != null), "the cyclic choice opens");
        }

        // The cyclic button, then RMS or RMS+ACC: the onset cycle screen; returns its radial menu.
        public static SfRadialMenu OpenCyclicScreen(FirstActivity app, int modeButton)
        {
            OpenCyclicChoice(app);
            return OpenLiveScreen<OnsetCyclicDataFragment>(app, modeButton);
        }

        public static void TapMenuItem(SfRadialMenu menu, int item)
        {
            TestHost.OnMain(() => menu.Items[item].PerformTap());
        }

        public static void Play(FirstActivity app, SfRadialMenu menu)
        {
            TapMenuItem(menu, PlayItem);
            TestHost.WaitFor(() => app.IsTaskRunning, "streaming starts");
        }

        public static void StopPlaying(FirstActivity app, SfRadialMenu menu)
        {
            TapMenuItem(menu, PlayItem);
            TestHost.WaitFor(() => !app.IsTaskRunning, "streaming stops");
        }

        // Record (without countdown the recording runs at once), let the stream run for the seconds given, stop recording.
        public static void Record(FirstActivity app, SfRadialMenu menu, double seconds)
        {
            TapMenuItem(menu, RecordItem);
            Assert.True(TestHost.OnMain(() => app.IsRecordRunning));
            AndroidHost.RunFor(TimeSpan.FromSeconds(seconds));
            TapMenuItem(menu, RecordItem);
        }

        // The save-as dialog shown when a recording stops with rename on save.
        public static AlertDialog SaveAsDialog()
        {
            TestHost.WaitFor(() => AndroidHost.Dialogs.LastOrDefault() is AlertDialog, "the save-as dialog shows");
            return (AlertDialog)AndroidHost.Dialogs.Last();
        }

        // Saves the recording under the name typed into the save-as dialog (null keeps the name offered).
        public static void SaveAs(string name)
        {
            var dialog = SaveAsDialog();
            TestHost.OnMain(() =>
            {
                if (name != null)
                {
                    FindView<EditText>(dialog.Window.DecorView).Text = name;
                }
                dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            });
        }

        /// <summary>
        /// Lets the cycle screen's stream run out once its peak chart holds the cycles counted; returns the peaks (mV,
        /// rounded to 3 places).
        /// </summary>
        public static List<double> WaitForCyclePeaks(FirstActivity app, ObservableCollection<SummaryDataPoint> peaks, int cycles)
        {
            TestHost.WaitFor(() => peaks.Count >= cycles, cycles + " cycles are cut");
            TestHost.WaitFor(() => !app.IsTaskRunning, "the stream ends");
            return TestHost.OnMain(() => peaks.Select(p => Math.Round(p.YValue, 3)).ToList());
        }

        // The shown dialog holding a view with this id, or null.
        public static Dialog DialogWith(int viewId)
        {
            return TestHost.OnMain(() => AndroidHost.Dialogs.LastOrDefault(d => d.FindViewById(viewId) != null));
        }

        public static void ChooseOptionsItem(FirstActivity app, int itemId)
        {
            TestHost.OnMain(() => app.OnOptionsItemSelected(AndroidHost.GetOptionsMenu(app).FindItem(itemId)));
        }

        // Opens the settings screen from the first activity's options menu, as a user would.
        public static AppsettingActivity OpenSettings(FirstActivity app)
        {
            ChooseOptionsItem(app, Resource.Id.action_setting);
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is AppsettingActivity, "the settings screen is shown");
            return (AppsettingActivity)AndroidHost.CurrentActivity;
        }

        public static void LeaveSettings(AppsettingActivity settings)
        {
            TestHost.OnMain(() => settings.OnBackPressed());
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is FirstActivity, "the first activity is back");
        }

        public static FileBrowserActivity OpenFileBrowser(FirstActivity app)
        {
            ChooseOptionsItem(app, Resource.Id.action_filebrowser);
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is FileBrowserActivity, "the file browser opens");
            return (FileBrowserActivity)AndroidHost.CurrentActivity;
        }

        // The file names the file browser's rows stand for (each row's more button holds the full path).
        public static List<string> BrowserRowFiles(FileBrowserActivity browser)
        {
            return TestHost.OnMain(() =>
            {
                var list = browser.FindViewById<ListView>(Resource.Id.lvFileList);
                var files = new List<string>();
                for (int i = 0; i < list.ChildCount; i++)
                {
                    files.Add(Path.GetFileName(list.GetChildAt(i).FindViewById<ImageView>(Resource.Id.MoreButton).Tag.ToString()));
                }
                return files;
            });
        }

        public static int BrowserRowOf(FileBrowserActivity browser, string fileName)
        {
            int row = BrowserRowFiles(browser).IndexOf(fileName);
            Assert.True(row >= 0, fileName + " is listed");
            return row;
        }

        // Taps the file browser's row of a folder (goes into it) or of a file (opens it).
        public static void TapBrowserRow(FileBrowserActivity browser, string fileName)
        {
            int row = BrowserRowOf(browser, fileName);
            TestHost.OnMain(() =>
            {
                var list = browser.FindViewById<ListView>(Resource.Id.lvFileList);
                list.PerformItemClick(list.GetChildAt(row), row, row);
            });
        }

        // Every view of the type under the view (itself included), depth first.
        public static List<T> AllViews<T>(View view) where T : View
        {
            var found = new List<T>();
            if (view is T match)
            {
                found.Add(match);
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    found.AddRange(AllViews<T>(group.GetChildAt(i)));
                }
            }
            return found;
        }

        // The first view of the type under the view (itself included), depth first, or null.
        public static T FindView<T>(View view) where T : View
        {
            return AllViews<T>(view).FirstOrDefault();
        }

        // The recorded values of each channel of a .shpf file, frame after frame, and the channels' parameters.
        public static List<float>[] ReadShpf(string path, out List<ShpfChannelParameter> channels)
        {
            using (var stream = File.OpenRead(path))
            {
                var file = new ShpfFile();
                file.LoadShpfFile(stream);
                channels = file.ReadParameterList();
                var values = channels.Select(c => new List<float>()).ToArray();
                for (int f = 0; f < file.TotalFrames; f++)
                {
                    float[] frame = file.ReadDataFrame();
                    int at = 0;
                    for (int c = 0; c < channels.Count; c++)
                    {
                        values[c].AddRange(frame.Skip(at).Take(channels[c].ChannelWidth));
                        at += channels[c].ChannelWidth;
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// A cyclic or customized recording saved under the name: the summary shown reads it, the folder holds it and its
        /// .config only, the file holds frames, and the config holds the live screen's trigger map (one sensor as the source
        /// of trigger 1).
        /// </summary>
        public static void AssertRecordingWithConfig(string folder, string name)
        {
            Assert.Equal(Path.Combine(folder, name + ".shpf"), TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("datafile")));
            Assert.Equal(new[] { name + ".config", name + ".shpf" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            Assert.NotEmpty(ReadShpf(Path.Combine(folder, name + ".shpf"), out _)[0]);
            var map = JObject.Parse(File.ReadAllText(Path.Combine(folder, name + ".config")))["TriggerMap"];
            Assert.Single(map);
            Assert.Equal(1, (int)map[0]["SourceIndex"]);
            Assert.Equal(1, (int)map[0]["TriggerIndex"]);
        }

        /// <summary>
        /// The cyclic summary shown of a recording of four cycles (10..40 mV bursts): the cycles on the line chart and their
        /// mean with a band of one population standard deviation (√125 mV) on the average chart.
        /// </summary>
        public static void AssertCycleSummary(Activity summary)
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

        /// <summary>
        /// Silence, then one burst per amplitude (a constant level for half the period, then zero), then silence. The
        /// moving RMS of the input crosses any threshold below the amplitudes once per burst, at its onset.
        /// </summary>
        public static List<double> Bursts(int lead, int period, params double[] amplitudes)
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
    }
}
