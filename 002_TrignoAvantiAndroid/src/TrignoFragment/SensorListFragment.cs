/*
 * Lists the Bluetooth sensors found by a scan of the first pipeline's TrignoBtManager in an
 * expandable list, and starts new scans. A refresh, from a swipe, the button or the activity's
 * StartScan event, disarms the pipeline if needed, disconnects current components, waits, then
 * scans. The manager's scan-complete event rebuilds mItems from unpaired components, merging saved
 * per-sensor settings, reselecting saved selections and querying battery levels. Scan state lives
 * in the _IsScaning flag, the refresh indicator and the scan button; the completion handler clears
 * the first two, and the button returns when the activity raises its ScanComplete. OnDismiss and
 * RelinkSensor push each item's selection change back to the manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoAdapter;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoInterface;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoFragment
{
    /// <summary>
    /// OnAttach casts the host to TopActivity, so any other host activity throws; the fragment
    /// listens to events from that activity and from the first pipeline's manager.
    /// </summary>
    public class SensorListFragment : Android.Support.V4.App.Fragment, IMvcFragment
    {
        /// <summary>
        /// The list behind every adapter built here, also published by reference as the global
        /// SensorList, so edits to it or its items are seen through both.
        /// </summary>
        List<SensorItem> mItems = new List<SensorItem>();
        List<string> mGroupItem = new List<string>();
        List<List<string>> mChildItem = new List<List<string>>();
        private TopActivity mActivity;
        /// <summary>
        /// Static, set in OnAttach, and used with Resources.GetIdentifier to look up drawables by
        /// name.
        /// </summary>
        private static String PACKAGE_NAME;
        private ExpandableListView mExpandableListView;
        private SwipeRefreshLayout mSwipeRefreshLayout;
        private Button ScanButton;
        /// <summary>
        /// True from the start of a refresh until the scan completes, fails or throws; while set,
        /// another refresh only shows a toast.
        /// </summary>
        private bool _IsScaning;
        private TextView PullToRefresh;
        public bool mMvcFlag { get; set; }
        /// <summary>
        /// Raised from OnHiddenChanged each time the fragment becomes hidden.
        /// </summary>
        public event EventHandler<OnListViewCloseEventArgs> ListViewHidden;
        public event EventHandler<OnSensorScanCompleteEventArgs> ScanComplete;
        public event EventHandler<OnSaveDataChangeEventArgs> SaveDataChange;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // All four handlers are attached to the manager of pipeline index 0, the same pipeline
            // every other call here uses.
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.ComponentAdded += MComponentManager_ComponentAdded;
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.ComponentLost += MComponentManager_ComponentLost;
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.ComponentRemoved += MComponentManager_ComponentRemoved;
            PipelineController.Instance.PipelineIds[0].TrignoBtManager.ComponentScanComplete += MComponentManager_ComponentScanComplete;
        }

        /// <summary>
        /// Runs when the manager finishes a scan: it clears the old items, builds one SensorItem
        /// per unpaired component, orders and numbers them, sets battery icons, rebinds the list
        /// and raises ScanComplete. The awaits inside run one after another, so the adapter is only
        /// set once every sensor has been handled.
        /// </summary>
        private async void MComponentManager_ComponentScanComplete(object sender, DelsysAPI.Events.ComponentScanCompletedEventArgs e)
        {
            mSwipeRefreshLayout.Refreshing = false;
            _IsScaning = false;
            mItems.Clear();

            // Only components in the Unpaired state are listed; components in any other state are
            // skipped.
            IEnumerable<DelsysAPI.Components.Component> components = e.ComponentDictionary.Values.Where(x => x.State == DelsysAPI.Utils.SelectionState.Unpaired);
            foreach (DelsysAPI.Components.Component c in components)
            {
                // A direct cast, so a component that is not a SensorTrignoBt throws here.
                DelsysAPI.Components.TrignoBT.SensorTrignoBt sensor = (DelsysAPI.Components.TrignoBT.SensorTrignoBt)c;
                string sensorCatogary = "Unknown sensor";
                string sensorMode = "EMG RMS";
                // The SensorType string picks a default display name and sample mode from
                // DefaultSensorNameAndModes; unmatched types keep "Unknown sensor" and "EMG RMS".
                // The mode chosen here is only used for sensors without saved settings.
                switch (sensor.Properties.SensorType)

                {
                    case "14":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultAvantiName;
                        sensorMode = DefaultSensorNameAndModes.DefaultAvantiMode;
                        break;
                    case "16":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultQuattroName;
                        sensorMode = DefaultSensorNameAndModes.DefaultQuattroMode;
                        break;
                    case "17":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultGalileoName;
                        sensorMode = DefaultSensorNameAndModes.DefaultGalileoMode;
                        break;
                    case "18":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultSnapLeadName;
                        sensorMode = DefaultSensorNameAndModes.DefaultSnapLeadMode;
                        break;
                    case "19":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultSpringName;
                        sensorMode = DefaultSensorNameAndModes.DefaultSpringMode;
                        break;
                    case "20":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultFSRName;
                        sensorMode = DefaultSensorNameAndModes.DefaultFSRMode;
                        break;
                    case "21":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultEKGName;
                        sensorMode = DefaultSensorNameAndModes.DefaultEKGMode;
                        break;
                    case "22":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultLoadCellName;
                        sensorMode = DefaultSensorNameAndModes.DefaultLoadCellMode;
                        break;
                    case "23":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultGoniName;
                        sensorMode = DefaultSensorNameAndModes.DefaultGoniMode;
                        break;
                    case "24":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultSingleMiniHeadName;
                        sensorMode = DefaultSensorNameAndModes.DefaultSingleMiniHeadMode;
                        break;
                    case "25":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultAnalogInputName;
                        sensorMode = DefaultSensorNameAndModes.DefaultAnalogInputMode;
                        break;
                    case "26":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultTriggerName;
                        sensorMode = DefaultSensorNameAndModes.DefaultTriggerMode;
                        break;
                    case "27":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultDoubleMiniName;
                        sensorMode = DefaultSensorNameAndModes.DefaultDoubleMiniMode;
                        break;
                    case "28":
                        sensorCatogary = DefaultSensorNameAndModes.DefaultDoubleSnapName;
                        sensorMode = DefaultSensorNameAndModes.DefaultDoubleSnapMode;
                        break;
                    default:
                        sensorCatogary = "Unknown sensor";
                        sensorMode = "EMG RMS";
                        break;

                }


                // Sensors with a saved entry keyed by component Id take alias, MVC and target
                // values, mode and GPIO from that entry instead of defaults.
                if (TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary.ContainsKey((c.Id)))
                {
                    SensorSetting setting = TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary[c.Id];
                    bool isSelected = false;
                    if (setting.IsSelected)
                    {
                        // A saved selection is requested again from the manager, and the item
                        // records the manager's result, so a failed select leaves the item
                        // unselected.
                        isSelected = await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.SelectComponentAsync(sensor);
                    }

                    mItems.Add(new SensorItem
                    {
                        SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                        SignalImageResourceId = 0,
                        BatteryImageResourceId = Resources.GetIdentifier("battery4".ToLower(), "drawable", PACKAGE_NAME),
                        SensorTitle = "This is title",
                        SensorDetail = "this is detail",
                        SensorName = sensorCatogary,
                        Sensor = sensor,
                        IsSelected = isSelected,
                        SensorID = c.Id,
                        AliasName = setting.AliasName,
                        MVCRatio = setting.MVCRatio,
                        IsTarget = setting.IsTarget,
                        TargetMVC1 = setting.TargetMVC1,
                        TargetMVC2 = setting.TargetMVC2,
                        TargetMVC3 = setting.TargetMVC3,
                        TargetMVC4 = setting.TargetMVC4,
                        SensorMode = setting.SensorMode,
                        SensorGPIO = setting.SensorGPIO,
                        RangeTag = SensorItem.RangeTagString[setting.SensorGPIO],
                        BandwidthTag = SensorItem.BandwidthTagString[setting.SensorGPIO],
                        ManuName = sensor.Properties.ManuName,
                        ModelName = sensor.Properties.ModelName,
                        SerialNumber = sensor.Properties.SerialNumber,
                        SensorType = sensor.Properties.SensorType,
                        FirmwareVersion = sensor.Properties.FirmwareRevision,
                        Vbatt = sensor.Properties.Vbatt,
                        PowerOnCount = sensor.Properties.PowerOnCount,
                        PowerOnTimeSeconds = sensor.Properties.PowerOnTimeSeconds
                    });
                    // Applies the saved sample mode to the sensor's configuration right after the
                    // item is added.
                    sensor.SensorConfiguration.SelectSampleMode(TrignoGlobal.Singleton.Instance.AppSetting._SensorItemDictionary[c.Id].SensorMode);

                    setting = null;
                }
                else
                {
                    // Sensors with no saved entry start unselected, with the type's default mode
                    // and GPIO index 3, which also picks the range and bandwidth tags.
                    mItems.Add(new SensorItem
                    {
                        SensorImageResourceId = Resources.GetIdentifier("sensor_idle".ToLower(), "drawable", PACKAGE_NAME),
                        SignalImageResourceId = 0,
                        BatteryImageResourceId = Resources.GetIdentifier("battery4".ToLower(), "drawable", PACKAGE_NAME),
                        SensorTitle = "This is title",
                        SensorDetail = "this is detail",
                        SensorName = sensorCatogary,
                        Sensor = sensor,

                        IsSelected = false,
                        SensorID = c.Id,
                        SensorMode = sensorMode,
                        SensorGPIO = 3,
                        RangeTag = SensorItem.RangeTagString[3],
                        BandwidthTag = SensorItem.BandwidthTagString[3],
                        ManuName = sensor.Properties.ManuName,
                        ModelName = sensor.Properties.ModelName,
                        SerialNumber = sensor.Properties.SerialNumber,
                        SensorType = sensor.Properties.SensorType,
                        FirmwareVersion = sensor.Properties.FirmwareRevision,
                        Vbatt = sensor.Properties.Vbatt,
                        PowerOnCount = sensor.Properties.PowerOnCount,
                        PowerOnTimeSeconds = sensor.Properties.PowerOnTimeSeconds
                    });
                }

            }
            // Items with an alias keep their scan order and go after the rest, which are sorted by
            // SensorID; for example unnamed IDs B, A and aliased C give A, B, C.
            List<SensorItem> Favourite = mItems.Where(x => !string.IsNullOrEmpty(x.AliasName)).ToList();
            List<SensorItem> noFavourite = mItems.Where(x => string.IsNullOrEmpty(x.AliasName)).ToList();
            noFavourite.Sort((x, y) => x.SensorID.CompareTo(y.SensorID));
            mItems.Clear();
            mItems.AddRange(noFavourite);
            mItems.AddRange(Favourite);
            // Publishes the reordered list itself, not a copy, so the numbering and battery
            // updates below show through the global list too.
            TrignoGlobal.Singleton.Instance.SensorList = mItems;

            // Numbers items from 1 in final list order: the third item's SensorName gets " 3"
            // appended and SensorIndex 3.
            int cc = 1;
            foreach (SensorItem item in mItems)
            {
                item.SensorName = item.SensorName + " " + cc;
                item.SensorIndex = cc;
                cc++;
                try
                {
                    // Each battery query is awaited in turn; a null result or a thrown exception
                    // leaves the battery4 icon set when the item was created.
                    float? battery = await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.QueryBatteryComponentAsync(item.Sensor);
                    if (battery.HasValue)
                    {
                        // Maps the returned level to an icon: below 0.1 battery0, below 0.35
                        // battery1, below 0.7 battery2, below 0.9 battery3, else battery4; for
                        // example 0.5 gives battery2.
                        if (battery < 0.1)
                        {
                            item.BatteryImageResourceId = Resources.GetIdentifier("battery0".ToLower(), "drawable", PACKAGE_NAME);
                        }
                        else if (battery >= 0.1 && battery < 0.35)
                        {
                            item.BatteryImageResourceId = Resources.GetIdentifier("battery1".ToLower(), "drawable", PACKAGE_NAME);
                        }
                        else if (battery >= 0.35 && battery < 0.7)
                        {
                            item.BatteryImageResourceId = Resources.GetIdentifier("battery2".ToLower(), "drawable", PACKAGE_NAME);
                        }
                        else if (battery >= 0.7 && battery < 0.9)
                        {
                            item.BatteryImageResourceId = Resources.GetIdentifier("battery3".ToLower(), "drawable", PACKAGE_NAME);
                        }
                        else if (battery >= 0.9)
                        {
                            item.BatteryImageResourceId = Resources.GetIdentifier("battery4".ToLower(), "drawable", PACKAGE_NAME);
                        }


                    }
                }
                catch (Exception ee)
                {
                    string q = ee.Message;
                }


            }
            // A new adapter is built over mItems so the list view shows the rebuilt contents
            // before ScanComplete is raised.
            mExpandableListView.SetAdapter(new ExpandableTrignoBTListAdapter(mActivity, this, mItems, DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager));
            ScanComplete?.Invoke(this, new OnSensorScanCompleteEventArgs());
        }

        private void MComponentManager_ComponentRemoved(object sender, DelsysAPI.Events.ComponentRemovedEventArgs e)
        {
            System.Console.WriteLine("fragment1 component removed");

        }

        /// <summary>
        /// Drops the lost component's item from the shared list; if no item matches, null is passed
        /// to Remove and the list stays as it was.
        /// </summary>
        private void MComponentManager_ComponentLost(object sender, DelsysAPI.Events.ComponentLostEventArgs e)
        {
            System.Console.WriteLine("sensorlist fragment component removed");
            SensorItem remove = mItems.FirstOrDefault(m => m.SensorID.Equals(e.Component.Id));
            mItems.Remove(remove);
            TrignoGlobal.Singleton.Instance.SensorList = mItems;
            // The toast and the adapter rebuild are posted to the UI thread, while the list change
            // above happens on the caller's thread.
            mActivity.RunOnUiThread(() =>
            {
                Toast.MakeText(Application.Context, Resource.String.SensorDisconnectString, ToastLength.Long).Show();
                mExpandableListView.SetAdapter(new ExpandableTrignoBTListAdapter(mActivity, this, mItems, DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager));

            });
        }

        private void MComponentManager_ComponentAdded(object sender, DelsysAPI.Events.ComponentAddedEventArgs e)
        {
            System.Console.WriteLine("fragment1 component added");
        }

        /// <summary>
        /// Stores the host, takes the package name used for drawable lookups, and subscribes to the
        /// host's scan events; OnDetach removes those two subscriptions.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity)activity;
            PACKAGE_NAME = mActivity.PackageName;
            mActivity.StartScan += MActivity_StartScan;
            mActivity.ScanComplete += MActivity_ScanComplete;

        }

        public override void OnDetach()
        {
            if (mActivity != null)
            {
                mActivity.StartScan -= MActivity_StartScan;
                mActivity.ScanComplete -= MActivity_ScanComplete;
            }
            base.OnDetach();
        }

        /// <summary>
        /// Only the hidden transition raises ListViewHidden; becoming visible just writes a console
        /// line.
        /// </summary>
        public override void OnHiddenChanged(bool hidden)
        {
            base.OnHiddenChanged(hidden);
            if (hidden)
            {
                System.Console.WriteLine("hidden detect*************************");
                ListViewHidden?.Invoke(this, new OnListViewCloseEventArgs());
            }
            else
            {
                System.Console.WriteLine("Visible detect*************************");
            }
        }

        public override void OnResume()
        {
            base.OnResume();

        }

        /// <summary>
        /// Inflates the page and binds an adapter over mItems right away, which is empty until the
        /// first scan completes.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.sensor_list_page, container, false);
            mExpandableListView = view.FindViewById<ExpandableListView>(Resource.Id.sensorListExpandableListView);
            mExpandableListView.SetAdapter(new ExpandableTrignoBTListAdapter(mActivity, this, mItems, DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager));
            TrignoGlobal.Singleton.Instance.SensorList = mItems;
            ScanButton = view.FindViewById<Button>(Resource.Id.sensorListScanButton);
            // Removing the handler before adding it keeps a single click subscription if the view
            // is created again.
            ScanButton.Click -= ScanButton_Click;
            ScanButton.Click += ScanButton_Click;
            mSwipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.sensorListSwipeRrefreshLayout);
            mSwipeRefreshLayout.Refresh += MSwipeRefreshLayout_Refresh;
            PullToRefresh = view.FindViewById<TextView>(Resource.Id.sensorListPullToRefresh);

            return view;
        }

        /// <summary>
        /// To scan sensor and update sensor list
        /// </summary>
        private async void ScanButton_Click(object sender, EventArgs e)
        {

            MSwipeRefreshLayout_Refresh(sender, e);
        }


        /// <summary>
        /// To switch the save data option
        /// </summary>
        private void MSaveDataSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Forwards the switch's checked state to SaveDataChange listeners.
            SaveDataChange?.Invoke(this, new OnSaveDataChangeEventArgs(e.IsChecked));
        }

        /// <summary>
        /// Execute when people swipe the listview.
        /// </summary>
        private async void MSwipeRefreshLayout_Refresh(object sender, EventArgs e)
        {

            if (_IsScaning)
            {
                Toast.MakeText(Application.Context, "Scanning...", ToastLength.Long).Show();
                return;
            }

            if (mActivity.IsTaskRunning)
            {
                mSwipeRefreshLayout.Refreshing = false;
                Toast.MakeText(Application.Context, "Stop task first", ToastLength.Long).Show();
                return;
            }

            if (!mActivity.IsChangeSettingAllowed)
            {
                mSwipeRefreshLayout.Refreshing = false;
                Toast.MakeText(Application.Context, "Go to homepage first", ToastLength.Long).Show();
                return;
            }

            try
            {
                // Marks scanning before any await so a second refresh arriving meanwhile hits the
                // first guard.
                EnableScanButton(false);
                _IsScaning = true;
                mSwipeRefreshLayout.Refreshing = true;

                // The pipeline is disarmed first when it is Armed or Running.
                if (PipelineController.Instance.PipelineIds[0].CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.Armed || PipelineController.Instance.PipelineIds[0].CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.Running)
                {

                    await PipelineController.Instance.PipelineIds[0].DisarmPipeline();


                }


                // Every current component is disconnected one at a time over a copied list, then a
                // fixed 5000 ms wait follows before scanning.
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count != 0)
                {
                    foreach (DelsysAPI.Components.TrignoBT.SensorTrignoBt s in PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.ToList())
                    {
                        await PipelineController.Instance.PipelineIds[0].TrignoBtManager.DisconnectComponentAsync(s);
                    }
                    await Task.Delay(5000);
                }

                // When the scan returns false, a toast is shown and the scanning flag, the refresh
                // indicator and the button are reset, since no completion event will follow.
                bool b = await PipelineController.Instance.PipelineIds[0].Scan();

                if (!b)
                {
                    _IsScaning = false;
                    mSwipeRefreshLayout.Refreshing = false;
                    EnableScanButton(true);
                    Toast.MakeText(Application.Context, "You sure you want to do this?", ToastLength.Long).Show();
                }


            }
            catch (Exception)
            {
                // Any exception in the sequence resets the flag, indicator and button so another
                // refresh can start.
                _IsScaning = false;
                mSwipeRefreshLayout.Refreshing = false;
                System.Console.WriteLine("scan exception");
                EnableScanButton(true);
            }


        }

        /// <summary>
        /// Turns the swipe layout on before starting the refresh the activity asked for.
        /// </summary>
        private void MActivity_StartScan(object sender, EventArgs e)
        {
            mSwipeRefreshLayout.Enabled = true;
            MSwipeRefreshLayout_Refresh(sender, e);
        }

        /// <summary>
        /// The scan button is re-enabled only here, when the activity raises its own ScanComplete.
        /// </summary>
        private void MActivity_ScanComplete(object sender, OnSensorScanCompleteEventArgs e)
        {
            EnableScanButton(true);
        }

        /// <summary>
        /// Also swaps the guide text between the scan prompt and the scanning message to match the
        /// button state.
        /// </summary>
        private void EnableScanButton(bool isEnabled)
        {
            ScanButton.Enabled = isEnabled;
            if (isEnabled)
            {
                PullToRefresh.Text = GetString(Resource.String.StatusPageScanGuide);
            }
            else
            {
                PullToRefresh.Text = GetString(Resource.String.StatusPageScanningGuide);
            }
        }

        /// <summary>
        /// Compares each item's IsPreviousSelected with IsSelected: where a selection was removed
        /// the sensor is selected again, and where one was added it is deselected, with IsSelected
        /// set from the manager's result. Items awaited one by one.
        /// </summary>
        public async void OnDismiss(IDialogInterface dialog)
        {
            foreach (SensorItem item in mItems)
            {
                if (item.IsPreviousSelected && !item.IsSelected)
                {
                    item.IsSelected = await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.SelectComponentAsync(item.Sensor);
                }
                else if (!item.IsPreviousSelected && item.IsSelected)
                {
                    // Deselect reports success as true, so IsSelected becomes false on success and
                    // stays true on failure.
                    item.IsSelected = !await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.DeselectComponentAsync(item.Sensor);

                }
            }

        }

        /// <summary>
        /// Applies the same per-item comparison and manager calls as OnDismiss, without needing a
        /// dialog.
        /// </summary>
        public async void RelinkSensor()
        {
            foreach (SensorItem item in mItems)
            {
                if (item.IsPreviousSelected && !item.IsSelected)
                {
                    item.IsSelected = await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.SelectComponentAsync(item.Sensor);
                }
                else if (!item.IsPreviousSelected && item.IsSelected)
                {
                    item.IsSelected = !await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.DeselectComponentAsync(item.Sensor);

                }
            }
        }
    }
}
