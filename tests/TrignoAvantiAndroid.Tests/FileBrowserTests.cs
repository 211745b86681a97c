/*
 * Drives the app through the file browser against real files under the Trigno Summary folder. Each
 * test launches the app with simulated sensors, records from a live screen, opens the browser, and
 * then works only through taps, row menus and dialogs. Results are checked both on screen and on
 * disk, where the files are read back as zip, shpf or xlsx. The private helpers all run their view
 * access through TestHost.OnMain. They all find a dialog as the last one AndroidHost has seen, so
 * each helper expects its own action to be what raised the newest dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Widget;
using ClosedXML.Excel;
using DelsysAPI.Simulation;
using Shpf;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.SummaryActivitys;
using TrignoAvantiAndroid.TrignoActivity;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J12: browse and manage the recordings under Download/Trigno Summary in the file browser.
    /// </summary>
    public class FileBrowserTests
    {
        /// <summary>
        /// Positions passed to SelectFilter for the SpinRFFileType spinner. The tests show that 2
        /// lists only spreadsheets and 3 lists recordings and spreadsheets. The default selection
        /// lists only recordings.
        /// </summary>
        private const int AllFilter = 3;
        private const int XlsxFilter = 2;

        /// <summary>
        /// Sub-folders of TestHost.SummaryFolder that recordings land in: EMG RMS for the EMG
        /// summary live screen and Cyclic for the cyclic screen.
        /// </summary>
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
            // Two sensors with square waves of 0.001 and 0.002, so the recordings hold two
            // channels.
            var app = LaunchWithSensors(0.001, 0.002);
            var live = AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn);
            Record(app, live, "walkA", "walkB");
            var browser = AppSteps.OpenFileBrowser(app);
            // The browser starts at its root, titled "Data", which lists the three summary folders
            // whatever was recorded.
            Assert.Equal("Data", TestHost.OnMain(() => browser.FindViewById<TextView>(Resource.Id.TvRFFileName).Text));
            Assert.Equal(new[] { "Customized", "Cyclic", "EMG RMS" }, Names(browser).OrderBy(n => n));

            AppSteps.TapBrowserRow(browser, "EMG RMS");
            Assert.Equal("EMG RMS", TestHost.OnMain(() => browser.FindViewById<TextView>(Resource.Id.TvRFFileName).Text));
            // Rows show names without their extension: walkA.shpf is listed as "walkA", while
            // TapBrowserRow and RowMenu take the full file name.
            Assert.Equal(new[] { "walkA", "walkB" }, Names(browser).OrderBy(n => n));
            AppSteps.TapBrowserRow(browser, "walkA.shpf");
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is EMGSummaryActivity, "the EMG summary opens");
            // The summary gets the full path of the tapped file in its "datafile" extra.
            Assert.Equal(Path.Combine(RmsFolder, "walkA.shpf"), TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("datafile")));
            TestHost.OnMain(() => AndroidHost.CurrentActivity.OnBackPressed());
            // Comparing with the same browser instance checks that back returns to the existing
            // browser rather than a new one.
            TestHost.WaitFor(() => AndroidHost.CurrentActivity == browser, "back in the file browser");

            // Rename takes only the new base name; the file keeps its .shpf extension.
            Rename(browser, "walkB.shpf", "walkB2");
            Assert.True(File.Exists(Path.Combine(RmsFolder, "walkB2.shpf")));
            Assert.False(File.Exists(Path.Combine(RmsFolder, "walkB.shpf")));

            ExportToExcel(browser, "walkA.shpf");
            Assert.True(File.Exists(Path.Combine(RmsFolder, "walkA.xlsx")));

            // Up to the root, then the whole EMG RMS folder is packaged and shared.
            TestHost.OnMain(() => browser.FindViewById<ImageButton>(Resource.Id.BtRfGoBack).PerformClick());
            // The go-back button climbs from a sub-folder to the root, whose title is "Data"
            // again.
            Assert.Equal("Data", TestHost.OnMain(() => browser.FindViewById<TextView>(Resource.Id.TvRFFileName).Text));
            string zip = Path.Combine(AndroidHost.DownloadDir, "data.zip");
            // Removing any earlier archive means the one opened below must have been written by
            // this share; File.Delete does nothing when the file is absent.
            File.Delete(zip);
            RowMenu(browser, "EMG RMS", Resource.Id.FileMenuShare);
            // Sharing a folder first packages it into data.zip in the Download folder, and the
            // dialog shows "Ready" when packaging is done. The export button then raises a
            // request, which the host answers with Ok.
            Dialog packaging = TopDialog();
            TestHost.WaitFor(() => packaging.FindViewById<TextView>(Resource.Id.exportstatus_txt).Text == "Ready", "the zip is packaged");
            TestHost.OnMain(() => packaging.FindViewById<Button>(Resource.Id.export_button).PerformClick());
            Assert.True(AndroidHost.AnswerRequest(Result.Ok, null));
            using (var archive = ZipFile.OpenRead(zip))
            {
                // Entry names keep the folder as a prefix, and the archive holds every file in the
                // folder, including the exported spreadsheet.
                Assert.Equal(new[] { "EMG RMS/walkA.shpf", "EMG RMS/walkA.xlsx", "EMG RMS/walkB2.shpf" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                using (var entry = new BinaryReader(archive.GetEntry("EMG RMS/walkA.shpf").Open()))
                {
                    // ReadBytes reads at most 1 << 20 bytes (1 MiB), so the byte-for-byte match
                    // covers recordings up to that size.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(RmsFolder, "walkA.shpf")), entry.ReadBytes(1 << 20));
                }
            }

            // Delete asks first, then removes the file; the root button comes back from the sub-folder.
            AppSteps.TapBrowserRow(browser, "EMG RMS");
            // Deleting asks first; the file is gone only after the dialog's positive button.
            RowMenu(browser, "walkB2.shpf", Resource.Id.FileMenuDelete);
            Dialog confirm = TopDialog();
            TestHost.OnMain(() => Positive(confirm).PerformClick());
            Assert.False(File.Exists(Path.Combine(RmsFolder, "walkB2.shpf")));
            // Only "walkA" is left because the default filter hides walkA.xlsx.
            Assert.Equal(new[] { "walkA" }, Names(browser));

            // All files: a copy of the recording named without a dot is listed as a plain file and opens the EMG
            // summary titled with its whole name.
            File.Copy(Path.Combine(RmsFolder, "walkA.shpf"), Path.Combine(RmsFolder, "walkshpf"));
            // With all files shown, a name with no dot is listed as it stands.
            SelectFilter(browser, AllFilter);
            // walkA.shpf and walkA.xlsx both show as "walkA", so the name appears twice.
            Assert.Equal(new[] { "walkA", "walkA", "walkshpf" }, Names(browser).OrderBy(n => n));
            AppSteps.TapBrowserRow(browser, "walkshpf");
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is EMGSummaryActivity, "the EMG summary opens");
            // With no extension to strip, the summary title is the whole file name.
            Assert.Equal("walkshpf", TestHost.OnMain(() => AndroidHost.CurrentActivity.FindViewById<EditText>(Resource.Id.TitleEditText).Text));
            TestHost.OnMain(() => AndroidHost.CurrentActivity.OnBackPressed());
            TestHost.WaitFor(() => AndroidHost.CurrentActivity == browser, "back in the file browser");
            // The homepage button jumps straight from the sub-folder back to the root.
            TestHost.OnMain(() => browser.FindViewById<ImageButton>(Resource.Id.BtRfHomepage).PerformClick());
            Assert.Equal(new[] { "Customized", "Cyclic", "EMG RMS" }, Names(browser).OrderBy(n => n));

            // The home button closes the browser and returns to the launched activity.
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
            // One sensor is enough; a cyclic recording also writes a .config trigger file next to
            // the .shpf.
            var app = LaunchWithSensors(0.003);
            var live = AppSteps.OpenCyclicScreen(app, Resource.Id.rmsBtn);
            Record(app, live, "lap");
            Assert.True(File.Exists(Path.Combine(CyclicFolder, "lap.config")));
            var browser = AppSteps.OpenFileBrowser(app);
            AppSteps.TapBrowserRow(browser, "Cyclic");
            ExportToExcel(browser, "lap.shpf");

            // BrowserRowFiles gives full file names, unlike Names. By default only lap.shpf is
            // listed: lap.config and the new lap.xlsx are hidden.
            Assert.Equal(new[] { "lap.shpf" }, AppSteps.BrowserRowFiles(browser));
            SelectFilter(browser, XlsxFilter);
            Assert.Equal(new[] { "lap.xlsx" }, AppSteps.BrowserRowFiles(browser));
            SelectFilter(browser, AllFilter);
            // Even with all files shown, the trigger file lap.config stays hidden.
            Assert.Equal(new[] { "lap.shpf", "lap.xlsx" }, AppSteps.BrowserRowFiles(browser).OrderBy(n => n));

            AppSteps.TapBrowserRow(browser, "lap.shpf");
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is CustomizedCyclicSummaryActivity, "the cyclic summary opens");
            // The cyclic summary receives the matching trigger file's full path in its
            // "triggerfile" extra.
            Assert.Equal(Path.Combine(CyclicFolder, "lap.config"), TestHost.OnMain(() => AndroidHost.CurrentActivity.Intent.GetStringExtra("triggerfile")));
            TestHost.OnMain(() => AndroidHost.CurrentActivity.OnBackPressed());
            TestHost.WaitFor(() => AndroidHost.CurrentActivity == browser, "back in the file browser");

            Rename(browser, "lap.shpf", "lap2");
            // Renaming the recording also renames its .config, but the spreadsheet keeps its old
            // name.
            Assert.Equal(new[] { "lap.xlsx", "lap2.config", "lap2.shpf" }, Directory.GetFiles(CyclicFolder).Select(Path.GetFileName).OrderBy(n => n));

            TestHost.OnMain(() => browser.FindViewById<ImageButton>(Resource.Id.BtRfGoBack).PerformClick());
            // Back at the root, renaming the Customized folder onto the existing Cyclic folder is
            // refused with a toast. Both folders remain as they were.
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
            var live = AppSteps.OpenLiveScreen<RmsRealTimeDataFragment>(app, Resource.Id.EmgSummaryBtn);
            Record(app, live, "sprint");
            var browser = AppSteps.OpenFileBrowser(app);
            AppSteps.TapBrowserRow(browser, "EMG RMS");
            ExportToExcel(browser, "sprint.shpf");

            string shpf = Path.Combine(RmsFolder, "sprint.shpf");
            List<ShpfChannelParameter> channels;
            // ReadShpf returns one list of samples per channel and fills in the channels'
            // parameters.
            List<float>[] recorded = AppSteps.ReadShpf(shpf, out channels);
            Assert.Equal(2, channels.Count);
            using (var book = new XLWorkbook(Path.Combine(RmsFolder, "sprint.xlsx")))
            {
                var sheet = book.Worksheet(1);
                for (int c = 0; c < 2; c++)
                {
                    // Each channel takes two columns: channel 0 uses 1 (time) and 2 (value), and
                    // channel 1 uses 3 and 4.
                    int timeColumn = 2 * c + 1;
                    Assert.Equal("X[s]", sheet.Cell(1, timeColumn).GetString());
                    Assert.Equal(channels[c].Name, sheet.Cell(1, timeColumn + 1).GetString());
                    // Time steps by the channel's sample interval. At 1000 Hz the step is 0.001 s,
                    // so k = 3 in row 5 reads 0.003.
                    double step = 1.0 / channels[c].PerChannelSampleRate;
                    Assert.True(recorded[c].Count > 50, "samples recorded: " + recorded[c].Count);
                    for (int k = 0; k < recorded[c].Count; k++)
                    {
                        // Row 1 is the header, so sample k sits in row k + 2. Times must match to
                        // 6 decimal places and values to 12.
                        Assert.Equal(k * step, sheet.Cell(k + 2, timeColumn).GetDouble(), 6);
                        Assert.Equal(recorded[c][k], sheet.Cell(k + 2, timeColumn + 1).GetDouble(), 12);
                    }
                    // The cell right after the last sample is empty, so no extra rows follow a
                    // channel's data.
                    Assert.True(sheet.Cell(recorded[c].Count + 2, timeColumn + 1).IsEmpty());
                }
                // The RMS of each sensor's square wave is its (slowly rising) amplitude.
                Assert.InRange(sheet.Cell(10, 2).GetDouble(), 0.001, 0.0011);
                // Row 10 is well inside the recording (over 50 samples), and the ranges allow up
                // to 10% of amplitude rise.
                Assert.InRange(sheet.Cell(10, 4).GetDouble(), 0.004, 0.0044);
            }
            Assert.Empty(AndroidHost.Errors);
        }

        // Starts the app on an empty Trigno Summary, without countdown and with save-as, with one type-14 sensor per
        // amplitude, each streaming a square wave of that amplitude, rising slowly (so the recorded values all differ);
        // the sensors are ticked in the drawer's list.
        private static FirstActivity LaunchWithSensors(params double[] amplitudes)
        {
            // Each sensor's GUID ends in its index, so the sensors differ. Its samples alternate
            // in sign and grow by a factor of 1 + i * 1e-6: for a = 0.001, sample 0 is 0.001 and
            // sample 1 is -0.001 * 1.000001.
            var source = TestHost.NewSource();
            for (int s = 0; s < amplitudes.Length; s++)
            {
                double a = amplitudes[s];
                source.AddSensor(new Guid("00000000-0000-0000-0000-0000000012a" + s), "0000A00" + s, "14", "1.2.0")
                    .SetSamples(SimulatedInput.AnalogA, Enumerable.Range(0, 200000).Select(i => (i % 2 == 0 ? a : -a) * (1 + i * 1e-6)));
            }
            // Rename enabled makes each recording end in a save-as dialog that Record answers.
            // Countdown off starts recording at once, and summary off keeps the live screen in
            // front.
            var app = AppSteps.LaunchWithSettings(source, "{\"IsRenameEnable\":true,\"IsCountdownEnabled\":false,\"IsShowSummary\":false}",
                emptySummaryFolder: true);
            // Ticks every sensor in the drawer so Play has sensors to stream.
            AppSteps.SelectAllSensors(app);
            return app;
        }

        // Play, then per name: record for a moment, stop recording and save it under the name; then stop playing.
        private static void Record(FirstActivity app, SfRadialMenu menu, params string[] names)
        {
            // Recording needs a playing stream, so Play comes first and StopPlaying comes after
            // all the names.
            AppSteps.Play(app, menu);
            foreach (string name in names)
            {
                // Each name gets 0.4 s of recording, then its save-as dialog is answered with that
                // name.
                AppSteps.Record(app, menu, 0.4);
                AppSteps.SaveAs(name);
            }
            AppSteps.StopPlaying(app, menu);
        }

        // The names the rows show.
        private static List<string> Names(FileBrowserActivity browser)
        {
            // Reads only the rows the ListView currently holds as child views, in their on-screen
            // order.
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

        // Opens the row's more menu and picks the item.
        private static void RowMenu(FileBrowserActivity browser, string fileName, int itemId)
        {
            // BrowserRowOf gives the child index of the row, whose more button opens a popup menu.
            // The newest popup menu is then told to click the item.
            int row = AppSteps.BrowserRowOf(browser, fileName);
            TestHost.OnMain(() => browser.FindViewById<ListView>(Resource.Id.lvFileList).GetChildAt(row).FindViewById<ImageView>(Resource.Id.MoreButton).PerformClick());
            // PerformMenuItemClick returns true only when the item was handled, so a missing item
            // fails here.
            Assert.True(TestHost.OnMain(() => AndroidHost.PopupMenus.Last().PerformMenuItemClick(itemId)));
        }

        private static void Rename(FileBrowserActivity browser, string fileName, string newName)
        {
            // Enters the new name in the rename dialog's text field and confirms with the positive
            // button, in one main-thread step.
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
            // Starts the export under the offered name and waits for the status to read "Done".
            // Only then does the cancel button close the dialog, so the xlsx exists on return.
            RowMenu(browser, fileName, Resource.Id.FileMenuExportExcel);
            Dialog export = TopDialog();
            TestHost.OnMain(() => export.FindViewById<Button>(Resource.Id.export_button).PerformClick());
            TestHost.WaitFor(() => export.FindViewById<TextView>(Resource.Id.exportstatus_txt).Text == "Done", "the export is done");
            TestHost.OnMain(() => export.FindViewById<Button>(Resource.Id.export_cancel_button).PerformClick());
        }

        private static void SelectFilter(FileBrowserActivity browser, int position)
        {
            // Changing the spinner selection re-filters the list shown.
            TestHost.OnMain(() => browser.FindViewById<Spinner>(Resource.Id.SpinRFFileType).SetSelection(position));
        }

        // The dialog on top, once one is shown.
        private static Dialog TopDialog()
        {
            // Waits for at least one dialog and returns the newest. The caller's own action must
            // be what raised it.
            TestHost.WaitFor(() => AndroidHost.Dialogs.Count > 0, "a dialog is shown");
            return AndroidHost.Dialogs.Last();
        }

        private static Button Positive(Dialog dialog)
        {
            var framework = dialog as Android.App.AlertDialog;
            // Handles both the framework AlertDialog and the support-library one; any other dialog
            // type fails the cast.
            return framework != null ? framework.GetButton((int)DialogButtonType.Positive)
                : ((Android.Support.V7.App.AlertDialog)dialog).GetButton((int)DialogButtonType.Positive);
        }
    }
}
