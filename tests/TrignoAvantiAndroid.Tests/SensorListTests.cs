/*
 * Exercises the launched app's sensor list against a simulated source. It covers scanning and
 * rescanning, tapping a row's check area to select or deselect, the identify dialog that sets or
 * clears an alias, and the info dialog. Results are read from the visible rows through Shown, from
 * Singleton.Instance.SensorList and the simulated components, and from the settings file read back
 * through ReadSaved. Saved settings handed to the launch are checked for being merged into the
 * listed items, and an aliased sensor is expected after the unnamed ones. Every test ends by
 * asserting that the host recorded no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Host;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using DelsysAPI.Utils;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J1: scan, list and select sensors; J2: identify a sensor and set its alias; J3: sensor information.
    /// </summary>
    public class SensorListTests
    {
        [Fact]
        public void ScanButtonListsSensorsAndCheckAreaSelectsThemAndStopSavesSelection()
        {
            var source = TestHost.NewSource();
            var quattro = source.AddSensor(Id(1), "0000C0DE", "16", "BT5 v1.4.0");
            // Present at launch but never tapped, so it must end neither selected nor saved as
            // selected.
            var ekg = source.AddSensor(Id(3), "00000A11", "21", "BT5 v1.4.0");
            var app = AppSteps.LaunchAndWaitForScan(source);

            // A sensor switched on after the start is found by the drawer's Scan button; a second tap while
            // scanning is turned away.
            var avanti = source.AddSensor(Id(2), "0000BEEF", "14", "BT5 v1.4.0");
            var scan = TestHost.OnMain(() => app.FindViewById<Button>(Resource.Id.sensorListScanButton));
            TestHost.OnMain(() => scan.PerformClick());
            // The second tap comes while the first scan is still running; the "Scanning..." toast
            // asserted next is the answer to it.
            TestHost.OnMain(() => scan.PerformClick());
            Assert.Contains("Scanning...", AndroidHost.Toasts);
            // The button being enabled again marks the scan's end; the count alone could reach
            // three earlier.
            TestHost.WaitFor(() => scan.Enabled && Singleton.Instance.SensorList.Count == 3, "the rescan lists three sensors");

            // The Avanti added after the start is listed between the two sensors found at launch.
            Assert.Equal(new[] { "Quattro Sensor 1", "Avanti Sensor 2", "EKG Sensor 3" }, Shown(app, Resource.Id.DeviceNameTextView));
            // Modes are shown with no-break spaces, while the mode saved to the file uses plain
            // spaces.
            Assert.Equal(new[] { "EMG\u00A0RMS\u00A0x4", "EMG\u00A0RMS", "EKG\u00A0RMS" }, Shown(app, Resource.Id.SensorModeTextView));

            // Row 1, the Avanti, is tapped once. Row 0, the Quattro, is tapped twice, and the wait
            // between those taps lets the selection finish before the second tap undoes it.
            AppSteps.TapInSensorRow(app, 1, Resource.Id.IsSelctSensorImageView);
            AppSteps.TapInSensorRow(app, 0, Resource.Id.IsSelctSensorImageView);
            TestHost.WaitFor(() => quattro.Component.State == SelectionState.Selected, "the Quattro is selected");
            AppSteps.TapInSensorRow(app, 0, Resource.Id.IsSelctSensorImageView);
            TestHost.WaitFor(() => quattro.Component.State == SelectionState.Available, "the Quattro is deselected");
            Assert.Equal(SelectionState.Selected, avanti.Component.State);
            Assert.Equal(SelectionState.Unpaired, ekg.Component.State);

            // Shutdown writes the settings file that ReadSaved parses.
            AndroidHost.Shutdown();
            var saved = ReadSaved();
            Assert.True(saved[Id(2)].IsSelected);
            Assert.False(saved[Id(1)].IsSelected);
            Assert.False(saved[Id(3)].IsSelected);
            Assert.Equal("EKG RMS", saved[Id(3)].SensorMode);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void SavedAliasModeAndMvcAreMergedAndTheAliasedSensorIsListedLast()
        {
            var settings = new UserSettings();
            // A saved entry for Id(1) with an alias, a mode carrying an option after the comma,
            // SensorGPIO, MVC values and a saved selection; each must reach either the listed item
            // or the component.
            settings._SensorItemDictionary[Id(1)] = new SensorSetting
            {
                ID = Id(1), AliasName = "Left Biceps", SensorMode = "EMG RMS+ACC,ACC:+/-16g", SensorGPIO = 1,
                TargetMVC1 = 0.25, IsTarget = true, MVCRatio = 0.5f, IsSelected = true
            };
            var source = TestHost.NewSource();
            // Added before Id(3) and Id(2), yet expected last because of its saved alias.
            var biceps = source.AddSensor(Id(1), "0000BEEF", "14", "BT5 v1.4.0");
            source.AddSensor(Id(3), "0000BEEE", "14", "BT5 v1.4.0");
            source.AddSensor(Id(2), "0000C0DE", "16", "BT5 v1.4.0");
            var app = AppSteps.LaunchWithSettings(source, settings);

            // The row shows only the mode's part before the comma.
            Assert.Equal(new[] { "Quattro Sensor 1", "Avanti Sensor 2", "Left Biceps" }, Shown(app, Resource.Id.DeviceNameTextView));
            Assert.Equal("EMG\u00A0RMS+ACC", Shown(app, Resource.Id.SensorModeTextView)[2]);
            SensorItem item = TestHost.OnMain(() => Singleton.Instance.SensorList[2]);
            // Under the alias the item still carries a generated name and number, 3, matching its
            // last place in the list.
            Assert.Equal("Avanti Sensor 3", item.SensorName);
            Assert.Equal(3, item.SensorIndex);
            Assert.Equal(0.25, item.TargetMVC1);
            Assert.True(item.IsTarget);
            Assert.Equal(0.5f, item.MVCRatio);
            // The saved SensorGPIO of 1 is expected to choose entry 1 of RangeTagString.
            Assert.Equal(SensorItem.RangeTagString[1], item.RangeTag);
            // The saved selection is applied asynchronously, so it is waited for; the whole saved
            // mode, option included, then reaches the component's configuration.
            TestHost.WaitFor(() => item.IsSelected, "the saved selection is applied");
            Assert.Equal(SelectionState.Selected, biceps.Component.State);
            Assert.Equal("EMG RMS+ACC,ACC:+/-16g", biceps.Component.SensorConfiguration.SampleKeyString);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void IdentifySavesTheAliasIdlesTheSensorAndRescanListsItLast()
        {
            var source = TestHost.NewSource();
            var first = source.AddSensor(Id(1), "0000BEEF", "14", "BT5 v1.4.0");
            source.AddSensor(Id(2), "0000C0DE", "16", "BT5 v1.4.0");
            var app = AppSteps.LaunchAndWaitForScan(source);

            var dialog = OpenIdentifyDialog(app);
            // The sensor identifies itself for as long as the dialog is open.
            Assert.True(first.IsIdentifying);
            TestHost.OnMain(() => dialog.FindViewById<EditText>(Resource.Id.AliasNameEditText).Text = "Right Quad");
            TestHost.OnMain(() => dialog.FindViewById<Button>(Resource.Id.SaveSettingButton).PerformClick());
            // Save closes the dialog and stops the identifying. The alias shows in the row and is
            // already in the settings file, with no shutdown needed.
            TestHost.WaitFor(() => !first.IsIdentifying, "the sensor is idle again");

            Assert.Null(AppSteps.DialogWith(Resource.Id.AliasNameEditText));
            Assert.Equal("Right Quad", Shown(app, Resource.Id.DeviceNameTextView)[0]);
            Assert.Equal("Right Quad", ReadSaved()[Id(1)].AliasName);

            // Cancel drops an edit and still idles the sensor.
            AppSteps.TapInSensorRow(app, 0, Resource.Id.ExpandArea);
            // Row 0 was tapped once more just above, so the helper's own tap finds the expand area
            // in the same state as on the first call.
            dialog = OpenIdentifyDialog(app);
            TestHost.OnMain(() => dialog.FindViewById<EditText>(Resource.Id.AliasNameEditText).Text = "Left Quad");
            TestHost.OnMain(() => dialog.FindViewById<Button>(Resource.Id.CancelSettingButton).PerformClick());
            TestHost.WaitFor(() => !first.IsIdentifying, "the sensor is idle again");
            // After Cancel, the row, the item and the file all keep the earlier alias.
            Assert.Equal("Right Quad", Shown(app, Resource.Id.DeviceNameTextView)[0]);
            Assert.Equal("Right Quad", TestHost.OnMain(() => Singleton.Instance.SensorList[0].AliasName));
            Assert.Equal("Right Quad", ReadSaved()[Id(1)].AliasName);

            // The saved alias is merged on the next scan (a pull on the list): the named sensor goes last.
            var pull = TestHost.OnMain(() => app.FindViewById<SwipeRefreshLayout>(Resource.Id.sensorListSwipeRrefreshLayout));
            // A pull on the list starts the rescan, and Refreshing turning false marks its end.
            TestHost.OnMain(() => pull.PerformRefresh());
            TestHost.WaitFor(() => !pull.Refreshing, "the rescan completes");
            Assert.Equal(new[] { "Quattro Sensor 1", "Right Quad" }, Shown(app, Resource.Id.DeviceNameTextView));
            // Now listed last under its alias, the sensor's generated name becomes Avanti Sensor
            // 2.
            Assert.Equal("Avanti Sensor 2", TestHost.OnMain(() => Singleton.Instance.SensorList[1].SensorName));
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void BlankAliasClearsTheSavedAlias()
        {
            var source = TestHost.NewSource();
            var sensor = source.AddSensor(Id(1), "0000BEEF", "14", "BT5 v1.4.0");
            var app = AppSteps.LaunchAndWaitForScan(source);

            // The second time the field shows the saved alias; a blank one clears it and still idles the sensor.
            string shown = "";
            // Each pass opens the dialog, expects the alias saved by the pass before (empty on the
            // first), saves a new one and taps the row again.
            foreach (string alias in new[] { "Calf", "   " })
            {
                var dialog = OpenIdentifyDialog(app);
                var field = dialog.FindViewById<EditText>(Resource.Id.AliasNameEditText);
                Assert.Equal(shown, field.Text);
                TestHost.OnMain(() => field.Text = alias);
                TestHost.OnMain(() => dialog.FindViewById<Button>(Resource.Id.SaveSettingButton).PerformClick());
                TestHost.WaitFor(() => !sensor.IsIdentifying, "the sensor is idle again");
                AppSteps.TapInSensorRow(app, 0, Resource.Id.ExpandArea);
                shown = alias;
            }

            // An alias of blanks is saved as null, not as the blanks.
            Assert.Null(ReadSaved()[Id(1)].AliasName);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void InfoShowsSerialNumberTypeAndFirmwareOrALoadFailure()
        {
            var source = TestHost.NewSource();
            // Two firmware strings: the first has a version part to show, the second is too short
            // for one.
            source.AddSensor(Id(1), "0000BEEF", "14", "BT5 v1.4.0");
            source.AddSensor(Id(2), "0000C0DE", "16", "1.4");
            var app = AppSteps.LaunchAndWaitForScan(source);

            AppSteps.TapInSensorRow(app, 0, Resource.Id.ExpandArea);
            TestHost.OnMain(() => app.FindViewById<ImageButton>(Resource.Id.InfoButton).PerformClick());
            var info = AndroidHost.Dialogs.Last();
            // Texts walks the dialog's whole decor view, so the title, the message lines and the
            // button labels are all collected.
            var texts = TestHost.OnMain(() => Texts(info.Window.DecorView));
            Assert.Contains("Sensor details", texts);
            Assert.Contains("Serial number: 48879", texts);
            Assert.Contains("Sensor type: 14", texts);
            // Of "BT5 v1.4.0" only the version part is shown.
            Assert.Contains("Firmware: v1.4.0", texts);
            // The positive button closes the dialog, leaving none open.
            TestHost.OnMain(() => ((Android.Support.V7.App.AlertDialog)info).GetButton((int)DialogButtonType.Positive).PerformClick());
            Assert.Empty(AndroidHost.Dialogs);

            // A firmware text too short for its version part shows a toast instead of the dialog.
            AppSteps.TapInSensorRow(app, 0, Resource.Id.ExpandArea);
            // Row 0 is tapped first so the InfoButton looked up through the activity next is row
            // 1's.
            AppSteps.TapInSensorRow(app, 1, Resource.Id.ExpandArea);
            TestHost.OnMain(() => app.FindViewById<ImageButton>(Resource.Id.InfoButton).PerformClick());
            Assert.Empty(AndroidHost.Dialogs);
            Assert.Contains("Loading the sensor failed", AndroidHost.Toasts);
            Assert.Empty(AndroidHost.Errors);
        }

        private static Guid Id(int n)
        {
            // n fills the last group as 12 digits, so Id(3) ends in 000000000003.
            return new Guid("00000000-0000-0000-0000-" + n.ToString("D12"));
        }

        private static Dictionary<Guid, SensorSetting> ReadSaved()
        {
            // Reads the file written at shutdown and by the identify dialog's Save, keyed by
            // sensor id.
            return new AppSettingReader(TestHost.SettingFile).ReadSetting()._SensorItemDictionary;
        }

        private static string[] Shown(Activity app, int id)
        {
            // The text of the view with this id in each sensor row, in row order, read on the main
            // thread.
            return TestHost.OnMain(() => AppSteps.SensorRows(app).Select(r => r.FindViewById<TextView>(id).Text).ToArray());
        }

        // The first row's expand area, then its Identify button: the identify dialog.
        private static Dialog OpenIdentifyDialog(Activity app)
        {
            // Expands row 0 first; the Identify button is then looked up through the whole
            // activity.
            AppSteps.TapInSensorRow(app, 0, Resource.Id.ExpandArea);
            TestHost.OnMain(() => app.FindViewById<ImageButton>(Resource.Id.IdentifyButton).PerformClick());
            TestHost.WaitFor(() => AppSteps.DialogWith(Resource.Id.AliasNameEditText) != null, "the identify dialog is shown");
            return AppSteps.DialogWith(Resource.Id.AliasNameEditText);
        }

        private static List<string> Texts(View view)
        {
            // Depth first: a view's own text comes before its children's. Button derives from
            // TextView, so button labels are collected too.
            var texts = new List<string>();
            if (view is TextView)
            {
                texts.Add(((TextView)view).Text);
            }
            var group = view as ViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                texts.AddRange(Texts(group.GetChildAt(i)));
            }
            return texts;
        }
    }
}
