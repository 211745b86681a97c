/*
 * Drives MVC calibration end to end on a simulated sensor source, through the options menu's
 * sensor configuration list. Each test launches the app with some sensors selected, opens the list
 * with OpenMvcList and taps a row's MVC button. It then checks the components' selection states,
 * the SensorItem and its list row, and the settings file written at shutdown. Two tests disconnect
 * one sensor through the pipeline's TrignoBtManager, before and while the MVC dialog is open, and
 * check that the other sensors' selection survives. Every test ends by asserting that the host
 * recorded no errors.
 */
using System;
using System.IO;
using System.Linq;
using Android.Host;
using Android.Widget;
using DelsysAPI.Pipelines;
using DelsysAPI.Simulation;
using DelsysAPI.Utils;
using Newtonsoft.Json.Linq;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoGlobal;
using Xunit;

namespace TrignoAvantiAndroid.Tests
{
    /// <summary>
    /// J4: MVC calibration and the %MVC target, from the options menu's sensor configuration list.
    /// </summary>
    public class MvcTests
    {
        /// <summary>
        /// Fixed ids, so list rows and saved settings can be looked up by sensor; each row's
        /// position comes from AppSteps.IndexOfSensor and is never assumed.
        /// </summary>
        private static readonly Guid AvantiId = new Guid("00000000-0000-0000-0004-000000000001");
        private static readonly Guid QuattroId = new Guid("00000000-0000-0000-0004-000000000002");

