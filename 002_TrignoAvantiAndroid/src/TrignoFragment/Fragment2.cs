/*
 * Shows a pull-to-refresh list of twelve sample sensor rows, each built from image resource ids
 * found by name and drawn by SensorListAdapter. OnAttach must run before OnCreateView, because the
 * lookups use PACKAGE_NAME and the adapter uses mActivity. A swipe starts a BackgroundWorker that
 * sleeps five seconds, then its completion handler turns the refresh spinner off on the UI thread.
 * Tapping a row only writes its position to the console.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V4.App;

using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoAdapter;


/**
 * @file Fragment2.cs
 * @brief Blank fragment with Listview; use SensorListAdapter for listview
 */
namespace TrignoAvantiAndroid.TrignoFragment
{
    public class Fragment2 : Android.Support.V4.App.Fragment
    {
        List<SensorItem> mItems;  // the data to fill the listview

        ListView mSensorList;  // the listview

        Button mBottomButton; // the button at the bottom

        /// <summary>
        /// Set in OnCreateView; Worker_RunWorkerCompleted clears its Refreshing flag to hide the
        /// spinner.
        /// </summary>
        SwipeRefreshLayout mSwipeRefreshLayout;

        /// <summary>
        /// Kept from OnAttach; it is the adapter's context and posts the spinner update back to the
        /// UI thread.
        /// </summary>
        Activity mActivity;
        /// <summary>
        /// Static, so every instance shares it; it is set from the activity in OnAttach and used by
        /// every GetIdentifier call in OnCreateView.
        /// </summary>
        static string PACKAGE_NAME;

        /// <summary>
        /// Adds nothing to the base behaviour; all setup happens in OnAttach and OnCreateView.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


        }

        //! required to obtain the activity of this fragment
        public override void OnAttach(Android.App.Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
            // Android calls OnAttach before OnCreateView, so the name is ready for the resource
            // lookups there.
            PACKAGE_NAME = mActivity.PackageName;
 
        }


        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself; the container only supplies layout parameters.
            View view = inflater.Inflate(Resource.Layout.tai_connectingfragment_sensorlist, container, false);

            mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefresh);
            // The handler stays subscribed to this layout instance; a newly created view gets its
            // own layout and subscription.
            mSwipeRefreshLayout.Refresh += MSwipeRefreshLayout_Refresh;

            mSensorList = view.FindViewById<ListView>(Resource.Id.sensorlist);  
           

            // A new list is built each time the view is created, so the rows never carry state
            // over from an earlier view.
            mItems = new List<SensorItem>();
            // Each row uses the idle sensor image; the signal and battery suffix is the row number
            // modulo 5, e.g. row 7 uses signal2 and battery2.
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal0".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery0".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "0"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal1".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery1".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "1"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal2".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery2".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "2"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal3".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery3".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "3"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal4".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery4".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "4"

            });

            // From row 5 the signal and battery images start again at level 0.
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal0".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery0".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "5"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal1".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery1".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "6"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal2".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery2".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "7"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal3".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery3".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "8"

            });
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal4".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery4".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "9"

            });

            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal0".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery0".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "10"

            });
            // The last row, number 11, wraps to level 1, making twelve rows in all.
            mItems.Add(new SensorItem
            {
                SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                SignalImageResourceId = Resources.GetIdentifier("signal1".ToLower(), "drawable", PACKAGE_NAME),
                BatteryImageResourceId = Resources.GetIdentifier("battery1".ToLower(), "drawable", PACKAGE_NAME),
                ButtonText = "11"

            });

            // The adapter gets this same list, so its rows follow the order of mItems.
            mSensorList.Adapter = new SensorListAdapter(mActivity, mItems);
            mSensorList.ItemClick += MSensorList_ItemClick;

            return view;
        }

        /// <summary>
        /// Every pull creates and starts its own worker; each one clears the spinner when it
        /// finishes.
        /// </summary>
        private void MSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            // RunWorkerAsync runs Worker_DoWork off the UI thread, so the sleep does not freeze
            // the screen.
            worker.RunWorkerAsync();
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The Refreshing change is posted with RunOnUiThread because Android views may only be
            // changed on the UI thread.
            mActivity.RunOnUiThread(() => mSwipeRefreshLayout.Refreshing = false);
        }

        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Blocks the worker thread, so the spinner stays visible for about five seconds after
            // each pull.
            System.Threading.Thread.Sleep(5000);  // 5 seconds
        }

        /// <summary>
        /// e.Position is the zero-based index of the tapped row, so the top row logs 0.
        /// </summary>
        private void MSensorList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Console.WriteLine("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%");
            Console.WriteLine("item inside senderList now , index is {0}", e.Position);
        }
    }
}
