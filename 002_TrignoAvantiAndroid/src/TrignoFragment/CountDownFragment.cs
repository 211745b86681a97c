/*
 * Runs a one-second countdown from TrignoGlobal's CountDownSeconds, showing the seconds left in a
 * text view and progress bar. When it reaches zero it stops and raises CountDownElapsed. The timer
 * is created with the view, started in OnStart, stopped in OnStop and unhooked and disposed in
 * OnDestroyView, so it only ticks while the fragment is started.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Timers;
using Android.App;
using Android.Graphics;
using Android.Util;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysAPI.Transforms;

namespace TrignoAvantiAndroid.TrignoFragment {
    public class CountDownFragment : Android.Support.V4.App.Fragment, IMajorFragment {
        public event EventHandler<EventArgs> CountDownElapsed;
        public event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public event EventHandler<OnHideFragmentEventArgs> HideFragment;

        private ProgressBar progressBar;
        private TextView countDown;
        System.Timers.Timer timer;

        /// <summary>
        /// Only sec is used. It counts elapsed ticks and is not reset on stop, so a restarted
        /// fragment continues from where it paused.
        /// </summary>
        int hour = 0;
        int min = 0;
        int sec = 0;

        public string MajorFragmentTag {
            get {
                return "CountDownFragment";
            }
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            var view = inflater.Inflate(Resource.Layout.Layout_Countdown, container, false);
            this.progressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar_progress);
            this.progressBar.Indeterminate = false;
            this.progressBar.Progress = TrignoGlobal.Singleton.Instance.CountDownSeconds;
            countDown = view.FindViewById<TextView>(Resource.Id.Textview_percentage);
            countDown.Text = TrignoGlobal.Singleton.Instance.CountDownSeconds.ToString();
            timer = new System.Timers.Timer();
            timer.Interval = 1000;
            timer.Elapsed += Timer_Elapsed;
            return view;
        }

        public override void OnStart() {
            base.OnStart();
            this.timer.Start();
        }

        public override void OnStop() {
            this.timer.Stop();
            base.OnStop();
        }

        public override void OnDestroyView() {
            this.timer.Elapsed -= Timer_Elapsed;
            this.timer.Dispose();
            base.OnDestroyView();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, so the view updates are posted with
        /// RunOnUiThread. For example, with CountDownSeconds 5, the third tick shows 2.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e) {
            ++this.sec;
            int timeLeft = TrignoGlobal.Singleton.Instance.CountDownSeconds - sec;

            // At zero the timer is stopped and sec is cleared before listeners are told, so a
            // restart begins a full countdown.
            if (TrignoGlobal.Singleton.Instance.CountDownSeconds == sec) {

                Activity.RunOnUiThread(() => {
                    this.countDown.Text = timeLeft.ToString();
                    this.progressBar.Progress = timeLeft;
                });
                this.timer.Stop();
                this.sec = 0;
                this.CountDownElapsed?.Invoke(this, e);
            }
            else {
                Activity.RunOnUiThread(() => {
                    this.countDown.Text = timeLeft.ToString();
                    this.progressBar.Progress = timeLeft;
                });
            }
        }
        public void InvalidateFragment(TransformData[] data) {
        }

        public void SelfCheck() {
        }

    }
}
