/*
 * Drives the settings screen end to end through the app's own views on the main thread. Each test
 * launches with one simulated sensor, waits out the scan, opens settings, changes views or presses
 * buttons, and leaves the screen so the app writes Setting.json. Saved values are then checked by
 * parsing that file from disk. A later start with keepSettings keeps the file, so its values must
 * reappear in the views. Dialog answers go through PressDialogButton, and every test ends by
 * asserting that the host recorded no errors.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Widget;
using Newtonsoft.Json.Linq;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoGlobal;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J13: the app settings screen, from the options menu's setting item.
    /// </summary>
    public class SettingsTests
    {
        // Starts the app with one sensor and waits until its automatic scan has listed it, so no scan is left pending.
        private static FirstActivity LaunchAndScan(bool keepSettings = false)
        {
            var source = TestHost.NewSource();
            source.AddSensor(Guid.NewGuid(), "0000BEEF", "14", "1.2.0");
            return AppSteps.LaunchAndWaitForScan(source, keepSettings);
        }

        private static T View<T>(Activity activity, int id) where T : Android.Views.View
        {
            // FindViewById runs on the main thread and gives null when the id is not in the
            // activity's layout.
            return TestHost.OnMain(() => activity.FindViewById<T>(id));
        }

        private static JObject SavedSetting()
        {
            // Reads what the app wrote to disk rather than the in-memory Singleton, so the asserts
            // prove what was persisted.
            return JObject.Parse(File.ReadAllText(TestHost.SettingFile));
        }

        [Fact]
        public void SettingsAreSavedOnLeavingAndAppliedAtNextStart()
        {
            // keepSettings is false here, so this start has no Setting.json.
            var app = LaunchAndScan();
            var settings = AppSteps.OpenSettings(app);

            // Each label is compared with its own source: the package's version name, the
            // DelsysAPI assembly version and a storage text that ends in " Available".
            string appVersion = TestHost.OnMain(() => View<TextView>(settings, Resource.Id.textViewAppVersion).Text);
            string sdkVersion = TestHost.OnMain(() => View<TextView>(settings, Resource.Id.textViewDelsysAPIVersion).Text);
            string storage = TestHost.OnMain(() => View<TextView>(settings, Resource.Id.textViewSDAvailable).Text);
            string versionName = TestHost.OnMain(() => settings.PackageManager.GetPackageInfo(settings.PackageName, 0).VersionName);
            Assert.Equal("App Version: " + versionName, appVersion);
            Assert.Equal("DelsysAPI Version: v" + typeof(DelsysAPI.Pipelines.PipelineController).Assembly.GetName().Version, sdkVersion);
            Assert.EndsWith(" Available", storage);

            TestHost.OnMain(() =>
            {
                // German is chosen by its index in Languages.locale, the same index the spinner
                // position is checked against after the restart.
                View<Spinner>(settings, Resource.Id.spinnerLanguage).SetSelection(Array.IndexOf(Languages.locale, "German"));
                View<Switch>(settings, Resource.Id.switchRenameData).Checked = false;
                View<Switch>(settings, Resource.Id.switchShowSummary).Checked = true;
                View<Switch>(settings, Resource.Id.switchCountdownBeforeCollection).Checked = false;
                // The RMS threshold is typed in millivolts: "50" is stored as 0.05, that is 50 /
                // 1000.
                View<EditText>(settings, Resource.Id.editTextThreshold).Text = "50";
                View<EditText>(settings, Resource.Id.editTextThresholdAcc).Text = "1.5";
            });
            // Leaving the screen is what writes the file, so SavedSetting is only called after it.
            AppSteps.LeaveSettings(settings);

            var saved = SavedSetting();
            Assert.Equal("German", (string)saved["language"]);
            Assert.False((bool)saved["IsRenameEnable"]);
            Assert.True((bool)saved["IsShowSummary"]);
            Assert.False((bool)saved["IsCountdownEnabled"]);
            Assert.Equal(0.05, (double)saved["CyclicThresholdRMS"], 6);
            Assert.Equal(1.5, (double)saved["CyclicThresholdAcc"], 6);

            // The next start reads them back: the language is applied and the screen shows the saved values (RMS in mV).
            app = LaunchAndScan(keepSettings: true);
            // The saved German choice reaches the host as the resource language "de".
            Assert.Equal("de", HostLanguage());
            settings = AppSteps.OpenSettings(app);
            Assert.Equal(Array.IndexOf(Languages.locale, "German"), TestHost.OnMain(() => View<Spinner>(settings, Resource.Id.spinnerLanguage).SelectedItemPosition));
            Assert.Equal("50", TestHost.OnMain(() => View<EditText>(settings, Resource.Id.editTextThreshold).Text));
            // The acceleration threshold comes back with two decimals, so the saved 1.5 shows as
            // "1.50", while the RMS 0.05 shows as "50".
            Assert.Equal("1.50", TestHost.OnMain(() => View<EditText>(settings, Resource.Id.editTextThresholdAcc).Text));
            Assert.False(TestHost.OnMain(() => View<Switch>(settings, Resource.Id.switchRenameData).Checked));
            AppSteps.LeaveSettings(settings);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void CleanDataAndCleanCacheAskFirst()
        {
            var app = LaunchAndScan();
            // A dummy recording inside the EMG RMS folder made at start-up gives Clean Data
            // something to delete.
            string run = Path.Combine(TestHost.SummaryFolder, "EMG RMS", "Run-clean.shpf");
            File.WriteAllText(run, "x");
            var settings = AppSteps.OpenSettings(app);

            // Cancel keeps the recordings, OK deletes the whole folder.
            PressDialogButton(() => View<Button>(settings, Resource.Id.buttonCleanData).PerformClick(), DialogButtonType.Negative);
            Assert.True(File.Exists(run));
            PressDialogButton(() => View<Button>(settings, Resource.Id.buttonCleanData).PerformClick(), DialogButtonType.Positive);
            // OK removes the whole summary folder, not just the recording in it.
            Assert.False(Directory.Exists(TestHost.SummaryFolder));

            // Cancel keeps the changed settings, OK resets them to the defaults.
            TestHost.OnMain(() =>
            {
                View<EditText>(settings, Resource.Id.editTextThreshold).Text = "80";
                View<Switch>(settings, Resource.Id.switchRenameData).Checked = false;
            });
            PressDialogButton(() => View<Button>(settings, Resource.Id.buttonCleanCache).PerformClick(), DialogButtonType.Negative);
            // The "80" mV entry is already 0.08 in Singleton.Instance.AppSetting although Cancel
            // was pressed, so typed values take effect before the screen is left.
            Assert.Equal(0.08f, Singleton.Instance.AppSetting.CyclicThresholdRMS, 6);
            PressDialogButton(() => View<Button>(settings, Resource.Id.buttonCleanCache).PerformClick(), DialogButtonType.Positive);
            AppSteps.LeaveSettings(settings);

            var saved = SavedSetting();
            // After OK the file holds 0.002 (2 mV) RMS, 0.5 acceleration, and renaming and
            // countdown on, whatever was typed before.
            Assert.Equal(0.002, (double)saved["CyclicThresholdRMS"], 6);
            Assert.Equal(0.5, (double)saved["CyclicThresholdAcc"], 6);
            Assert.True((bool)saved["IsRenameEnable"]);
            Assert.True((bool)saved["IsCountdownEnabled"]);
            Assert.Empty(AndroidHost.Errors);

            // The next start makes the folders again.
            LaunchAndScan();
            // This start deletes Setting.json again and rebuilds the summary folders that Clean
            // Data removed.
            Assert.True(Directory.Exists(Path.Combine(TestHost.SummaryFolder, "EMG RMS")));
        }

        [Fact]
        public void EmptyNegativeOrNonNumericEntriesKeepTheSavedValues()
        {
            var app = LaunchAndScan();
            var settings = AppSteps.OpenSettings(app);
            var threshold = View<EditText>(settings, Resource.Id.editTextThreshold);
            var acc = View<EditText>(settings, Resource.Id.editTextThresholdAcc);
            TestHost.OnMain(() =>
            {
                // Only "20" is valid; "", "abc" and "-5" follow it and are ignored, so the file
                // keeps 0.02 (20 / 1000).
                threshold.Text = "20";
                threshold.Text = "";
                threshold.Text = "abc";
                threshold.Text = "-5";
                // "2" survives the later "x" and "-1" entries and is saved as 2.0.
                acc.Text = "2";
                acc.Text = "x";
                acc.Text = "-1";
                // The non-numeric countdown leaves CountDownSeconds at the 3 it had since this
                // launch.
                View<EditText>(settings, Resource.Id.countdownTimerInSeconds).Text = "five";
            });
            AppSteps.LeaveSettings(settings);

            var saved = SavedSetting();
            Assert.Equal(0.02, (double)saved["CyclicThresholdRMS"], 6);
            Assert.Equal(2.0, (double)saved["CyclicThresholdAcc"], 6);
            Assert.Equal(3, Singleton.Instance.CountDownSeconds);
            Assert.Empty(AndroidHost.Errors);
        }

        private static void PressDialogButton(Action open, DialogButtonType which)
        {
            // Counting dialogs first lets the wait tell the new question apart from any alert
            // already shown.
            int before = AndroidHost.Dialogs.Count;
            TestHost.OnMain(open);
            TestHost.WaitFor(() => AndroidHost.Dialogs.Count > before, "the question is shown");
            var dialog = (AlertDialog)AndroidHost.Dialogs.Last();
            // GetButton takes the button as an int, so the enum is cast, and the click runs on the
            // main thread.
            TestHost.OnMain(() => dialog.GetButton((int)which).PerformClick());
            // Waits up to five seconds for the work the click started, so the caller's asserts see
            // its result.
            AndroidHost.WaitIdle(TimeSpan.FromSeconds(5));
        }

        // The language the host's resources were last configured with ("" for English).
        private static string HostLanguage()
        {
            // The host type is found by name, and its static non-public Language property is read
            // by reflection.
            var type = typeof(AndroidHost).Assembly.GetType("Android.Host.AppResources");
            return (string)type.GetProperty("Language", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        }
    }
}
