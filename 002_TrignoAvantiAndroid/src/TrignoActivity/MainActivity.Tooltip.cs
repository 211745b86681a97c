/*
 * Two click and dismiss listeners used as callbacks. One opens a URI read from a string resource
 * in an external viewer. The other clears UI when a tooltip or popup window closes, using the
 * references it was given at construction.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using DelsysPlot.AndroidPlot.PlotView;
using TrignoAvantiAndroid.TrignoGlobal;
using Com.Tomergoldst.Tooltips;


namespace TrignoAvantiAndroid.TrignoActivity
{
    class SnackbarOnClickListner : MainActivity,View.IOnClickListener
    {
        private Context context = Android.App.Application.Context;
        public void OnClick(View v)
        {
            var uri = Android.Net.Uri.Parse(context.GetString(Resource.String.OnClickeSensorWorkaroundURi));
            Intent defaultBrowser = new Intent(Intent.ActionView, uri);
            // Android requires this flag because the activity is started from the application
            // context rather than from an activity.
            defaultBrowser.AddFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(defaultBrowser);
        }
    }

    class TooltipsDismissedListner : MainActivity, Com.Tooltip.IOnDismissListener, PopupWindow.IOnDismissListener
    {

        private string majorFragmentTag;
        private SensorInfoView sensorInfoView;
        private Snackbar snackbar;
        private ToolTipsManager _toolTipsManager;
        private IMenuItem _mvcButton;

        public TooltipsDismissedListner(string majorFragmentTag, ToolTipsManager _toolTipsManager, SensorInfoView sensorInfoView, Snackbar snackbar, IMenuItem mvcButton)
        {
            this.majorFragmentTag = majorFragmentTag;
            this._toolTipsManager = _toolTipsManager;
            this.sensorInfoView = sensorInfoView;
            this.snackbar = snackbar;
            _mvcButton = mvcButton;
        }

        /// <summary>
        /// This single method satisfies both the tooltip and the popup-window dismiss interfaces.
        /// </summary>
        public void OnDismiss()
        {
            // Any exception from clearing the action view is swallowed, so the dismissals below
            // still run.
            try
            {
                _mvcButton.SetActionView(null);
            }
            catch
            {

            }
            // Only the line-plot fragment also dismisses the tooltip anchored to sensorInfoView.
            // The snackbar is dismissed in either branch.
            if (majorFragmentTag.Equals(FragmentTag.LineplotTag))
            {
                _toolTipsManager.FindAndDismiss(sensorInfoView);
                snackbar.Dismiss();
            }
            else
            {
                snackbar.Dismiss();
            }
        }
    }
}
