using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Views;
using Android.Widget;
using ClosedXML.Excel;
using DelsysAPI.Pipelines;
using DelsysAPI.Simulation;
using DelsysAPI.Utils;
using Shpf;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.SummaryActivitys;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoGlobal;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J12: browse and manage the recordings under Download/Trigno Summary in the file browser.
    /// </summary>
    public class FileBrowserTests
    {
        private const int AllFilter = 3;
        private const int XlsxFilter = 2;

        private static string RmsFolder
        {
            get { return Path.Combine(TestHost.SummaryFolder, "EMG RMS"); }
        }

        private static string CyclicFolder
        {
            get { return Path.Combine(TestHost.SummaryFolder, "Cyclic"); }
        }

        [Fact]
        public void BrowseOpenRenameExportShareDeleteAndMoveAround()
        {
            var app = LaunchWithSensors(0.001, 0.002);
            var live = OpenLiveScreen(app, Resource.Id.EmgSummaryBtn, Resource.Id.ButtonArea);
            Record(app, live, "walkA", "walkB");
            var browser = OpenBrowser(app);
            Assert.Equal("Data", TestHost.OnMain(() => browser.FindViewById<TextView>(Resource.Id.TvRFFileName).Text));
            Assert.Equal(new[] { "Customized", "Cyclic", "EMG RMS" }, Names(browser).OrderBy(n => n));

            TapRow(browser, "EMG RMS");
            Assert.Equal("EMG RMS", TestHost.OnMain(() => browser.FindViewById<TextView>(Resource.Id.TvRFFileName).Text));
            Assert.Equal(new[] { "walkA", "walkB" }, Names(browser).OrderBy(n => n));
            TapRow(browser, "walkA.shpf");
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is EMGSummaryActivity, "the EMG summary opens");
            Assert.Equal(Path.Combine(RmsFolder, "walkA.shpf"), TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("datafile")));
            TestHost.OnMain(() => AndroidHost.CurrentActivity.OnBackPressed());
            TestHost.WaitFor(() => AndroidHost.CurrentActivity == browser, "back in the file browser");

            Rename(browser, "walkB.shpf", "walkB2");
            Assert.True(File.Exists(Path.Combine(RmsFolder, "walkB2.shpf")));
            Assert.False(File.Exists(Path.Combine(RmsFolder, "walkB.shpf")));

            ExportToExcel(browser, "walkA.shpf");
            Assert.True(File.Exists(Path.Combine(RmsFolder, "walkA.xlsx")));

            // Up to the root, then the whole EMG RMS folder is packaged and shared.
            TestHost.OnMain(() => browser.FindViewById<ImageButton>(Resource.Id.BtRfGoBack).PerformClick());
            Assert.Equal("Data", TestHost.OnMain(() => browser.FindViewById<TextView>(Resource.Id.TvRFFileName).Text));
            string zip = Path.Combine(AndroidHost.DownloadDir, "data.zip");
            File.Delete(zip);
            RowMenu(browser, "EMG RMS", Resource.Id.FileMenuShare);
            Dialog packaging = TopDialog();
            TestHost.WaitFor(() => packaging.FindViewById<TextView>(Resource.Id.exportstatus_txt).Text == "Ready", "the zip is packaged");
            var shared = CaptureConsole(() => packaging.FindViewById<Button>(Resource.Id.export_button).PerformClick());
            Assert.Contains("Intent to another app", shared);
            using (var archive = ZipFile.OpenRead(zip))
            {
                Assert.Equal(new[] { "EMG RMS/walkA.shpf", "EMG RMS/walkA.xlsx", "EMG RMS/walkB2.shpf" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                using (var entry = new BinaryReader(archive.GetEntry("EMG RMS/walkA.shpf").Open()))
                {
                    Assert.Equal(File.ReadAllBytes(Path.Combine(RmsFolder, "walkA.shpf")), entry.ReadBytes(1 << 20));
                }
            }

            // Delete asks first, then removes the file; the root button comes back from the sub-folder.
            TapRow(browser, "EMG RMS");
            RowMenu(browser, "walkB2.shpf", Resource.Id.FileMenuDelete);
            Dialog confirm = TopDialog();
            TestHost.OnMain(() => Positive(confirm).PerformClick());
            Assert.False(File.Exists(Path.Combine(RmsFolder, "walkB2.shpf")));
            Assert.Equal(new[] { "walkA" }, Names(browser));
            TestHost.OnMain(() => browser.FindViewById<ImageButton>(Resource.Id.BtRfHomepage).PerformClick());
            Assert.Equal(new[] { "Customized", "Cyclic", "EMG RMS" }, Names(browser).OrderBy(n => n));

            TestHost.OnMain(() => browser.FindViewById<Button>(Resource.Id.BtHome).PerformClick());
            TestHost.WaitFor(() => AndroidHost.CurrentActivity == app, "home closes the browser");
            Assert.Empty(AndroidHost.Errors);
        }

        /// <summary>
        /// A cyclic recording comes with its trigger file: the type filter shows recordings, spreadsheets or all files
        /// but the trigger file; the recording opens the cyclic summary with its trigger file; a rename takes the pair
        /// along; a folder cannot be renamed onto an existing one.
        /// </summary>
        [Fact]
        public void FilterHidesTriggerFilesRenameTakesThePairAndExistingNameIsRefused()
        {
            var app = LaunchWithSensors(0.003);
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.CyclicBtn).PerformClick());
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.rmsBtn).PerformClick());
            var live = FindView<SfRadialMenu>(() => app.FindViewById(Resource.Id.onsetrootlayout));
            Record(app, live, "lap");
            Assert.True(File.Exists(Path.Combine(CyclicFolder, "lap.config")));
            var browser = OpenBrowser(app);
            TapRow(browser, "Cyclic");
            ExportToExcel(browser, "lap.shpf");

            Assert.Equal(new[] { "lap.shpf" }, Files(browser));
            SelectFilter(browser, XlsxFilter);
            Assert.Equal(new[] { "lap.xlsx" }, Files(browser));
            SelectFilter(browser, AllFilter);
            Assert.Equal(new[] { "lap.shpf", "lap.xlsx" }, Files(browser).OrderBy(n => n));

            TapRow(browser, "lap.shpf");
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is CustomizedCyclicSummaryActivity, "the cyclic summary opens");
            Assert.Equal(Path.Combine(CyclicFolder, "lap.config"), TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("triggerfile")));
            TestHost.OnMain(() => AndroidHost.CurrentActivity.OnBackPressed());
            TestHost.WaitFor(() => AndroidHost.CurrentActivity == browser, "back in the file browser");

            Rename(browser, "lap.shpf", "lap2");
            Assert.Equal(new[] { "lap.xlsx", "lap2.config", "lap2.shpf" }, Directory.GetFiles(CyclicFolder).Select(Path.GetFileName).OrderBy(n => n));

            TestHost.OnMain(() => browser.FindViewById<ImageButton>(Resource.Id.BtRfGoBack).PerformClick());
            Rename(browser, "Customized", "Cyclic");
            Assert.Contains("Renaming the folder failed", AndroidHost.Toasts);
            Assert.True(Directory.Exists(Path.Combine(TestHost.SummaryFolder, "Customized")));
            Assert.Equal(3, Directory.GetFiles(CyclicFolder).Length);
            Assert.Empty(AndroidHost.Errors);
        }

        /// <summary>
        /// The spreadsheet holds a time and a value column per channel (time in steps of the channel's sample interval,
        /// the values being the recorded ones, frame after frame), under a header row.
        /// </summary>
        [Fact]
        public void ExportWritesTimeAndValueColumnsPerChannel()
        {
            var app = LaunchWithSensors(0.001, 0.004);
            var live = OpenLiveScreen(app, Resource.Id.EmgSummaryBtn, Resource.Id.ButtonArea);
            Record(app, live, "sprint");
            var browser = OpenBrowser(app);
            TapRow(browser, "EMG RMS");
            ExportToExcel(browser, "sprint.shpf");

            string shpf = Path.Combine(RmsFolder, "sprint.shpf");
            List<ShpfChannelParameter> channels;
            List<float>[] recorded = ReadChannels(shpf, out channels);
            Assert.Equal(2, channels.Count);
            using (var book = new XLWorkbook(Path.Combine(RmsFolder, "sprint.xlsx")))
            {
                var sheet = book.Worksheet(1);
                for (int c = 0; c < 2; c++)
                {
                    int timeColumn = 2 * c + 1;
                    Assert.Equal("X[s]", sheet.Cell(1, timeColumn).GetString());
                    Assert.Equal(channels[c].Name, sheet.Cell(1, timeColumn + 1).GetString());
                    double step = Math.Round(1.0 / channels[c].PerChannelSampleRate, 4);
                    Assert.True(recorded[c].Count > 50, "samples recorded: " + recorded[c].Count);
                    for (int k = 0; k < recorded[c].Count; k++)
                    {
                        Assert.Equal(k * step, sheet.Cell(k + 2, timeColumn).GetDouble(), 6);
                        Assert.Equal(recorded[c][k], sheet.Cell(k + 2, timeColumn + 1).GetDouble(), 12);
                    }
                    Assert.True(sheet.Cell(recorded[c].Count + 2, timeColumn + 1).IsEmpty());
                }
                // The RMS of each sensor's square wave is its (slowly rising) amplitude.
                Assert.InRange(sheet.Cell(10, 2).GetDouble(), 0.001, 0.0011);
                Assert.InRange(sheet.Cell(10, 4).GetDouble(), 0.004, 0.0044);
            }
            Assert.Empty(AndroidHost.Errors);
        }

        // Starts the app on an empty Trigno Summary, without countdown and with save-as, with one type-14 sensor per
        // amplitude, each streaming a square wave of that amplitude, rising slowly (so the recorded values all differ);
        // the sensors are ticked in the drawer's list.
        private static FirstActivity LaunchWithSensors(params double[] amplitudes)
        {
            TestHost.PrepareStorage();
            if (Directory.Exists(TestHost.SummaryFolder))
            {
                Directory.Delete(TestHost.SummaryFolder, true);
            }
            File.WriteAllText(TestHost.SettingFile, "{\"IsRenameEnable\":true,\"IsCountdownEnabled\":false,\"IsShowSummary\":false}");
            var source = TestHost.NewSource();
            for (int s = 0; s < amplitudes.Length; s++)
            {
                double a = amplitudes[s];
                source.AddSensor(new Guid("00000000-0000-0000-0000-0000000012a" + s), "0000A00" + s, "14", "1.2.0")
                    .SetSamples(SimulatedInput.AnalogA, Enumerable.Range(0, 200000).Select(i => (i % 2 == 0 ? a : -a) * (1 + i * 1e-6)));
            }
            var app = TestHost.Launch(source, keepSettings: true);
            var list = TestHost.OnMain(() => app.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView));
            TestHost.WaitFor(() => PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count == amplitudes.Length
                && Singleton.Instance.SensorList.Count == amplitudes.Length && list.ChildCount == amplitudes.Length, "the scan lists the sensors");
            TestHost.OnMain(() =>
            {
                for (int i = 0; i < amplitudes.Length; i++)
                {
                    if (!Singleton.Instance.SensorList[i].IsSelected)
                    {
                        list.GetChildAt(i).FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView).PerformClick();
                    }
                }
            });
            TestHost.WaitFor(() => PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.All(c => c.State == SelectionState.Selected),
                "the sensors are selected");
            return app;
        }

        private static SfRadialMenu OpenLiveScreen(FirstActivity app, int button, int menuArea)
        {
            TestHost.OnMain(() => app.FindViewById<Button>(button).PerformClick());
            return FindView<SfRadialMenu>(() => app.FindViewById(menuArea));
        }

        // Play, then per name: record for a moment, stop recording and save it under the name; then stop playing (radial
        // menu items 0 and 1).
        private static void Record(FirstActivity app, SfRadialMenu menu, params string[] names)
        {
            TestHost.OnMain(() => menu.Items[0].PerformTap());
            TestHost.WaitFor(() => app.IsTaskRunning, "streaming starts");
            foreach (string name in names)
            {
                TestHost.OnMain(() => menu.Items[1].PerformTap());
                TestHost.WaitFor(() => app.IsRecordRunning, "recording starts");
                AndroidHost.RunFor(TimeSpan.FromSeconds(0.4));
                TestHost.OnMain(() => menu.Items[1].PerformTap());
                Dialog saveAs = TopDialog();
                TestHost.OnMain(() =>
                {
                    FindView<EditText>(saveAs.Window.DecorView).Text = name;
                    Positive(saveAs).PerformClick();
                });
            }
            TestHost.OnMain(() => menu.Items[0].PerformTap());
            TestHost.WaitFor(() => !app.IsTaskRunning, "streaming stops");
        }

        private static FileBrowserActivity OpenBrowser(FirstActivity app)
        {
            TestHost.OnMain(() => app.OnOptionsItemSelected(AndroidHost.GetOptionsMenu(app).FindItem(Resource.Id.action_filebrowser)));
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is FileBrowserActivity, "the file browser opens");
            return (FileBrowserActivity)AndroidHost.CurrentActivity;
        }

        // The list's rows: the full path each row's more button stands for.
        private static List<string> RowPaths(FileBrowserActivity browser)
        {
            return TestHost.OnMain(() =>
            {
                var list = browser.FindViewById<ListView>(Resource.Id.lvFileList);
                var paths = new List<string>();
                for (int i = 0; i < list.ChildCount; i++)
                {
                    paths.Add(list.GetChildAt(i).FindViewById<ImageView>(Resource.Id.MoreButton).Tag.ToString());
                }
                return paths;
            });
        }

        // The names the rows show.
        private static List<string> Names(FileBrowserActivity browser)
        {
            return TestHost.OnMain(() =>
            {
                var list = browser.FindViewById<ListView>(Resource.Id.lvFileList);
                var names = new List<string>();
                for (int i = 0; i < list.ChildCount; i++)
                {
                    names.Add(list.GetChildAt(i).FindViewById<TextView>(Resource.Id.F_filenamecolumn).Text);
                }
                return names;
            });
        }

        private static List<string> Files(FileBrowserActivity browser)
        {
            return RowPaths(browser).Select(Path.GetFileName).ToList();
        }

        private static int RowOf(FileBrowserActivity browser, string fileName)
        {
            int row = Files(browser).IndexOf(fileName);
            Assert.True(row >= 0, fileName + " is listed");
            return row;
        }

        private static void TapRow(FileBrowserActivity browser, string fileName)
        {
            int row = RowOf(browser, fileName);
            TestHost.OnMain(() =>
            {
                var list = browser.FindViewById<ListView>(Resource.Id.lvFileList);
                list.PerformItemClick(list.GetChildAt(row), row, row);
            });
        }

        // Opens the row's more menu and picks the item.
        private static void RowMenu(FileBrowserActivity browser, string fileName, int itemId)
        {
            int row = RowOf(browser, fileName);
            TestHost.OnMain(() => browser.FindViewById<ListView>(Resource.Id.lvFileList).GetChildAt(row).FindViewById<ImageView>(Resource.Id.MoreButton).PerformClick());
            Assert.True(TestHost.OnMain(() => AndroidHost.PopupMenus.Last().PerformMenuItemClick(itemId)));
        }

        private static void Rename(FileBrowserActivity browser, string fileName, string newName)
        {
            RowMenu(browser, fileName, Resource.Id.FileMenuRename);
            Dialog dialog = TopDialog();
            TestHost.OnMain(() =>
            {
                dialog.FindViewById<EditText>(Resource.Id.etToText).Text = newName;
                Positive(dialog).PerformClick();
            });
        }

        // Export to Excel under the name offered, wait until it is done, and close the dialog.
        private static void ExportToExcel(FileBrowserActivity browser, string fileName)
        {
            RowMenu(browser, fileName, Resource.Id.FileMenuExportExcel);
            Dialog export = TopDialog();
            TestHost.OnMain(() => export.FindViewById<Button>(Resource.Id.export_button).PerformClick());
            TestHost.WaitFor(() => export.FindViewById<TextView>(Resource.Id.exportstatus_txt).Text == "Done", "the export is done");
            TestHost.OnMain(() => export.FindViewById<Button>(Resource.Id.export_cancel_button).PerformClick());
        }

        private static void SelectFilter(FileBrowserActivity browser, int position)
        {
            TestHost.OnMain(() => browser.FindViewById<Spinner>(Resource.Id.SpinRFFileType).SetSelection(position));
        }

        // The dialog on top, once one is shown.
        private static Dialog TopDialog()
        {
            TestHost.WaitFor(() => AndroidHost.Dialogs.Count > 0, "a dialog is shown");
            return AndroidHost.Dialogs.Last();
        }

        private static Button Positive(Dialog dialog)
        {
            var framework = dialog as Android.App.AlertDialog;
            return framework != null ? framework.GetButton((int)DialogButtonType.Positive)
                : ((Android.Support.V7.App.AlertDialog)dialog).GetButton((int)DialogButtonType.Positive);
        }

        // The recorded values of each channel, frame after frame.
        private static List<float>[] ReadChannels(string path, out List<ShpfChannelParameter> channels)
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

        // What the app writes to the console while the action runs (the host logs intents to other apps there).
        private static string CaptureConsole(Action action)
        {
            var old = Console.Out;
            var output = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                TestHost.OnMain(action);
            }
            finally
            {
                Console.SetOut(old);
            }
            return output.ToString();
        }

        private static T FindView<T>(Func<View> root) where T : View
        {
            T found = null;
            TestHost.WaitFor(() => (found = FindView<T>(root())) != null, "a " + typeof(T).Name + " is shown");
            return found;
        }

        private static T FindView<T>(View root) where T : View
        {
            if (root is T found)
            {
                return found;
            }
            var group = root as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                T inner = FindView<T>(group.GetChildAt(i));
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }
    }
}
