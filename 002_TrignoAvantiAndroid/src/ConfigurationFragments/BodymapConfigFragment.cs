/*
 * Configuration screen where the user picks a trigger sensor and a trigger type for cyclic onset
 * recording, beside a body map of the selected sensors. UpdateUI clears the config container,
 * rebuilds plot models, inflates the layout, wires the spinners and buttons, and fills their
 * adapters from the global sensor list. Each spinner change stores the choice and calls IsReady,
 * which enables the buttons and sets the info text. Tapping a selected sensor on the body map
 * identifies it through a dialog, and saving that dialog idles the sensor and deselects it. Next
 * writes a new summary template into global state and, on success, opens the onset cyclic data
 * fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;

using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

using TrignoAvantiAndroid.TrignoActivity;
using DelsysAPI.Components;
using Android.Graphics.Drawables;
using TrignoAvantiAndroid.TrignoSensor;
using DelsysPlot.AndroidPlot.Bodymap;
using TrignoAvantiAndroid.TrignoEvent;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Global;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoTrigger;
using DelsysAPI.Configurations;
using VelleRel.TrignoTrigger;
using VelleRel.TrignoAttribute;
using DelsysAPI.Utils;
using TrignoAvantiAndroid.Util;
using DelsysPlot.AndroidPlot.Events;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoLayout;

namespace TrignoAvantiAndroid.ConfigurationFragments
{
    public class BodymapConfigFragment : BaseConfigFragment
    {
        BodymapConfigContainer _BodymapContainer;
        Dictionary<Guid, PlotModel> _PlotModelDictionary;

        Button _AdvanceBtn, _NextBtn;

        Spinner _SensorSpinner, _TriggerSpinner;

        ListView _SensorList;

        TextView _InfoText;

        /// <summary>
        /// Guid.Empty stands for the "None" entry at position 0 of the sensor spinner.
        /// </summary>
        Guid _TriggerSensorID = Guid.Empty;
        /// <summary>
        /// Null stands for the "None" entry at position 0 of the trigger spinner.
        /// </summary>
        TrignoTriggerType? _TriggerType;

        /// <summary>
        /// These three flags are derived only by IsReady from the two choices above.
        /// </summary>
        bool _IsSensorReady;
        bool _IsTriggerReady;
        bool _IsReady;

        BaseRealTimeDataFragment _NextFragment;

        /// <summary>
        /// IDs of the selected components, in component order, captured on each InitView.
        /// </summary>
        List<Guid> mKeyList;

        #region Properties
        public override int MaximumAllowed { get; set; }
        public override int MinimumAllowed { get; set; }
        public override BaseRealTimeDataFragment NextFragment
        {
            get { return _NextFragment; }
            set { _NextFragment = value; }
        }

        protected override TopActivity mActivity {get; set;}
        #endregion

        #region Events
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;

        #endregion
        public override void OnAttach(Activity activity) // onattach to activity
        {
            base.OnAttach(activity); // run base script
            // The cast throws if the host is not a TopActivity. InitView and IdentifySensor both
            // depend on mActivity being set here.
            mActivity = (TopActivity)activity; // set activity
            _NextFragment = null;

            MinimumAllowed = 1; // min 1 
            MaximumAllowed = 4;  // max is 4

        }

        protected override void UpdateUI() // updateui
        {
            _ConfigContainer.RemoveAllViews();
            InitView(mActivity);
            AddPreload();
        }
        public void InitPlotModel()
        {
            _PlotModelDictionary = new Dictionary<Guid, PlotModel>();

            // Same rules as the column's InitPlotModel: every component must match a global
            // sensor, and selected model IDs must be unique.
            for (int x = 0; x < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; x++)
            {
                var item = TrignoGlobal.Singleton.Instance.SensorList.First(t => t.SensorID.Equals(PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[x].Id));
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[x].State == SelectionState.Selected)
                {
                    PlotModel model = new PlotModel(item.SensorID, item.SensorID, DataFormat.RMS, item.SensorName, ChartType.ChartView);
                    _PlotModelDictionary.Add(model.ID, model);
                }
            }
        }

        private void IsReady()
        {
            // Next needs both a sensor and a trigger, but Advance needs only a trigger. For
            // example, a sensor chosen with trigger "None" leaves both buttons off and shows
            // TriggerNote followed by TriggerSensorReady on a new line.
            _IsSensorReady = _TriggerSensorID == Guid.Empty ? false : true;
            _IsTriggerReady = _TriggerType == null ? false : true;
            _IsReady = _IsSensorReady & _IsTriggerReady;

            _NextBtn.Enabled = _IsReady;
            _AdvanceBtn.Enabled = _IsTriggerReady;

            string info = string.Empty;

            if (_IsReady)
            {
                info = Resources.GetString(Resource.String.TriggerStart);
            }
            else
            {
                // Because + binds tighter than ?:, the whole concatenation is the false branch and
                // applies only when no trigger is chosen.
                info = _IsTriggerReady ?  
                    Resources.GetString(Resource.String.TriggerReady) : 
                    Resources.GetString(Resource.String.TriggerNote) + Environment.NewLine + 
                    (_IsSensorReady ? Resources.GetString(Resource.String.TriggerSensorReady) : Resources.GetString(Resource.String.TriggerSensor));
            }
            
            _InfoText.Text = info;
        }

        private void InitView(Context context)
        {
            // Clears the container and sets a white background before the views are rebuilt.
            _ConfigContainer.RemoveAllViews();
            _ConfigContainer.SetBackgroundDrawable(new ColorDrawable(Color.White));

            InitPlotModel();

            // Inflated without a parent; it is attached to _RootLayout further down.
            View root = mActivity.LayoutInflater.Inflate(Resource.Layout.onsetmodeConfigFragment, null);

            _BodymapContainer = new BodymapConfigContainer(context, _PlotModelDictionary, true);
            // Removing the handler before adding it keeps at most one subscription per event on
            // this container.
            _BodymapContainer.BodySensorClickedEvent -= _BodymapContainer_BodySensorClickedEvent;
            _BodymapContainer.BodySensorClickedEvent += _BodymapContainer_BodySensorClickedEvent;
            _BodymapContainer.SensorViewCreateEvent -= _BodymapContainer_SensorViewCreateEvent;
            _BodymapContainer.SensorViewCreateEvent += _BodymapContainer_SensorViewCreateEvent;

            _BodymapContainer.SetBackgroundColor(Color.White);

            // Read from the Bluetooth manager's own selection state rather than from the global
            // sensor list.
            mKeyList = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(t => t.State == SelectionState.Selected).Select(t => t.Id).ToList();

            _BodymapContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            LinearLayout rootLayout = root.FindViewById<LinearLayout>(Resource.Id.body_container);

            LinearLayout bodyContainer = root.FindViewById<LinearLayout>(Resource.Id.bodyIntroContainer);

            // The body map fills bodyIntroContainer inside the inflated layout.
            bodyContainer.AddView(_BodymapContainer);

            _RootLayout.AddView(root);

            _AdvanceBtn = root.FindViewById<Button>(Resource.Id.advanceButton);
            _NextBtn = root.FindViewById<Button>(Resource.Id.nextButton);

            _SensorSpinner = root.FindViewById<Spinner>(Resource.Id.spinnerSensor);
            _TriggerSpinner = root.FindViewById<Spinner>(Resource.Id.spinnerTrigger);

            _SensorList = root.FindViewById<ListView>(Resource.Id.listSensor);

            _InfoText = root.FindViewById<TextView>(Resource.Id.infoText);

            _AdvanceBtn.Click += _AdvanceBtn_Click;
            _NextBtn.Click += _NextBtn_Click;

            _SensorSpinner.ItemSelected += _SensorSpinner_ItemSelected;
            _TriggerSpinner.ItemSelected += _TriggerSpinner_ItemSelected;

            // Both buttons start off, and only IsReady turns them on.
            _NextBtn.Enabled = false;
            _AdvanceBtn.Enabled = false;

            // Selected sensors with a placeholder "None" item added in front, so position 0 means
            // no sensor in _SensorSpinner_ItemSelected.
            List<SensorItem> validDataSource = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();
            SensorItem none = new SensorItem { AliasName = "None" };

            validDataSource.Insert(0, none);
            ArrayAdapter<SensorItem> dataAdapter = new ArrayAdapter<SensorItem>(
            mActivity, Android.Resource.Layout.SimpleSpinnerItem, validDataSource);

            dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _SensorSpinner.Adapter = dataAdapter;

            // A separate list without the placeholder, so the list view shows only real sensors.
            List<SensorItem> adapterSource = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();
            ArrayAdapter<SensorItem> dataAdapter1 = new ArrayAdapter<SensorItem>(
            mActivity, Android.Resource.Layout.SimpleListItem1, adapterSource);
            _SensorList.Adapter = dataAdapter1;

            // Offers only trigger types whose enum fields carry OverthresholdAttribute, with
            // "None" put at position 0 to match the position check in
            // _TriggerSpinner_ItemSelected.
            List<string> triggerSource = StringUtils.FilterStringEnumWithAttributeOf<TrignoTriggerType, OverthresholdAttribute>().ToList();
            triggerSource.Insert(0, "None");
            ArrayAdapter<string> dataAdapter2 = new ArrayAdapter<string>(
                      mActivity, Android.Resource.Layout.SimpleSpinnerItem, triggerSource);

            dataAdapter2.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _TriggerSpinner.Adapter = dataAdapter2;
        }

        private void _BodymapContainer_SensorViewCreateEvent(object sender, BodySensorViewCreateEventArgs e)
        {
            // Only logs when the container reports that a sensor view was created.
            System.Console.WriteLine("createdted");
        }

        private void _BodymapContainer_BodySensorClickedEvent(object sender, ClickBodySensorEventArgs e)
        {
            // Only a tap that selects a sensor starts identification; a tap that deselects one
            // does nothing here.
            if (e.IsSelected)
                IdentifySensor(e.SensorID);
        }

        /// <summary>
        /// Refuses while data is streaming or while settings changes are blocked. Otherwise it
        /// disarms a pipeline that is in TrignoDataReady or TrignoDataPrepared, awaits
        /// identification of the sensor, and then shows the identify dialog.
        /// </summary>
        async void IdentifySensor(Guid id)
        {
            if (mActivity.IsTaskRunning)
            {
                Toast.MakeText(Android.App.Application.Context, "Stop data streaming", ToastLength.Long).Show();
                return;
            }

            if (!mActivity.IsChangeSettingAllowed)
            {
                Toast.MakeText(Android.App.Application.Context, "Setting not allowed", ToastLength.Long).Show();
                return;
            }

            // The disarm is awaited before identification starts, and its result is not inspected.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.TrignoDataReady || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.TrignoDataPrepared)
            {
                var result = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            var c = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.IdentifyComponentAsync(TrignoGlobal.Singleton.Instance.SensorList.Where(t => t.SensorID == id).FirstOrDefault().Sensor);

            Android.App.FragmentManager manager = mActivity.FragmentManager;
            var transaction = manager.BeginTransaction();
            TrignoBTSensorIdentifyDialog dialog = new TrignoBTSensorIdentifyDialog(mActivity, TrignoGlobal.Singleton.Instance.SensorList.Where(t => t.SensorID == id).FirstOrDefault(), 0);
            // A non-cancelable dialog cannot be dismissed with Back or an outside touch, so it
            // closes only through its own controls.
            dialog.Cancelable = false;
            dialog.Show(transaction, "TrignoBT Identify");

            // Saving the dialog leads to IdentifyDialog_OnSaveIdentify, which idles the sensor.
            dialog.OnSaveIdentify += IdentifyDialog_OnSaveIdentify;
        }
        private async void IdentifyDialog_OnSaveIdentify(object sender, OnIdentifySaveEventArgs e)
        {
            // The idle request is awaited first, and then the sensor's selection is cleared on the
            // body map.
            var b = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.IdleComponentAsync(TrignoGlobal.Singleton.Instance.SensorList.Where(t => t.SensorID == e.ID).FirstOrDefault().Sensor);

            _BodymapContainer.DeselectSensor(e.ID);
        }
        private void _TriggerSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;

            // Position 0 is the "None" placeholder added in InitView.
            if (e.Position == 0)
            {
                _TriggerType = null;
            }
            else
            {
                // Turns the shown description text back into its enum value.
                var triggerType = StringUtils.GetEnumValueFromDescription<VelleRel.TrignoTrigger.TrignoTriggerType>((string)spinner.SelectedItem);
                _TriggerType = triggerType;
            }

            IsReady();
        }

        private void _SensorSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            if (e.Position == 0)
            {
                _TriggerSensorID = Guid.Empty;
            }
            else
            {
                // Uses SelectedItem instead of the position, so the placeholder's offset of one
                // needs no adjustment.
                var item = Util.ObjectTypeHelper.Cast<SensorItem>(spinner.SelectedItem);
                _TriggerSensorID = item.SensorID;
            }

            IsReady();
        }

        private void _NextBtn_Click(object sender, EventArgs e)
        {
            // Navigates only when CreateTriggerMap succeeds. The new fragment is added over
            // fragment_container and pushed onto the back stack under its tag, so Back returns to
            // this screen.
            if (CreateTriggerMap())
            {
                OnsetCyclicDataFragment frag = new OnsetCyclicDataFragment();
                var trans = FragmentManager.BeginTransaction();
                trans.Add(Resource.Id.fragment_container, frag);
                trans.AddToBackStack(TrignoGlobal.FragmentTag.PlotTag.CustomizedTriggerRealTimeTag);
                trans.Commit();
            }
        } // next button to plotting fragment

        private void _AdvanceBtn_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds one TriggerTemplate per selected component, with SourceIndex 1..n and all sharing
        /// TriggerIndex 1. It also adds a single trigger info whose threshold is
        /// CyclicThresholdAcc, then one list item per template linked to that info. For example, 3
        /// selected sensors give sources 1, 2 and 3, one info entry, and 3 list items that all
        /// point to it.
        /// </summary>
        private bool CreateTriggerMap() // create summaryTemplate; triggerInfoList, _triggerlist
        {
            var numOfSensor = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count;
            var validSensorID = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).Select(t => t.Id).ToList();

            // On zero sensors it returns before the template is replaced, so the previous global
            // template stays as it was.
            if(numOfSensor == 0)
            {
                Toast.MakeText(Android.App.Application.Context, "Select Sensor First", ToastLength.Long).Show();
                return false;
            }

            int tIndex;
            // A fresh template each time, so repeated Next presses do not add more entries to an
            // old map.
            TrignoGlobal.Singleton.Instance._SummaryTemplate = new SummaryTemplate();
            TrignoGlobal.Singleton.Instance._SummaryTemplate._Name = "Summary Name";
            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.SummaryType = CyclicSummaryType.ContinuousCyclic;

            // SourceIndex is one-based: loop index 0 becomes source 1.
            for (int i = 0; i < numOfSensor; i++)
            {

                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(new TriggerTemplate
                {
                    TriggerType = _TriggerType,
                    SourceChannelType = TransformChannelTypes.EMGAuxChannelType,
                    TriggerChannelType = TransformChannelTypes.TriggerChannelType,
                    SourceIndex = i+1,
                    TriggerIndex = 1,
                });
            }

            TrignoTriggerInfo trignoTriggerInfo = new TrignoTriggerInfo
            {
                TriggerIndex = 1,
                TriggerType = _TriggerType,
                Threshold = TrignoGlobal.Singleton.Instance.AppSetting.CyclicThresholdAcc,
                TriggerChannelType = TransformChannelTypes.TriggerChannelType,
            };

            TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(trignoTriggerInfo);
            tIndex = 0;
            // Each list item is linked to the info entry whose TriggerIndex matches; every
            // template here uses 1, so all items link to the one info. FirstOrDefault gives null
            // when nothing matches.
            foreach (var item in TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap)
            {
                TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerList.Add(new TriggerListItem()
                {
                    InputChannelType = item.SourceChannelType,
                    SourceChannelIndex = item.SourceIndex,

                    TrignoTriggerInfo = TrignoGlobal.Singleton.Instance._SummaryTemplate._TriggerInfoList.Where(t => t.TriggerIndex == item.TriggerIndex).FirstOrDefault()
                });

                tIndex++;
            }

            return true;
        }

        /// <summary>
        /// Runs last in UpdateUI, after InitView has built the views.
        /// </summary>
        public void AddPreload()
        {
        }
    }
}