        [Fact]
        public void MvcRunSavesHighestWindowRmsAndTheRowSetsTheTarget()
        {
            // Raw EMG at 2 kHz (30 samples a 15 ms frame). Prepare is 0-5 s, record 5-10 s, the run ends at 12 s. Only the
            // burst recorded counts: |A, A, -A, 0| repeated, whose RMS over any whole 600-sample window is A*sqrt(3)/2.
            const double A = 0.002;
            // 26000 samples at 2000 per second cover 0 to 13 s. Bursts fall in the prepare phase
            // (2-3 s, RMS 8 mV), twice in the record phase (6.5-8 s the pattern, 8.5-9 s RMS 1 mV)
            // and once after it (10.8-11.6 s, RMS 6 mV). Only the recorded pattern can give the
            // expected value, and the larger bursts on either side would show up if the wrong span
            // were measured.
            double[] emg = Enumerable.Range(0, 26000).Select(k =>
            {
                double t = k / 2000.0;
                if (t >= 2 && t < 3)
                {
                    return k % 2 == 0 ? 0.008 : -0.008;
                }
                if (t >= 6.5 && t < 8)
                {
                    return new[] { A, A, -A, 0 }[k % 4];
                }
                if (t >= 8.5 && t < 9)
                {
                    return k % 2 == 0 ? 0.001 : -0.001;
                }
                if (t >= 10.8 && t < 11.6)
                {
                    return k % 2 == 0 ? 0.006 : -0.006;
                }
                return 0.0;
            }).ToArray();
            // In mV: 1000 * 0.002 * 0.8660 = 1.7321, above the 1 mV burst that is also recorded. A
            // 600-sample window holds 150 whole periods of the 4-sample pattern, so every window
            // inside the 3000-sample burst gives this same RMS.
            double expectedMvc = 1000 * A * Math.Sqrt(3) / 2;

            var source = TestHost.NewSource();
            var avanti = source.AddSensor(AvantiId, "0000A401", "14", "1.2.0").SetSamples(SimulatedInput.AnalogA, emg);
            var quattro = source.AddSensor(QuattroId, "0000A402", "16", "1.4.0");
            // Only the Quattro is selected at launch, so the checks below can see the calibrated
            // Avanti selected alone and the Quattro coming back afterwards.
            var app = AppSteps.LaunchAndSelect(source, QuattroId);

            var list = OpenMvcList(app);
            int row = AppSteps.IndexOfSensor(AvantiId);
            TestHost.OnMain(() => list.GetChildAt(row).FindViewById<ImageButton>(Resource.Id.mvcButton).PerformClick());
            // Only the sensor calibrated is selected while the MVC dialog is open.
            TestHost.WaitFor(() => AppSteps.DialogWith(Resource.Id.mvc_value) != null, "the MVC dialog opens");
            Assert.Equal(SelectionState.Selected, avanti.Component.State);
            Assert.NotEqual(SelectionState.Selected, quattro.Component.State);

            var dialog = AppSteps.DialogWith(Resource.Id.mvc_value);
            TestHost.OnMain(() => dialog.FindViewById<Button>(Resource.Id.start).PerformClick());
            // Checked straight after Start, before the run can end; the run then stops without a
            // Stop tap, and Save is pressed only once it has.
            Assert.True(TestHost.OnMain(() => app.IsTaskRunning));
            TestHost.WaitFor(() => !app.IsTaskRunning, "the MVC run ends by itself");
            TestHost.OnMain(() => dialog.FindViewById<Button>(Resource.Id.save).PerformClick());
            TestHost.WaitFor(() => AppSteps.DialogWith(Resource.Id.mvc_value) == null, "the MVC dialog closes");

            // The row index from IndexOfSensor also indexes Singleton.Instance.SensorList, so this
            // is the Avanti's item.
            var item = TestHost.OnMain(() => Singleton.Instance.SensorList[row]);
            Assert.Equal(expectedMvc, item.TargetMVC1, 6);
            // The row shows the value with four decimals and the unit appended, 1.7321mV here.
            Assert.Equal(expectedMvc.ToString("0.0000") + "mV", TestHost.OnMain(() => list.GetChildAt(row).FindViewById<TextView>(Resource.Id.mvcNumberTextView).Text));
            // Closing the MVC dialog gives back the selection made before.
            TestHost.WaitFor(() => quattro.Component.State == SelectionState.Selected && avanti.Component.State != SelectionState.Selected,
                "the earlier selection is restored");

            // The row's target switch and percent field.
            TestHost.OnMain(() =>
            {
                // Setting the switch and the field from code must update the item at once, because
                // the asserts below read it without waiting.
                list.GetChildAt(row).FindViewById<Switch>(Resource.Id.mvcSwitch).Checked = true;
                list.GetChildAt(row).FindViewById<EditText>(Resource.Id.ratioEditText).Text = "80";
            });
            Assert.True(item.IsTarget);
            // 80 typed as a percent is kept as the fraction 0.8.
            Assert.Equal(0.8f, item.MVCRatio, 5);

            // The list is closed and waited on, so shutdown happens only after it is gone.
            TestHost.OnMain(() => AppSteps.DialogWith(Resource.Id.list_mvc).FindViewById<Button>(Resource.Id.btn_addSensor).PerformClick());
            TestHost.WaitFor(() => AppSteps.DialogWith(Resource.Id.list_mvc) == null, "the MVC list closes");

            // Leaving the app saves the targets with the sensor's settings.
            AndroidHost.Shutdown();
            // Shutdown has written the settings file; each sensor's entry sits under
            // _SensorItemDictionary, keyed by the Guid's string form. MVCRatio is compared to five
            // decimals because it is a float.
            var saved = JObject.Parse(File.ReadAllText(TestHost.SettingFile))["_SensorItemDictionary"][AvantiId.ToString()];
            Assert.Equal(expectedMvc, (double)saved["TargetMVC1"], 6);
            Assert.True((bool)saved["IsTarget"]);
            Assert.Equal(0.8, (double)saved["MVCRatio"], 5);
            Assert.Empty(AndroidHost.Errors);
        }

        [Fact]
        public void MvcRefusesUnsupportedTypesAndRowIgnoresNegativePercent()
        {
            var source = TestHost.NewSource();
            // The only sensor, hence row 0, and of a type the MVC button turns away.
            var ekg = source.AddSensor(new Guid("00000000-0000-0000-0004-000000000021"), "0000A421", "21", "1.0.0");
            var app = AppSteps.LaunchAndSelect(source, ekg.Id);
            // The toast count is taken before the tap, so the wait below can only be met by a
            // toast raised by it.
            int toasts = AndroidHost.Toasts.Count;

            var list = OpenMvcList(app);
            TestHost.OnMain(() => list.GetChildAt(0).FindViewById<ImageButton>(Resource.Id.mvcButton).PerformClick());
            TestHost.WaitFor(() => AndroidHost.Toasts.Count > toasts, "a toast says why");
            Assert.Equal(TestHost.OnMain(() => app.GetString(Resource.String.toast_mvc_sensor_not_supported)), AndroidHost.Toasts.Last());
            Assert.Null(AppSteps.DialogWith(Resource.Id.mvc_value));
            // The refusal leaves the sensor's selection as it was.
            Assert.Equal(SelectionState.Selected, ekg.Component.State);

            // A negative percent keeps the ratio.
            TestHost.OnMain(() => list.GetChildAt(0).FindViewById<EditText>(Resource.Id.ratioEditText).Text = "-20");
            Assert.Equal(1f, TestHost.OnMain(() => Singleton.Instance.SensorList[0].MVCRatio));
            Assert.Empty(AndroidHost.Errors);
        }

