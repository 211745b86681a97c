/*
 * Loads a saved summary template by index, matches its stored sensor IDs against the currently
 * selected sensors, and shows the trigger settings before the user moves on to real-time data.
 * OnCreate reads the repository row and deserializes the template. UpdateUI then builds the views
 * and runs the readiness check, and only after that places the preloaded body sensors. During the
 * check, a stored sensor that is not connected is replaced by a selected sensor of the same type,
 * and each replacement is saved back to the repository at once. The Next button hands the adjusted
 * template to the global singleton for the following fragment.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components.TrignoBT;
using DelsysPlot.AndroidPlot.Bodymap;
using DelsysPlot.AndroidPlot.Events;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Model;
using VelleRel.TrignoAttribute;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoDB;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoTrigger;
using TrignoAvantiAndroid.Util;
using VelleRel.TrignoTrigger;

namespace TrignoAvantiAndroid.ConfigurationFragments
{
    public class SummaryTemplatePreloadFragment2 : BaseConfigFragment
    {
        /// <summary>
        /// The repository row whose Content holds the serialized template; UpdateDatabase writes
        /// the in-memory template back into it.
        /// </summary>
        protected SummaryItemDB _SummaryItemDB;
        /// <summary>
        /// Working copy of the template; ReplaceGUID edits it in place, so later views and the next
        /// fragment see the remapped sensor IDs.
        /// </summary>
        protected SummaryTemplate _SummaryTemplate;
        Guid _TriggerSensorID = Guid.Empty;
        BodymapPreloadContainer _BodymapContainer;
        /// <summary>
        /// Rebuilt on every InitPlotModel call with one entry per active component, and passed to
        /// the body map container.
        /// </summary>
        Dictionary<Guid, PlotModel> _PlotModelDictionary;
        Button _NextBtn;
        ListView _SensorList;
        TextView _SensorTxt;
        TextView _TriggerTxt;
        TextView _InfoTxt;
        TextView _ThresholdTxt;
        TextView _TriggerChannelTxt;
        TrignoTriggerType? _TriggerType;

        /// <summary>
        /// Readiness flags set by IsReady; the Next button is enabled only when both the sensor
        /// flag and the trigger flag are true.
        /// </summary>
        private bool _IsSensorReady;
        private bool _IsTriggerReady;
        private bool _IsReady;

        BaseRealTimeDataFragment _NextFragment;
        /// <summary>
        /// IDs of the first pipeline's components that are in the Active state, collected in
        /// InitView.
        /// </summary>
        private List<Guid> mKeyList;
        public override int MaximumAllowed { get; set; }
        public override int MinimumAllowed { get; set; }

        public override BaseRealTimeDataFragment NextFragment
        {
            get
            {
                return _NextFragment;
            }

            set
            {
                _NextFragment = value;
            }
        }
        protected override TrignoActivity.TopActivity mActivity { get; set; }
        public override event EventHandler<TrignoEvent.OnHideFragmentEventArgs> HideFragment;
        public override event EventHandler<TrignoEvent.OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<TrignoEvent.OnSwitchFragmentEventArgs> SwitchFragment;

        /// <summary>
        /// The host context must be a TopActivity, otherwise the cast throws. This fragment allows
        /// between 1 and 4 sensors.
        /// </summary>
        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            this.mActivity = (TrignoActivity.TopActivity)activity;
            _NextFragment = null;
            MinimumAllowed = 1;
            MaximumAllowed = 4;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Bundle.GetInt returns 0 when "Index" is absent, so a missing argument loads the
            // summary at index 0.
            int index = Arguments.GetInt("Index");
            _SummaryItemDB = SummaryRepository2.GetSummary(index);
            _SummaryTemplate = JsonConvert.DeserializeObject<SummaryTemplate>(_SummaryItemDB.Content);
        }
        /// <summary>
        /// InitView must run before AddPreload, because AddPreload draws into the _BodymapContainer
        /// that InitView creates.
        /// </summary>
        protected override void UpdateUI()
        {
            this._ConfigContainer.RemoveAllViews();
            InitView(mActivity);
            AddPreload();
        }
        /// <summary>
        /// Walks the first pipeline's components and skips any that are not Active. For each active
        /// one it creates an RMS plot model, using the matching SensorItem from the global sensor
        /// list. Dictionary.Add throws if two models share an ID.
        /// </summary>
        public void InitPlotModel()
        {
            _PlotModelDictionary = new Dictionary<Guid, PlotModel>();
            for (int i = 0; i < DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; i++)
            {
                SensorItem item = TrignoGlobal.Singleton.Instance.SensorList.FirstOrDefault(t => t.SensorID.Equals(DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].Id));
                if (DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].State != DelsysAPI.Utils.SelectionState.Active)
                {
                    continue;
                }
                PlotModel plotModel = new PlotModel(item.SensorID, item.SensorID, DataFormat.RMS, item.SensorName, ChartType.NonHardware, false);
                _PlotModelDictionary.Add(plotModel.ID, plotModel);
            }
        }
        /// <summary>
        /// CheckedSensorList starts as a copy of the selected sensors and shrinks as sensors are
        /// assigned. This keeps one physical sensor from filling two template slots.
        /// ConnectedSensorList stays complete for the membership tests.
        /// </summary>
        private void IsReady()
        {
            _IsReady = true;
            List<SensorItem> ConnectedSensorList = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();
            List<SensorItem> CheckedSensorList = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();
            // Only templates with exactly one trigger info entry are handled; any other count
            // throws.
            if (_SummaryTemplate._TriggerInfoList.Count != 1)
            {
                throw new Exception("Not Supported!");
            }
            // Early exit on too few sensors. For example, if the template lists 3 sensors and 2
            // are selected, the info text shows "Sensor Missing", Next stays disabled, and the
            // trigger labels are not filled.
            if (ConnectedSensorList.Count < _SummaryTemplate._SensorInfoList.Count)
            {
                _IsReady = false;
                _NextBtn.Enabled = _IsReady;
                _InfoTxt.Text = _IsReady ? "Ready" : "Sensor Missing";
                return;
            }

            string TriggerSensorText = string.Empty;
            Guid TriggerSensorID = this._SummaryTemplate._TriggerInfoList.FirstOrDefault().TriggerSensorID;

            SensorItem TriggerSensor = ConnectedSensorList.Where(t => t.SensorID == TriggerSensorID).FirstOrDefault();
            // When the stored trigger sensor is not selected, the first selected sensor of the
            // stored SensorType takes over. Its ID is written through the template, it is removed
            // from the candidates, and the change is saved. With no SensorType, or no match, the
            // trigger is marked not ready.
            if (TriggerSensor == null)
            {
                if (this._SummaryTemplate._TriggerInfoList.FirstOrDefault().SensorType != null)
                {
                    SensorItem item = ConnectedSensorList.Where(x => x.SensorType.Equals(this._SummaryTemplate._TriggerInfoList.FirstOrDefault().SensorType)).FirstOrDefault();
                    if (item != null)
                    {
                        ReplaceGUID(TriggerSensorID, item.SensorID, true);
                        CheckedSensorList.Remove(item);
                        UpdateDatabase();
                        // The alias is shown when one is set; otherwise the sensor name is shown.
                        TriggerSensorText = item.AliasName == null ? item.SensorName : item.AliasName;
                        _IsTriggerReady = true;
                    }
                    else
                    {
                        TriggerSensorText = "Sensor Not Found";
                        _IsTriggerReady = false;

                    }
                }
                else
                {
                    TriggerSensorText = "Sensor Not Found";
                    _IsTriggerReady = false;
                }
            }
            else
            {
                TriggerSensorText = TriggerSensor.AliasName == null ? TriggerSensor.SensorName : TriggerSensor.AliasName;
                _IsTriggerReady = true;
            }
            _SensorTxt.Text = TriggerSensorText;
            string TriggerTxt = this._SummaryTemplate._TriggerInfoList.FirstOrDefault().TriggerType.GetDescription();
            _TriggerTxt.Text = TriggerTxt;

            // The required IDs are the union of every trigger's input sensor and the trigger
            // sensor. Because this runs after any trigger remap, the list already holds the new
            // trigger ID.
            List<Guid> _SummaryTemp_TriggerSensorIDs = this._SummaryTemplate._TriggerList.Select(t => t.InputSensorID).Distinct().ToList();
            List<Guid> triggerlist = this._SummaryTemplate._TriggerInfoList.Select(t => t.TriggerSensorID).Distinct().ToList();
            List<Guid> _SensorInfoSensorIDs = _SummaryTemp_TriggerSensorIDs.Union(triggerlist).ToList();
            List<Guid> _CurrentSensorIDs = ConnectedSensorList.Select(t => t.SensorID).ToList();

            // Ready only if every required ID is among the selected sensor IDs.
            _IsSensorReady = !_SensorInfoSensorIDs.Except(_CurrentSensorIDs).Any();

            if (!_IsSensorReady)
            {
                // With more than one candidate left, the trigger sensor is taken out of the
                // candidates so it is not reused for another slot.
                if (CheckedSensorList.Count > 1)
                {
                    var trigger = CheckedSensorList.Where(x => x.SensorID == triggerlist[0]).FirstOrDefault();

                    if (trigger != null)
                    {
                        CheckedSensorList.Remove(trigger);
                    }
                }

                // Sensors already matching a required ID are removed, so only unassigned selected
                // sensors can replace missing ones.
                CheckedSensorList.RemoveAll(x => _SensorInfoSensorIDs.Contains(x.SensorID));
                // Each missing ID is replaced by the first remaining candidate whose type matches
                // the type stored for that ID in _SensorInfoList. For example, if B (EMG) is
                // missing and C (EMG) is selected but unused, every reference to B becomes C. The
                // first missing ID with no match stops the loop and leaves the sensor flag false.
                List<Guid> OldSensorIDList = _SensorInfoSensorIDs.Except(_CurrentSensorIDs).ToList();
                foreach (Guid OldSensorID in OldSensorIDList)
                {
                    string oldsensorType = _SummaryTemplate._SensorInfoList.Where(x => x.SensorID == OldSensorID).Select(x => x.SensorType).FirstOrDefault();
                    var matchedsensorlist = CheckedSensorList.Where(x => x.SensorType.Equals(oldsensorType));
                    SensorItem _CurrentSensor = matchedsensorlist.FirstOrDefault();
                    if (_CurrentSensor != null)
                    {
                        ReplaceGUID(OldSensorID, _CurrentSensor.SensorID, false);
                        CheckedSensorList.Remove(_CurrentSensor);
                        // Saved after each replacement, so a partial remap is persisted even if a
                        // later ID cannot be matched.
                        UpdateDatabase();
                        _IsSensorReady = true;
                    }
                    else
                    {
                        _IsSensorReady = false;
                        break;
                    }
                }
            }
            _IsReady = _IsSensorReady && _IsTriggerReady;
            _NextBtn.Enabled = _IsReady;
            _InfoTxt.Text = _IsReady? "Ready" : "Sensor Missing";
        }
        /// <summary>
        /// Rewrites every reference to OldSensorID. When UpdateTriggerInfo is true, this covers the
        /// trigger info and each trigger's TriggerSensorID. In all cases it covers trigger input
        /// IDs, the sensor info entry and the body sensor entry.
        /// </summary>
        private void ReplaceGUID(Guid OldSensorID, Guid NewSensorID, bool UpdateTriggerInfo)
        {
            if (UpdateTriggerInfo)
            {
                this._SummaryTemplate._TriggerInfoList.FirstOrDefault().TriggerSensorID = NewSensorID;
                foreach (var item in this._SummaryTemplate._TriggerList)
                {
                    if (item.TrignoTriggerInfo.TriggerSensorID.Equals(OldSensorID))
                    {
                        item.TrignoTriggerInfo.TriggerSensorID = NewSensorID;
                    }
                }
            }
            List<TriggerListItem> list = _SummaryTemplate._TriggerList.Where(x => x.InputSensorID == OldSensorID).ToList();
            foreach (var triggerListItem in list)
            {
                triggerListItem.InputSensorID = NewSensorID;
            }
            // OldSensorID must appear in _SensorInfoList; otherwise FirstOrDefault yields null and
            // this assignment throws.
            _SummaryTemplate._SensorInfoList.Where(x => x.SensorID == OldSensorID).FirstOrDefault().SensorID = NewSensorID;
            if (this._SummaryTemplate._BodySensorInfoList.Count > 0)
            {
                // A body sensor entry with the old ID may not exist. The resulting exception is
                // swallowed, so the rest of the remap still stands.
                try
                {
                    _SummaryTemplate._BodySensorInfoList.Where(x => x.SensorID == OldSensorID).FirstOrDefault().SensorID = NewSensorID;
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Stamps the row with the current local time, serializes the whole template into Content,
        /// and saves it as the latest summary.
        /// </summary>
        private void UpdateDatabase()
        {
            _SummaryItemDB.CreateDateTime = System.DateTime.Now.ToLocalTime();
            _SummaryItemDB.Content = JsonConvert.SerializeObject(_SummaryTemplate);
            SummaryRepository2.SaveLatestSummary(_SummaryItemDB);
        }
        /// <summary>
        /// Plot models are built first because the body map container takes them in its
        /// constructor. Removing the handler before adding it keeps a single subscription.
        /// </summary>
        private void InitView(Context context)
        {
            this._ConfigContainer.RemoveAllViews();
            this._ConfigContainer.SetBackgroundDrawable(new ColorDrawable(Color.White));
            InitPlotModel();
            View view = mActivity.LayoutInflater.Inflate(Resource.Layout.config_runevaloadpreview, null);
            _BodymapContainer = new BodymapPreloadContainer(context, _PlotModelDictionary,true);
            _BodymapContainer.BodySensorClickedEvent -= _BodymapContainer_BodySensorClickedEvent;
            _BodymapContainer.BodySensorClickedEvent += _BodymapContainer_BodySensorClickedEvent;
            _BodymapContainer.SetBackgroundColor(Color.White);
            mKeyList = DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Active).Select(x => x.Id).ToList();
            _BodymapContainer.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            LinearLayout LinearLayoutConfig = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutConfig);
            LinearLayout LinearLayoutSensorView = view.FindViewById<LinearLayout>(Resource.Id.LinearLayoutSensorView);
            LinearLayoutSensorView.AddView(_BodymapContainer);
            this._RootLayout.AddView(view);
            _NextBtn = view.FindViewById<Button>(Resource.Id.NextBtn);
            _SensorTxt = view.FindViewById<TextView>(Resource.Id.TriggerSensorSelectedTxt);
            _TriggerTxt = view.FindViewById<TextView>(Resource.Id.TriggerTxt);
            _SensorList = view.FindViewById<ListView>(Resource.Id.SensorList);
            _InfoTxt = view.FindViewById<TextView>(Resource.Id.InfoTxt);
            _TriggerChannelTxt = view.FindViewById<TextView>(Resource.Id.TriggerChannelTxt);
            _ThresholdTxt = view.FindViewById<TextView>(Resource.Id.TriggerThresholdTxt);

            _NextBtn.Click += _NextBtn_Click;
            // Next starts disabled. IsReady, which must run after the views above are found
            // because it writes to them, decides whether to enable it.
            _NextBtn.Enabled = false;
            IsReady();

            List<SensorItem> ConnectedSensorList = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();
            List<string> SensorStringList = new List<string>();
            // One list line per trigger, reading the IDs as IsReady may have remapped them. A
            // selected input sensor shows its name and channel; otherwise the line reads "Missing
            // Channel" plus the channel.
            foreach (var triggeritem in this._SummaryTemplate._TriggerList)
            {
                var sensoritem = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.SensorID == triggeritem.InputSensorID && x.IsSelected).FirstOrDefault();

                if (sensoritem != null)
                {
                    string sensorstr = sensoritem.AliasName == null ? sensoritem.SensorName : sensoritem.AliasName;
                    sensorstr = sensorstr + " " + triggeritem.InputChannelType.GetDescription();
                    SensorStringList.Add(sensorstr);
                }
                else
                {
                    string sensorstr = "Missing Channel " + triggeritem.InputChannelType.GetDescription();
                    SensorStringList.Add(sensorstr);
                }
            }

            ArrayAdapter adapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleListItem1, SensorStringList);
            _SensorList.Adapter = adapter;

            _TriggerChannelTxt.Text = StringUtils.GetDescription(this._SummaryTemplate._TriggerInfoList.FirstOrDefault().TriggerChannelType);
            TransformChannelTypes? channelType = this._SummaryTemplate._TriggerInfoList.FirstOrDefault().TriggerChannelType;

            // The unit follows the channel type's attribute. For RMS the threshold is scaled by
            // 1000, so 0.05 is shown from 50 with "mV". Acc shows "G" and Gyro shows "dps", both
            // unscaled. Any other type shows a toast and leaves the threshold text as it was.
            if (StringUtils.IsEnumContainAttribute<RmsAttribute>(channelType))
            {
                _ThresholdTxt.Text = StringUtils.DoFormat2Dig(this._SummaryTemplate._TriggerInfoList.FirstOrDefault().Threshold * 1000) + " mV";
            }
            else if (StringUtils.IsEnumContainAttribute<AccAttribute>(channelType))
            {
                _ThresholdTxt.Text = StringUtils.DoFormat2Dig(this._SummaryTemplate._TriggerInfoList.FirstOrDefault().Threshold) + " G";
            }
            else if (StringUtils.IsEnumContainAttribute<GyroAttribute>(channelType))
            {
                _ThresholdTxt.Text = StringUtils.DoFormat2Dig(this._SummaryTemplate._TriggerInfoList.FirstOrDefault().Threshold) + " dps";
            }
            else
            {
                Toast.MakeText(mActivity, "One or more components in config file is not supported.", ToastLength.Long).Show();
            }
        }
        /// <summary>
        /// Only selection events start identification; deselection is ignored.
        /// </summary>
        private void _BodymapContainer_BodySensorClickedEvent(object sender, ClickBodySensorEventArgs e)
        {
            if (e.IsSelected)
            {
                IdentifySensor(e.SensorID);
            }
        }
        /// <summary>
        /// Refuses with a toast while a task is running or settings are locked. An armed or live
        /// pipeline is disarmed first. The sensor is then put into identify mode, and a
        /// non-cancelable dialog is shown; its save handler is attached after Show.
        /// </summary>
        private async void IdentifySensor(Guid id)
        {
            if (mActivity.IsTaskRunning)
            {
                Toast.MakeText(Application.Context, "Stop data streaming", ToastLength.Long).Show();
                return;
            }
            if (!mActivity.IsChangeSettingAllowed)
            {
                Toast.MakeText(Application.Context, "Setting not allowed", ToastLength.Long).Show();
                return;
            }

            if (DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.Armed || DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.LiveData)
            {
                bool RetVal = await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.IdentifyComponentAsync(TrignoGlobal.Singleton.Instance.SensorList.Where(t => t.SensorID == id).FirstOrDefault().Sensor);
            Android.App.FragmentManager fragManager = mActivity.FragmentManager;
            Android.App.FragmentTransaction ft = fragManager.BeginTransaction();
            TrignoBTSensorIdentifyDialog dialog = new TrignoBTSensorIdentifyDialog(mActivity, TrignoGlobal.Singleton.Instance.SensorList.Where(t => t.SensorID == id).FirstOrDefault(), 0);
            dialog.Cancelable = false;
            dialog.Show(ft, "TrignoBT Identify");
            dialog.OnSaveIdentify += IdentifyDialog_OnSaveIdentify;
        }
        /// <summary>
        /// On save, the identified component is returned to idle and deselected on the body map.
        /// The returned flag is not checked.
        /// </summary>
        private async void IdentifyDialog_OnSaveIdentify(object sender, OnIdentifySaveEventArgs e)
        {
            bool RetVal = await DelsysAPI.Pipelines.PipelineController.Instance.PipelineIds[0].TrignoBtManager.IdleComponentAsync(TrignoGlobal.Singleton.Instance.SensorList.Where(t => t.SensorID == e.ID).FirstOrDefault().Sensor);
            _BodymapContainer.DeselectSensor(e.ID);
            return;
        }
        /// <summary>
        /// Publishes the possibly remapped template through the singleton for the next fragment.
        /// The data fragment is added on top of this one and pushed on the back stack, so Back
        /// returns here.
        /// </summary>
        private void _NextBtn_Click(object sender, EventArgs e)
        {
            TrignoGlobal.Singleton.Instance._SummaryTemplate = _SummaryTemplate;

            CustomizedDataFragment fragment = new CustomizedDataFragment();
            Android.Support.V4.App.FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
            fragmentTransaction.Add(Resource.Id.majorFragmentContainer, fragment).AddToBackStack(FragmentTag.PlotTag.CustomizedTriggerRealTimeTag);
            fragmentTransaction.Commit();
        }
        /// <summary>
        /// Does nothing when the body sensor list is null or empty. Otherwise each entry becomes a
        /// body map sensor view at its stored position, matrix and muscle name. BodyMapTag must
        /// have a value, since reading Value on an empty nullable throws.
        /// </summary>
        public void AddPreload()
        {
            if (this._SummaryTemplate._BodySensorInfoList != null)
            {
                if (this._SummaryTemplate._BodySensorInfoList.Count <= 0) return;
                foreach(var item in _SummaryTemplate._BodySensorInfoList)
                {
                    PointF point = new PointF(item.LocationX, item.LocationY);
                    _BodymapContainer.CreateBodySensorView(item.SensorID, (Matrix)item.ImageMatrix, point, item.MuscleName,item.BodyMapTag.Value);
                }
            }
        }
    }
}
