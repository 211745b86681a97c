/*
 * Drives the custom summary template screens against simulated sensors. It covers the trigger
 * wizard that builds a template and either saves it by name or runs it live, and the archive's
 * import, rename, share and delete. It also opens a template whose sensors are not connected, so
 * they are re-mapped to connected ones of the same type. Templates are checked as rows of
 * SummaryRepository2, whose JSON Content is deserialized into SummaryTemplate; live runs are
 * checked by the cycle peaks that appear in the live fragment's chart. Screens are found as the
 * fragments in majorFragmentContainer and leftframelayout. Tests that assert on all rows empty the
 * repository first with ClearRows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Android.App;
using PointF = Android.Graphics.PointF;
using Android.Host;
using Android.Views;
using Android.Widget;
using Com.Syncfusion.Charts;
using DelsysAPI.Simulation;
using DelsysPlot.AndroidPlot.Bodymap;
using Newtonsoft.Json;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.ConfigurationFragments;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.SummaryActivitys;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoDB;
using TrignoAvantiAndroid.TrignoFragment;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoTrigger;
using VelleRel.TrignoSummary;
using VelleRel.TrignoTrigger;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J9: build a custom summary template (trigger wizard, channels of interest, body map), save it and run it;
    /// J10: the template archive (open with re-mapping, rename, delete, share, import); J6 in the template's live screen.
    /// </summary>
    public class TemplateTests
    {
        /// <summary>
        /// The fourth group 0009 keeps these ids apart from those built in the other test classes;
        /// n fills the last group as 12 digits.
        /// </summary>
        private static Guid Id(int n)
        {
            return new Guid("00000000-0000-0000-0009-" + n.ToString("D12"));
        }

        private static SummaryArchiveFragment OpenArchive(FirstActivity app)
        {
            // The Customized button puts the archive in the major container; Archive returns null
            // until it is there.
            TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.CustomziedBtn).PerformClick());
            TestHost.WaitFor(() => Archive(app) != null, "the template archive opens");
            return Archive(app);
        }

        private static SummaryArchiveFragment Archive(FirstActivity app)
        {
            return TestHost.OnMain(() => app.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer) as SummaryArchiveFragment);
        }

        /// <summary>
        /// The fragment in the left frame if it is a T, else null, so callers can wait for a given
        /// screen to open or close.
        /// </summary>
        private static T Left<T>(FirstActivity app) where T : class
        {
            return TestHost.OnMain(() => app.SupportFragmentManager.FindFragmentById(Resource.Id.leftframelayout) as T);
        }

        private static void Tap(View root, Func<Button, bool> which, string what)
        {
            // Buttons appear as the wizard advances, so a match is waited for before the first
            // matching button is clicked.
            TestHost.WaitFor(() => AppSteps.AllViews<Button>(root).Any(which), what + " is offered");
            TestHost.OnMain(() => AppSteps.AllViews<Button>(root).First(which).PerformClick());
        }

        /// <summary>
        /// Archive Add, then the trigger wizard (sensor, type, channel, threshold in mV), the channels of interest
        /// (rows of the list) and the body map placement of the trigger sensor.
        /// </summary>
        private static SummaryTemplateConfigFragment2 BuildTemplate(FirstActivity app, Guid trigger, string type, string channel, string threshold, params int[] rows)
        {
            // Expects the archive to be open already; its Add button then puts the config fragment
            // in the left frame.
            var archive = Archive(app);
            TestHost.OnMain(() => archive.View.FindViewById<Button>(Resource.Id.AddButton).PerformClick());
            TestHost.WaitFor(() => Left<SummaryTemplateConfigFragment2>(app) != null, "the template screen opens");
            var config = Left<SummaryTemplateConfigFragment2>(app);
            var root = TestHost.OnMain(() => config.View);
            // Sensor buttons carry the sensor's Guid string as Tag; type and channel buttons are
            // matched by their text.
            Tap(root, b => b.Tag != null && b.Tag.ToString() == trigger.ToString(), "the trigger sensor");
            Tap(root, b => b.Text == type, "the trigger type");
            Tap(root, b => b.Text == channel, "the trigger channel");
            TestHost.OnMain(() =>
            {
                // Threshold, Done, the channel-of-interest rows and the body map placement run in
                // one main-thread block, in this order. Each row is passed as both position and
                // id.
                AppSteps.AllViews<EditText>(root).Single(e => e.Id == Resource.Id.threshold_edittext).Text = threshold;
                AppSteps.AllViews<Button>(root).Single(b => b.Id == Resource.Id.done_button).PerformClick();
                var list = root.FindViewById<ListView>(Resource.Id.interested_channel_select);
                foreach (int row in rows)
                {
                    list.PerformItemClick(null, row, row);
                }
                // The trigger sensor is placed on Biceps at (12, 34), the values the saved
                // template is later checked for.
                AppSteps.AllViews<BodymapConfigContainer>(root).Single().PlaceSensor(trigger, "Biceps", new PointF(12f, 34f));
            });
            return config;
        }

        private static List<SummaryItemDB> Rows()
        {
            // All saved templates, read straight from the repository and not from the archive's
            // list.
            return SummaryRepository2.GetSummarys().ToList();
        }

        private static void ClearRows()
        {
            // Empties the repository, so the Single() calls and name lists asserted later see only
            // this test's rows.
            foreach (var row in Rows())
            {
                SummaryRepository2.DeleteSummary(row.Id);
            }
        }

        [Fact]
        public void WizardBuildsTemplateSavedByNameAndNextRunsItLiveWithCycles()
        {
            ClearRows();
            var source = TestHost.NewSource();
            // Bursts from 3 to 50 mV; with the 5 mV threshold typed below, all but the first one
            // cross it.
            source.AddSensor(Id(1), "0000D901", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, AppSteps.Bursts(150, 150, 0.003, 0.010, 0.020, 0.030, 0.040, 0.050));
            var app = AppSteps.LaunchAndSelect(source, Id(1));
            OpenArchive(app);

            // Save: trigger over 5 mV on the EMG RMS channel, the same channel of interest, under the name typed.
            var config = BuildTemplate(app, Id(1), "Threshold", "EMG RMS", "5", 0);
            var save = TestHost.OnMain(() => config.View.FindViewById<Button>(Resource.Id.save_trigger_configuration));
            Assert.True(TestHost.OnMain(() => save.Enabled));
            TestHost.OnMain(() => save.PerformClick());
            // The wait accepts any dialog holding an EditText; the last dialog is then taken as
            // the name dialog.
            TestHost.WaitFor(() => AndroidHost.Dialogs.Any(d => AppSteps.AllViews<EditText>(d.Window.DecorView).Any()), "the name dialog opens");
            TestHost.OnMain(() =>
            {
                var dialog = (AlertDialog)AndroidHost.Dialogs.Last();
                AppSteps.AllViews<EditText>(dialog.Window.DecorView).Single().Text = "Walk J9";
                dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            });
            TestHost.WaitFor(() => Left<SummaryTemplateConfigFragment2>(app) == null, "the template screen closes");

            // ClearRows left the repository empty, so Save must have added exactly one row.
            var saved = Rows().Single();
            Assert.Equal("Walk J9", saved.Name);
            var template = JsonConvert.DeserializeObject<SummaryTemplate>(saved.Content);
            Assert.Equal("Walk J9", template._Name);
            var info = template._TriggerInfoList.Single();
            Assert.Equal(Id(1), info.TriggerSensorID);
            Assert.Equal("14", info.SensorType);
            Assert.Equal(TrignoTriggerType.Overthreshold, info.TriggerType);
            Assert.Equal(TransformChannelTypes.RMS, info.TriggerChannelType);
            // 5 typed in mV is stored in volts: 5 / 1000 = 0.005.
            Assert.Equal(0.005f, info.Threshold, 6);
            Assert.Equal(new[] { 1, 0 }, template._TriggerList.Select(t => t.SourceChannelIndex));
            Assert.All(template._TriggerList, t => Assert.Equal(TransformChannelTypes.RMS, t.InputChannelType));
            var map = template._TriggerManager.TriggerMap.Single();
            Assert.Equal(1, map.SourceIndex);
            Assert.Equal(1, map.TriggerIndex);
            Assert.Equal(Id(1), template._SensorInfoList.Single().SensorID);
            var body = template._BodySensorInfoList.Single();
            Assert.Equal("Biceps", body.MuscleName);
            // The body map position is the one BuildTemplate placed, (12, 34).
            Assert.Equal(12f, body.LocationX);
            Assert.Equal(34f, body.LocationY);

            // Next: stored as "Latest Summary" and run live; each burst over the threshold starts a cycle.
            config = BuildTemplate(app, Id(1), "Threshold", "EMG RMS", "5", 0);
            // A second template, built the same way, goes on with Next instead of Save.
            TestHost.OnMain(() => config.View.FindViewById<Button>(Resource.Id.nextconfigStep).PerformClick());
            TestHost.WaitFor(() => Live(app) != null, "the live screen opens");
            // Next stores its template as Latest Summary beside the saved one; the names are
            // sorted because row order is not asserted. Four peaks are expected below because the
            // 50 mV burst opens a cycle that no later burst closes.
            Assert.Equal(new[] { "Latest Summary", "Walk J9" }, Rows().Select(r => r.Name).OrderBy(n => n));
            // The bursts of 10..40 mV each open a cycle that the next burst closes; 3 mV stays under the threshold.
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, PlayAndReadCyclePeaks(app));
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void CustomizedRecordingOnAFreshStartWritesRunWithConfigAndOpensItsSummary()
        {
            // No Customized folder yet: the start drops that folder's run counter from the settings.
            var source = TestHost.NewSource();
            source.TimeScale = 4;
            source.AddSensor(Id(2), "0000D902", "14", "1.2.0")
                .SetSamples(SimulatedInput.AnalogA, AppSteps.Bursts(300, 150, 0.010, 0.020, 0.030, 0.040, 0.050));
            // With the countdown off, recording is already running when Record is tapped, which
            // the assert after the tap relies on. IsShowSummary makes the summary activity waited
            // for below open.
            var app = AppSteps.LaunchWithSettings(source, "{\"IsCountdownEnabled\": false, \"IsShowSummary\": true, \"IsRenameEnable\": false}",
                emptySummaryFolder: true);
            AppSteps.SelectSensor(app, Id(2));
            OpenArchive(app);
            var config = BuildTemplate(app, Id(2), "Threshold", "EMG RMS", "5", 0);
            TestHost.OnMain(() => config.View.FindViewById<Button>(Resource.Id.nextconfigStep).PerformClick());
            TestHost.WaitFor(() => Live(app) != null, "the live screen opens");

            // Recorded from the leading silence to the end of the stream.
            var menu = AppSteps.LiveMenu(app);
            // Play comes before Record, and both go through the live screen's radial menu.
            AppSteps.Play(app, menu);
            AppSteps.TapMenuItem(menu, AppSteps.RecordItem);
            Assert.True(app.IsRecordRunning);
            // The customized summary activity opening marks the end of the recording.
            TestHost.WaitFor(() => AndroidHost.CurrentActivity is CustomizedCyclicSummaryActivity, "the customized summary opens");
            // With the run counter dropped, the first recording in the new Customized folder is
            // Run1.
            AppSteps.AssertRecordingWithConfig(Path.Combine(TestHost.SummaryFolder, "Customized"), "Run1");
            AppSteps.AssertCycleSummary(AndroidHost.CurrentActivity);
        }

        [Fact]
        public void ImpactTriggerOffersMotionChannelsOnlyAndKeepsItsThresholdInG()
        {
            var source = TestHost.NewSource();
            source.AddSensor(Id(6), "0000D906", "14", "1.2.0");
            var app = AppSteps.LaunchAndSelect(source, Id(6));
            OpenArchive(app);

            // An Impact Threshold trigger on Acc-X at 2, with row 1 as the channel of interest.
            var config = BuildTemplate(app, Id(6), "Impact Threshold", "Acc-X", "2", 1);
            var root = TestHost.OnMain(() => config.View);
            // Buttons in the wizard's scroll layout whose Tag is set but is not a Guid: the
            // channel buttons, not the sensor buttons.
            var offered = TestHost.OnMain(() => AppSteps.AllViews<Button>(root).Where(b => ((View)b.Parent).Id == Resource.Id.scrolllayout
                && b.Tag != null && !Guid.TryParse(b.Tag.ToString(), out _)).Select(b => b.Text).ToList());
            Assert.Equal(new[] { "Acc-X", "Acc-Y", "Acc-Z", "Gyro-X", "Gyro-Y", "Gyro-Z" }, offered);
            // Reads a TextView's text on the main thread.
            Func<int, string> text = id => TestHost.OnMain(() => root.FindViewById<TextView>(id).Text);
            Assert.Equal("Impact Threshold", text(Resource.Id.triggerconfig_type));
            Assert.Equal("Acc-X", text(Resource.Id.triggerconfig_channel));
            // Typed in g and kept as typed (an EMG RMS threshold is typed in mV and kept in V).
            Assert.Equal("2G", text(Resource.Id.triggerconfig_threshold));
            // Next is enabled, so the impact template built here is complete.
            Assert.True(TestHost.OnMain(() => root.FindViewById<Button>(Resource.Id.nextconfigStep).Enabled));
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void DualSensorWithGyroChannelsOnlyRunsLiveInItsGyroMode()
        {
            var source = TestHost.NewSource();
            var dual = source.AddSensor(Id(9), "0000D909", "27", "1.2.0");
            var app = AppSteps.LaunchAndSelect(source, Id(9));
            OpenArchive(app);

            // Trigger on EMG RMS 1, and Gyro-X (row 5: EMG RMS 1 and 2, Acc-X/Y/Z, Gyro-X/Y/Z) as the channel of interest.
            var config = BuildTemplate(app, Id(9), "Threshold", "EMG RMS 1", "5", 5);
            TestHost.OnMain(() => config.View.FindViewById<Button>(Resource.Id.nextconfigStep).PerformClick());
            TestHost.WaitFor(() => Live(app) != null, "the live screen opens");
            // With only a gyro channel of interest, Next configures the sensor in its mode with
            // gyro data, including the range option after the comma.
            Assert.Equal("EMG RMS x2 plus Gyro,GYRO:+/-1000dps", dual.Component.SensorConfiguration.SampleKeyString);
            Assert.Empty(AndroidHost.Errors);
        }

        /// <summary>
        /// A shared template file of another device: an EMG RMS trigger over 5 mV (or the trigger given on the channel
        /// given) on sensor "trigger" and the EMG RMS channel of sensor "input" (both Avanti), the trigger sensor placed on
        /// the body map.
        /// </summary>
        private static string WriteConfig(string name, Guid trigger, Guid input, TrignoTriggerType type = TrignoTriggerType.Overthreshold,
            TransformChannelTypes channel = TransformChannelTypes.RMS)
        {
            // One trigger, index 1, on the trigger sensor, with 5 mV kept in volts; type and
            // channel default to an EMG RMS threshold.
            var info = new TrignoTriggerInfo { TriggerIndex = 1, TriggerType = type, TriggerSensorID = trigger,
                SensorType = "14", TriggerChannelType = channel, Threshold = 0.005f };
            var template = new SummaryTemplate { _Name = name };
            template._TriggerInfoList.Add(info);
            template._TriggerManager.TriggerMap.Add(new TriggerTemplate { TriggerType = info.TriggerType, SourceChannelType = TransformChannelTypes.RMS,
                TriggerChannelType = info.TriggerChannelType, SourceIndex = 1, TriggerIndex = 1 });
            // Two list entries in this order: the input sensor's channel 1, then the trigger
            // sensor's channel 0. The re-mapping test expects the same order after open.
            template._TriggerList.Add(new TriggerListItem { InputChannelType = TransformChannelTypes.RMS, InputSensorID = input, SensorType = "14",
                SourceChannelIndex = 1, TrignoTriggerInfo = info });
            template._TriggerList.Add(new TriggerListItem { InputChannelType = TransformChannelTypes.RMS, InputSensorID = trigger, SensorType = "14",
                SourceChannelIndex = 0, TrignoTriggerInfo = info });
            // The tests pass Id(7) and Id(8), which no test connects, so opening the template has
            // to re-map both sensors.
            template._SensorInfoList.Add(new SensorInfo { SensorID = trigger, SensorType = "14", SensorName = "Avanti Sensor 7" });
            template._SensorInfoList.Add(new SensorInfo { SensorID = input, SensorType = "14", SensorName = "Avanti Sensor 8" });
            template._BodySensorInfoList.Add(new SensorInfo { SensorID = trigger, MuscleName = "Biceps", LocationX = 5f, LocationY = 6f,
                ImageMatrix = new TrignoGraphics.SerializableMatrix(), BodyMapTag = 1 });
            // The file holds a whole repository row: Id 41, the name and the template serialized
            // again as Content. The import is checked not to keep that Id.
            var item = new SummaryItemDB { Id = 41, Name = name, CreateDateTime = DateTime.Now, Content = JsonConvert.SerializeObject(template) };
            // Written to the host's download folder, named after the template with a .config
            // extension.
            string path = Path.Combine(AndroidHost.DownloadDir, name + ".config");
            File.WriteAllText(path, JsonConvert.SerializeObject(item));
            return path;
        }

        private static ListView List(FirstActivity app)
        {
            // The archive's template list; rows are read by position.
            return Archive(app).View.FindViewById<ListView>(Resource.Id.SummartListView);
        }

        private static void MoreMenu(FirstActivity app, int row, int item)
        {
            // Opens the row's more menu, then clicks the item in the last popup menu shown.
            TestHost.OnMain(() => List(app).GetChildAt(row).FindViewById<ImageView>(Resource.Id.MoreButton).PerformClick());
            TestHost.OnMain(() => AndroidHost.PopupMenus.Last().PerformMenuItemClick(item));
        }

        [Fact]
        public void ArchiveImportsRenamesSharesDeletesAndOpensTemplateOnConnectedSensorsOfTheSameType()
        {
            ClearRows();
            string customized = Path.Combine(TestHost.SummaryFolder, "Customized");
            // The Customized folder is removed, so the shared file checked below can only come
            // from this test's share.
            if (Directory.Exists(customized))
            {
                Directory.Delete(customized, true);
            }
            string walk = WriteConfig("Walk J10", Id(7), Id(8));
            string run = WriteConfig("Run J10", Id(7), Id(8));
            var burst = AppSteps.Bursts(150, 150, 0.003, 0.010, 0.020, 0.030, 0.040, 0.050);
            var source = TestHost.NewSource();
            source.AddSensor(Id(3), "0000D903", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, burst);
            source.AddSensor(Id(4), "0000D904", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, burst);
            var app = AppSteps.LaunchAndSelect(source, Id(3), Id(4));
            var archive = OpenArchive(app);

            // Import: the Import button asks another app for a file; the picker answers with the file the user picked, and
            // the archive, back in front, lists it.
            foreach (string path in new[] { walk, run })
            {
                TestHost.OnMain(() => archive.View.FindViewById<Button>(Resource.Id.ImportButton).PerformClick());
                // The archive's pending file request is answered with a file URI to the config
                // just written.
                Assert.True(AndroidHost.AnswerRequest(Result.Ok, new Android.Content.Intent(null, Android.Net.Uri.Parse("file://" + path))));
            }
            Assert.Equal(new[] { "Walk J10", "Run J10" }, Rows().Select(r => r.Name));
            // Both files carry Id 41, and neither imported row keeps it.
            Assert.DoesNotContain(41, Rows().Select(r => r.Id));
            Assert.Equal("Run J10", TestHost.OnMain(() => List(app).GetChildAt(1).FindViewById<TextView>(Resource.Id.ItemName).Text));

            // The second row's more menu: rename, share (a file named after it), delete.
            MoreMenu(app, 1, Resource.Id.more_rename);
            TestHost.OnMain(() =>
            {
                var dialog = (Android.Support.V7.App.AlertDialog)AndroidHost.Dialogs.Last();
                dialog.FindViewById<EditText>(Resource.Id.editText1).Text = "Jog J10";
                dialog.GetButton((int)DialogButtonType.Positive).PerformClick();
            });
            // Rename changes the name both in the repository and in the list row.
            Assert.Equal(new[] { "Walk J10", "Jog J10" }, Rows().Select(r => r.Name));
            Assert.Equal("Jog J10", TestHost.OnMain(() => List(app).GetChildAt(1).FindViewById<TextView>(Resource.Id.ItemName).Text));
            MoreMenu(app, 1, Resource.Id.more_share);
            string sharedFile = Path.Combine(customized, "Jog J10.config");
            var shared = JsonConvert.DeserializeObject<SummaryItemDB>(File.ReadAllText(sharedFile));
            // The shared file holds the same Content as the row it was shared from.
            Assert.Equal(Rows()[1].Content, shared.Content);
            // Once the other app has taken it, the copy written for sharing is removed.
            Assert.True(AndroidHost.AnswerRequest(Result.Ok, new Android.Content.Intent(null, Android.Net.Uri.Parse("file://" + sharedFile))));
            Assert.False(File.Exists(sharedFile));
            // A share answered Ok without an intent leaves the archive as it is.
            MoreMenu(app, 1, Resource.Id.more_share);
            Assert.True(AndroidHost.AnswerRequest(Result.Ok, null));
            Assert.Empty(AndroidHost.Errors);
            Assert.Equal(new[] { "Walk J10", "Jog J10" }, Rows().Select(r => r.Name));
            Assert.Equal("Jog J10", TestHost.OnMain(() => List(app).GetChildAt(1).FindViewById<TextView>(Resource.Id.ItemName).Text));
            MoreMenu(app, 1, Resource.Id.more_delete);
            Assert.Equal(new[] { "Walk J10" }, Rows().Select(r => r.Name));
            // After the delete, the repository and the list each hold one row.
            Assert.Equal(1, TestHost.OnMain(() => List(app).ChildCount));

            // Open: the missing trigger sensor takes the first connected Avanti, the missing input sensor the other one.
            TestHost.OnMain(() => List(app).PerformItemClick(null, 0, 0));
            // Row 0, Walk J10, opens in the preload fragment of the left frame.
            TestHost.WaitFor(() => Left<SummaryTemplatePreloadFragment2>(app) != null, "the template opens");
            var preload = Left<SummaryTemplatePreloadFragment2>(app);
            Assert.Equal("Ready", TestHost.OnMain(() => preload.View.FindViewById<TextView>(Resource.Id.InfoTxt).Text));
            var order = TestHost.OnMain(() => Singleton.Instance.SensorList.Select(s => s.SensorID).ToList());
            // Which of Id(3) and Id(4) counts as first depends on SensorList order, so it is read
            // from the list and not assumed.
            Guid first = order.First(g => g == Id(3) || g == Id(4));
            Guid other = first == Id(3) ? Id(4) : Id(3);
            var template = JsonConvert.DeserializeObject<SummaryTemplate>(Rows().Single().Content);
            Assert.Equal(first, template._TriggerInfoList.Single().TriggerSensorID);
            // The order written by WriteConfig is kept: the input entry, now the other sensor,
            // then the trigger entry, now the first.
            Assert.Equal(new[] { other, first }, template._TriggerList.Select(t => t.InputSensorID));
            Assert.Equal(new[] { first, other }, template._SensorInfoList.Select(t => t.SensorID));
            Assert.Equal(first, template._BodySensorInfoList.Single().SensorID);

            // Next runs it: the other sensor's EMG RMS is cut into cycles by the first one's trigger.
            var next = TestHost.OnMain(() => preload.View.FindViewById<Button>(Resource.Id.NextBtn));
            Assert.True(TestHost.OnMain(() => next.Enabled));
            TestHost.OnMain(() => next.PerformClick());
            TestHost.WaitFor(() => Live(app) != null, "the live screen opens");
            // Both sensors play the same bursts as in the wizard test, so the same four peaks are
            // expected.
            Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, PlayAndReadCyclePeaks(app));

            // An inclination trigger (three outputs) imported, opened and played: the output channels declared are the ones
            // mapped.
            AppSteps.TapMenuItem(AppSteps.LiveMenu(app), AppSteps.HomeItem);
            // Home has left the live screen, and the archive is opened again.
            archive = OpenArchive(app);
            string tilt = WriteConfig("Tilt J10", Id(7), Id(8), TrignoTriggerType.Inclination, TransformChannelTypes.ACC_X);
            TestHost.OnMain(() => archive.View.FindViewById<Button>(Resource.Id.ImportButton).PerformClick());
            Assert.True(AndroidHost.AnswerRequest(Result.Ok, new Android.Content.Intent(null, Android.Net.Uri.Parse("file://" + tilt))));
            // Tilt J10 lands in row 1, after Walk J10.
            Assert.Equal("Tilt J10", TestHost.OnMain(() => List(app).GetChildAt(1).FindViewById<TextView>(Resource.Id.ItemName).Text));
            TestHost.OnMain(() => List(app).PerformItemClick(null, 1, 1));
            TestHost.WaitFor(() => Left<SummaryTemplatePreloadFragment2>(app) != null, "the template opens");
            TestHost.OnMain(() => Left<SummaryTemplatePreloadFragment2>(app).View.FindViewById<Button>(Resource.Id.NextBtn).PerformClick());
            TestHost.WaitFor(() => Live(app) != null, "the live screen opens");
            AppSteps.Play(app, AppSteps.LiveMenu(app));
            Assert.DoesNotContain(source.DebugLines, l => l.Contains("declared"));
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void AddIsTurnedAwayWithoutSelectedSensorOrWithSensorOfRefusedType()
        {
            var source = TestHost.NewSource();
            source.AddSensor(Id(5), "0000D905", "21", "1.2.0");
            // Launched with no sensor selected, so Add is turned away with the SelectSensorTip
            // toast.
            var app = AppSteps.LaunchAndSelect(source);
            var archive = OpenArchive(app);
            var add = TestHost.OnMain(() => archive.View.FindViewById<Button>(Resource.Id.AddButton));

            TestHost.OnMain(() => add.PerformClick());
            Assert.Equal(app.GetString(Resource.String.SelectSensorTip), AndroidHost.Toasts.Last());
            // A fresh launch with the type "21" sensor selected; Add now gives the
            // IMUSensor_Package toast and opens no config screen.
            app = AppSteps.LaunchAndSelect(source, Id(5));
            archive = OpenArchive(app);
            TestHost.OnMain(() => archive.View.FindViewById<Button>(Resource.Id.AddButton).PerformClick());
            Assert.Equal(app.GetString(Resource.String.IMUSensor_Package), AndroidHost.Toasts.Last());
            Assert.Null(Left<SummaryTemplateConfigFragment2>(app));
            Assert.Empty(AndroidHost.Errors);
        }

        private static CustomizedDataFragment Live(FirstActivity app)
        {
            // The live fragment in the major container, or null while another screen is there.
            return TestHost.OnMain(() => app.SupportFragmentManager.FindFragmentById(Resource.Id.majorFragmentContainer) as CustomizedDataFragment);
        }

        // Plays the template's live screen until its stream ends; returns the peaks of the cycles cut.
        private static List<double> PlayAndReadCyclePeaks(FirstActivity app)
        {
            var live = Live(app);
            // Play is tapped on the only radial menu in the live view.
            AppSteps.TapMenuItem(TestHost.OnMain(() => AppSteps.AllViews<SfRadialMenu>(live.View).Single()), AppSteps.PlayItem);
            // The first series of the chart in NormalizeLayout is bound to this collection, and
            // WaitForCyclePeaks watches it until four peaks are there.
            var peaks = TestHost.OnMain(() => (ObservableCollection<SummaryDataPoint>)((SfChart)live.View
                .FindViewById<LinearLayout>(Resource.Id.NormalizeLayout).GetChildAt(0)).Series[0].ItemsSource);
            return AppSteps.WaitForCyclePeaks(app, peaks, 4);
        }
    }
}