        /// <summary>
        /// A deselect failing before the MVC dialog opens gives back every sensor's selection and opens no dialog.
        /// </summary>
        [Fact]
        public void MvcWhoseDeselectFailsKeepsTheSelectionAndOpensNoDialog()
        {
            var app = LaunchWithThreeSelected(out var a, out var b, out var c);
            // B drops out of the SDK's sensors, so deselecting it fails.
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.DisconnectComponentAsync(b.Component).Wait();

            var list = OpenMvcList(app);
            TestHost.OnMain(() => list.GetChildAt(AppSteps.IndexOfSensor(a.Id)).FindViewById<ImageButton>(Resource.Id.mvcButton).PerformClick());
            // When no dialog should open there is nothing to wait for, so the test waits for the
            // host to go idle before checking that none did.
            AndroidHost.WaitIdle(TimeSpan.FromSeconds(5));
            Assert.Null(AppSteps.DialogWith(Resource.Id.mvc_value));
            Assert.Equal(SelectionState.Selected, c.Component.State);
            // Both the component and the app's SensorItem must still report C as selected.
            Assert.True(TestHost.OnMain(() => Singleton.Instance.SensorList[AppSteps.IndexOfSensor(c.Id)].IsSelected));
            Assert.Empty(AndroidHost.Errors);
        }

        /// <summary>
        /// A sensor dropping out while the MVC dialog is open: closing the dialog still selects the others again.
        /// </summary>
        [Fact]
        public void MvcDialogClosedAfterASensorDroppedOutSelectsTheOthersAgain()
        {
            var app = LaunchWithThreeSelected(out var a, out var b, out var c);

            var list = OpenMvcList(app);
            TestHost.OnMain(() => list.GetChildAt(AppSteps.IndexOfSensor(a.Id)).FindViewById<ImageButton>(Resource.Id.mvcButton).PerformClick());
            TestHost.WaitFor(() => AppSteps.DialogWith(Resource.Id.mvc_value) != null, "the MVC dialog opens");
            // B is disconnected only after the dialog is open, so the restore run on Cancel meets
            // a failing call for B and still has to reach C.
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.DisconnectComponentAsync(b.Component).Wait();
            TestHost.OnMain(() => AppSteps.DialogWith(Resource.Id.mvc_value).FindViewById<Button>(Resource.Id.cancel).PerformClick());
            TestHost.WaitFor(() => c.Component.State == SelectionState.Selected, "the sensor after the one gone is selected again");
            // Waiting for idle after C is selected lets a later error from the restore reach the
            // Errors assert.
            AndroidHost.WaitIdle(TimeSpan.FromSeconds(5));
            Assert.Empty(AndroidHost.Errors);
        }

        // Three Avantis, all selected.
        private static FirstActivity LaunchWithThreeSelected(out SimulatedSensor a, out SimulatedSensor b, out SimulatedSensor c)
        {
            // All three are added before launch and then selected by LaunchAndSelect.
            var source = TestHost.NewSource();
            a = source.AddSensor(new Guid("00000000-0000-0000-0004-000000000031"), "0000A431", "14", "1.2.0");
            b = source.AddSensor(new Guid("00000000-0000-0000-0004-000000000032"), "0000A432", "14", "1.2.0");
            c = source.AddSensor(new Guid("00000000-0000-0000-0004-000000000033"), "0000A433", "14", "1.2.0");
            return AppSteps.LaunchAndSelect(source, a.Id, b.Id, c.Id);
        }

        // Options menu, sensor configuration: the MVC list.
        private static ListView OpenMvcList(FirstActivity app)
        {
            // Waits for the list dialog, then returns its ListView, fetched on the main thread.
            AppSteps.ChooseOptionsItem(app, Resource.Id.action_sensorconfig);
            TestHost.WaitFor(() => AppSteps.DialogWith(Resource.Id.list_mvc) != null, "the MVC list opens");
            return TestHost.OnMain(() => AppSteps.DialogWith(Resource.Id.list_mvc).FindViewById<ListView>(Resource.Id.list_mvc));
        }
    }
}
