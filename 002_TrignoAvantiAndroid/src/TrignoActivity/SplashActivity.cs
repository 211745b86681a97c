/*
 * Launcher splash screen. On each resume it starts a background task that opens FirstActivity, and
 * NoHistory keeps the splash off the back stack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using System.Threading.Tasks;
using TrignoAvantiAndroid.Util;
using Android.Graphics;
using Android.Runtime;

namespace TrignoAvantiAndroid.TrignoActivity
{
    [Activity(
          Theme ="@style/MyTheme.Splash",
          MainLauncher = true,
          NoHistory = true,
          ConfigurationChanges = ConfigChanges.ScreenSize)]
    public class SplashActivity : Android.App.Activity
    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        Java.Lang.Thread mThread;

        /// <summary>
        /// This overload runs only for activities declared persistable, so it does no setup here.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The next activity is started from a thread-pool task rather than the UI thread.
            Task startupWork = new Task(() => { SimulateStartup(); });
            startupWork.Start();
        }

        // Prevent the back button from canceling the startup process
        public override void OnBackPressed() { }

        private async void SimulateStartup()
        {
            this.StartActivity(new Intent(Android.App.Application.Context, typeof(TrignoActivity.FirstActivity)));
        }
    }
}
