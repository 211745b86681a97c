/*
 * Builds a setup screen where the user defines one trigger and picks the channels to summarize
 * around it, then turns those choices into the shared summary template and saves it. After
 * `OnAttach` binds the host activity, `UpdateUI` calls `InitView`. `InitView` builds a bodymap of
 * the selected sensors, a checklist of channels that depends on each sensor's type code, read-only
 * trigger labels, and a slide-up panel that holds a card `ViewPager`. The card adapter edits the
 * shared `_TriggerInfo`; its events refresh the labels, and `IsReady` turns the Next and Save
 * buttons on only when the trigger and at least one channel are set. Both buttons run
 * `CreateTriggerMap`, which rewrites `Singleton.Instance._SummaryTemplate`. Next then stores it as
 * the latest summary and opens a data fragment, while Save asks for a name, stores it as a named
 * summary and pops the back stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.View;
using DelsysAPI.Pipelines;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.TrignoGraphics;
using TrignoAvantiAndroid.TrignoActivity;
using DelsysAPI.Components.TrignoBT;
using VelleRel.TrignoTrigger;
using DelsysAPI.Utils;
using Newtonsoft.Json;
using TrignoAvantiAndroid.TrignoTrigger;
using TrignoAvantiAndroid.Util;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoAdapter;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoDB;
using TrignoAvantiAndroid.TrignoLayout;
using DelsysPlot.AndroidPlot.Bodymap;
using DelsysPlot.AndroidPlot.Model;
using DelsysPlot.AndroidPlot.Global;
using DelsysPlot.AndroidPlot.Events;
using VelleRel.TrignoAttribute;
using Android.Views;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Widget;

namespace TrignoAvantiAndroid.ConfigurationFragments
{
    public class SummaryTemplateConfigFragment2 : BaseConfigFragment, View.IOnTouchListener
    {
        #region Variables - Controls

        // not editable, displays bodymap for the selected sensor
        public FrameLayout _ChildFragmentContainer;
        /// <summary>
        /// Bodymap view built from `_PlotModelDictionary`; its click, create and delete events feed
        /// sensor identification and `_BodySensorInfoDictionary`.
        /// </summary>
        BodymapConfigContainer _BodymapContainer;

        // stores the plot models for each sensor in a dictionary
        private Dictionary<Guid, PlotModel> _PlotModelDictionary;
        /// <summary>
        /// Placement data for each sensor dropped on the bodymap, keyed by sensor ID.
        /// `InitPlotModel` empties it, and `CreateTriggerMap` copies its values into the template.
        /// </summary>
        private Dictionary<Guid, SensorInfo> _BodySensorInfoDictionary;

        
        /// <summary>
        /// One entry per selectable channel of every selected sensor, in the same order as the
        /// checklist rows, so a row position indexes this list. `IsSelected` on each entry is the
        /// checked state that `IsReady` and `CreateTriggerMap` read.
        /// </summary>
        private List<InterestedChannelInfo> _InterestedChannelListInfo;
        TriggerCardStepAdapter _Adapter;
        /// <summary>
        /// Trigger settings shared by reference with the card adapter. Cards fill it in, and
        /// `CreateTriggerMap` reads it when building the template.
        /// </summary>
        TrignoTriggerInfo _TriggerInfo;
        Android.Support.V4.View.ViewPager _ViewPager;

        protected SummaryItemDB _SummaryItemDB = new SummaryItemDB();
        /// <summary>
        /// Placeholder for unset trigger fields; `UpdateTriggerInfo` also compares label text
        /// against it to choose red or black.
        /// </summary>
        private readonly string NOT_AVAILABLE = "N/A";
        #endregion

        #region Variables - Control Members

        Button _NextBtn;
        Button _SaveBtn;
        ListView _InterstedChannelList;
        TextView _InfoText;

        //CreateTrigger Fragment
        Button _BtnFlip;
        TextView _TxtSensor;
        TextView _TxtType;
        TextView _TxtChannel;
        TextView _TxtThreshold;
        RelativeLayout _TopFrameLayout;
        LinearLayout _TriggerContainer;
        Button _CreateTriggerBtn;
        #endregion

        #region Variable - Flags
        /// <summary>
        /// Readiness flags recomputed together by `IsReady`; `_IsReady` is the AND of the other
        /// two.
        /// </summary>
        bool _IsTriggerReady = false;
        bool _IsInterstedChannelReady = false;
        bool _IsReady = false;

        #endregion

        #region Variables - View
        /// <summary>
        /// View ID generated for the card pager in `createViewPager` so the pager has a unique,
        /// non-zero ID.
        /// </summary>
        int _PageViewerID;
        /// <summary>
        /// ID of the slide-up panel, used by `OnTouch` to tell drags on the panel from touches on
        /// the top layout.
        /// </summary>
        int _ChildFragmentID;
        #endregion

        #region Variables - Object
        /// <summary>
        /// Name written into the saved summary. `CreateTriggerMap` sets it to the requested name,
        /// and the rename dialog can replace it before `Close` saves.
        /// </summary>
        string _SummaryName;
        List<Guid> mKeyList;
        BaseRealTimeDataFragment _NextFragment;
        #endregion

        #region Variables - Flags
        /// <summary>
        /// Tracks whether the panel was last toggled open; `_CreateTriggerBtn_Click` flips it on
        /// each press, even when the expand or collapse size check does nothing.
        /// </summary>
        bool _ExpandableFlag = false;
        #endregion

        #region Variables - Animation
        /// <summary>
        /// Finger Y recorded on touch-down; `OnTouch` measures each move from it.
        /// </summary>
        float mLastPosY = 0;

        #endregion
        #region Propertyies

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

        protected override TopActivity mActivity { get; set; }

        #endregion

        #region Event Handler
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        public override event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;


        #endregion

        #region Override
        /// <summary>
        /// Casts the context to `TopActivity`, so this fragment can only be attached to that
        /// activity type. The limits are fixed at 1 and 4 here, and any next fragment is cleared.
        /// </summary>
        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            this.mActivity = (TopActivity)activity;
            this._NextFragment = null;
            MinimumAllowed = 1;
            MaximumAllowed = 4;
        }
        public override void OnDestroy()
        {
            // Forces a full garbage collection across all generations before the base teardown.
            System.GC.Collect(System.GC.MaxGeneration);
            base.OnDestroy();
        }
        protected override void UpdateUI()
        {
            // Rebuilds the whole screen from scratch: every view, the plot models, the channel
            // list and a fresh `_TriggerInfo` are recreated by `InitView`.
            _ConfigContainer.RemoveAllViews();
            InitView(mActivity);
            

        }

        #endregion
        #region Tigno BT

        /// <summary>
        /// Builds one line-chart RMS plot model for each component in `PipelineIds[0]` whose state
        /// is `Selected`, keyed by the model's ID. It also resets the bodymap placement dictionary.
        /// </summary>
        public void InitPlotModel()
        {
            _PlotModelDictionary = new Dictionary<Guid, PlotModel>();
            _BodySensorInfoDictionary = new Dictionary<Guid, SensorInfo>();
            for (int i = 0; i < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; i++)
            {
                // `First` runs for every component, selected or not, so a component with no
                // `SensorList` entry throws `InvalidOperationException`.
                var temp = Singleton.Instance.SensorList.First(t => t.SensorID.Equals(PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].Id));
                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].State == SelectionState.Selected)
                {
                    PlotModel model = new PlotModel(temp.SensorID, temp.SensorID, DataFormat.RMS, temp.SensorName, ChartType.Line, false);
                    _PlotModelDictionary.Add(model.ID, model);
                }
            }
        }

        #endregion

        #region MyRegion
        /// <summary>
        /// Recomputes readiness and updates both buttons and the info text. The trigger counts as
        /// ready when its trigger type, sensor type and trigger channel type are all non-null. The
        /// channel side is ready when at least one checklist entry is selected.
        /// </summary>
        private void IsReady()
        {

            _IsTriggerReady = (_TriggerInfo.TriggerType != null && _TriggerInfo.SensorType != null &&
                               _TriggerInfo.TriggerChannelType != null);
            _IsInterstedChannelReady = _InterestedChannelListInfo.Any(t => t.IsSelected);
            _IsReady = _IsTriggerReady & _IsInterstedChannelReady;

            _NextBtn.Enabled = _IsReady;
            _SaveBtn.Enabled = _IsReady;

            String str = String.Empty;
            if (_IsReady)
            {
                str = this.Resources.GetString(Resource.String.SummaryConfigReady);
            }
            else
            {
                // When not ready, the text is the trigger status line, then a newline, then either
                // the channel hint or an empty string once a channel is checked.
                str = (_IsTriggerReady ? this.Resources.GetString(Resource.String.TriggerConfigReady) : this.Resources.GetString(Resource.String.TriggerConfigDetail))
                    + "" + System.Environment.NewLine +
                    (_IsInterstedChannelReady ? "" : this.Resources.GetString(Resource.String.InterestedChannelConfigDetail));

            }

            _InfoText.Text = str;
        }

        /// <summary>
        /// Builds the full screen in a fixed order. Plot models must exist before the bodymap is
        /// created from them, and the views must be looked up before handlers attach. The channel
        /// list must be filled before its adapter is set, and `_TriggerContainer` must be found
        /// before `createViewPager` adds the pager to it.
        /// </summary>
        private void InitView(Context context)
        {
            _ConfigContainer.RemoveAllViews();
            _ConfigContainer.SetBackgroundDrawable(new ColorDrawable(Color.White));
            InitPlotModel();
            View childView = mActivity.LayoutInflater.Inflate(Resource.Layout.triggercard_layout2, null);

            _BodymapContainer = new BodymapConfigContainer(context, _PlotModelDictionary, true);
            // Each handler is removed before it is added, so any one bodymap instance never holds
            // a handler twice.
            _BodymapContainer.BodySensorClickedEvent -= _BodymapContainer_BodySensorClickedEvent;
            _BodymapContainer.BodySensorClickedEvent += _BodymapContainer_BodySensorClickedEvent;
            _BodymapContainer.SensorViewCreateEvent -= _BodymapContainer_SensorViewCreateEvent;
            _BodymapContainer.SensorViewCreateEvent += _BodymapContainer_SensorViewCreateEvent;
            _BodymapContainer.SensorViewDeleteEvent -= _BodymapContainer_SensorViewDeleteEvent;
            _BodymapContainer.SensorViewDeleteEvent += _BodymapContainer_SensorViewDeleteEvent;
            _BodymapContainer.SetBackgroundColor(Color.White);

            mKeyList = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(t => t.State == SelectionState.Selected).Select(t => t.Id).ToList();

            _BodymapContainer.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            LinearLayout mContainer = childView.FindViewById<LinearLayout>(Resource.Id.TrignoSummaryTemplateConfigFragment_container);
            LinearLayout mChildContainer = childView.FindViewById<LinearLayout>(Resource.Id.BodymapContainer_summryconfig);
            mChildContainer.AddView(_BodymapContainer);

            // The inflated layout goes into `_RootLayout`; all the following `FindViewById` calls
            // search within `childView`.
            _RootLayout.AddView(childView);
            _TxtSensor = childView.FindViewById<TextView>(Resource.Id.triggerconfig_sensor);
            _TxtType = childView.FindViewById<TextView>(Resource.Id.triggerconfig_type);
            _TxtChannel = childView.FindViewById<TextView>(Resource.Id.triggerconfig_channel);
            _TxtThreshold = childView.FindViewById<TextView>(Resource.Id.triggerconfig_threshold);

            _NextBtn = childView.FindViewById<Button>(Resource.Id.nextconfigStep);
            _SaveBtn = childView.FindViewById<Button>(Resource.Id.save_trigger_configuration);
            _InterstedChannelList = childView.FindViewById<ListView>(Resource.Id.interested_channel_select);
            _InfoText = childView.FindViewById<TextView>(Resource.Id.Summaryinfotext);
            _CreateTriggerBtn = childView.FindViewById<Button>(Resource.Id.createtriggerbtn);


            _InterstedChannelList.ItemClick += _InterstedChannelList_ItemClick;
            _InterstedChannelList.ChoiceMode = ChoiceMode.Multiple;
            _NextBtn.Click += _NextBtn_Click;
            _SaveBtn.Click += _SaveBtn_Click;
            _CreateTriggerBtn.Click += _CreateTriggerBtn_Click;
            // Both buttons start disabled; only `IsReady`, run after a channel click or a card
            // update, can enable them.
            _NextBtn.Enabled = false;
            _SaveBtn.Enabled = false;
            var selectedSensors = Singleton.Instance.SensorList.Where(x => x.IsSelected).ToList();
            // Channel types for each sensor family are the `TransformChannelTypes` members marked
            // with the matching attribute, fetched once before looping over the sensors.
            var selectForAvantiQuattro = StringUtils.FilterEnumWithAttributeOf<TransformChannelTypes, AvantiAttribute>().ToList();
            var selectForQuattro = StringUtils.FilterEnumWithAttributeOf<TransformChannelTypes, QuattroAttribute>().ToList();
            var selectForDoubleMini = StringUtils.FilterEnumWithAttributeOf<TransformChannelTypes, DoubleMiniAttribute>().ToList();
            var selectForFSR = StringUtils.FilterEnumWithAttributeOf<TransformChannelTypes, FSRAttribute>().ToList();
            var selectForAnalog = StringUtils.FilterEnumWithAttributeOf<TransformChannelTypes, AnalogAdapterAttribute>().ToList();
            _InterestedChannelListInfo = new List<InterestedChannelInfo>();


            // Only sensors flagged `IsSelected` in `SensorList` contribute channels. The sensor
            // type string selects which channel set is listed.
            foreach (var item in selectedSensors)
            {
                var sensorType = item.Sensor.Properties.SensorType;

                // The type codes are compared as strings; each group adds one unchecked entry per
                // channel type in its attribute-filtered set.
                if (sensorType.Equals("16") || sensorType.Equals("17"))
                {


                    foreach (var channeltype in selectForQuattro)
                    {
                        // Label is the alias if it is non-null, otherwise the sensor name, then a
                        // space and the channel description. For example, sensor name X with
                        // description D gives "X D".
                        var sensorname = item.AliasName ?? item.SensorName;
                        sensorname = sensorname + " " + StringUtils.GetDescription(channeltype);
                        InterestedChannelInfo chinfo = new InterestedChannelInfo(item.SensorID, item.Sensor.Properties.SensorType, sensorname, channeltype, false);
                        _InterestedChannelListInfo.Add(chinfo);
                    }
                }
                else if (sensorType.Equals("14") || sensorType.Equals("18") || sensorType.Equals("24")
                         || sensorType.Equals("19"))
                {

               
                    foreach (var channeltype in selectForAvantiQuattro)
                    {
                        var sensorname = item.AliasName ?? item.SensorName;
                        sensorname = sensorname + " " + StringUtils.GetDescription(channeltype);
                        InterestedChannelInfo chinfo = new InterestedChannelInfo(item.SensorID, item.Sensor.Properties.SensorType, sensorname, channeltype, false);
                        _InterestedChannelListInfo.Add(chinfo);
                    }
                }
                else if (sensorType.Equals("27") || sensorType.Equals("28"))
                {


                    foreach (var channeltype in selectForDoubleMini)
                    {
                        var sensorname = item.AliasName ?? item.SensorName;
                        sensorname = sensorname + " " + StringUtils.GetDescription(channeltype);
                        InterestedChannelInfo chinfo = new InterestedChannelInfo(item.SensorID, item.Sensor.Properties.SensorType, sensorname, channeltype, false);
                        _InterestedChannelListInfo.Add(chinfo);
                    }
                }
                else if (sensorType.Equals("20"))
                {


                    foreach (var channeltype in selectForFSR)
                    {
                        var sensorname = item.AliasName ?? item.SensorName;
                        sensorname = sensorname + " " + StringUtils.GetDescription(channeltype);
                        InterestedChannelInfo chinfo = new InterestedChannelInfo(item.SensorID, item.Sensor.Properties.SensorType, sensorname, channeltype, false);
                        _InterestedChannelListInfo.Add(chinfo);
                    }
                }
                else if (sensorType.Equals("25"))
                {


                    foreach (var channeltype in selectForAnalog)
                    {
                        var sensorname = item.AliasName ?? item.SensorName;
                        sensorname = sensorname + " " + StringUtils.GetDescription(channeltype);
                        InterestedChannelInfo chinfo = new InterestedChannelInfo(item.SensorID, item.Sensor.Properties.SensorType, sensorname, channeltype, false);
                        _InterestedChannelListInfo.Add(chinfo);
                    }
                }
                else
                {
                    // Any selected sensor whose type code matches none of the branches aborts the
                    // whole view build with this exception.
                    throw new Exception("Not supported");
                }

            }
            // `ArrayAdapter` renders each entry with its `ToString`, in list order, as a checkable
            // row.
            var arrayadapter = new ArrayAdapter(mActivity, Android.Resource.Layout.SimpleListItemChecked, _InterestedChannelListInfo);
            _InterstedChannelList.Adapter = arrayadapter;

            _TriggerContainer = childView.FindViewById<LinearLayout>(Resource.Id.summary_trigger_container);


            _ChildFragmentContainer = childView.FindViewById<FrameLayout>(Resource.Id.EventManagerFragment_Childframelayout);

            // The same fragment handles touches on both the panel and the top layout; `OnTouch`
            // tells them apart by view ID.
            _ChildFragmentContainer.SetOnTouchListener(this);
            _ChildFragmentID = _ChildFragmentContainer.Id;
            _TopFrameLayout = childView.FindViewById<RelativeLayout>(Resource.Id.EventManagerFragment_Framelayout);
            _TopFrameLayout.SetOnTouchListener(this);

            createViewPager();

        }

        

        /// <summary>
        /// Builds the template under the name "Latest Summary". On success, it opens the rename
        /// dialog, whose OK button saves the summary under the chosen name.
        /// </summary>
        async void _SaveBtn_Click(object sender, EventArgs e)
        {
            var value = await this.CreateTriggerMap("Latest Summary");

            if (value)
            {
                RenameDialog(mActivity, "New Summary");
                
            }
        }

        /// <summary>
        /// Keeps the row's check mark and the entry's `IsSelected` flag in step by flipping both
        /// together, then re-evaluates readiness.
        /// </summary>
        private void _InterstedChannelList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var lv = sender as ListView;
            var obj = lv.GetItemAtPosition(e.Position).Cast<InterestedChannelInfo>();
            if (obj.IsSelected)
            {
                _InterstedChannelList.SetItemChecked(e.Position, false);
                obj.IsSelected = false;

            }
            else
            {
                _InterstedChannelList.SetItemChecked(e.Position, true);
                obj.IsSelected = true;
            }

            IsReady();

        }
        /// <summary>
        /// Slides the panel down by its own height only when its bottom edge (height plus
        /// translation) sits above 150 pixels. For example, height 600 and translation -600 gives
        /// 0, so it animates to translation 0 over 1000 ms.
        /// </summary>
        private void ExpandView()
        {

            if (_ChildFragmentContainer.Height + _ChildFragmentContainer.TranslationY < 150f)
            {
                AccelerateDecelerateInterpolator intrpltr = new
                    AccelerateDecelerateInterpolator();
                _ChildFragmentContainer.Animate().SetInterpolator(intrpltr).
                    TranslationYBy(_ChildFragmentContainer.Height).SetDuration(1000);
            }

        }
        /// <summary>
        /// Mirror of `ExpandView`: slides up by the full height when the bottom edge is below 150
        /// pixels. For example, height 600 at translation 0 gives 600, so it moves to -600.
        /// </summary>
        private void CollapseView()
        {
            if (_ChildFragmentContainer.Height + _ChildFragmentContainer.TranslationY > 150f)
            {
                AccelerateDecelerateInterpolator intrpltr = new
                    AccelerateDecelerateInterpolator();
                _ChildFragmentContainer.Animate().SetInterpolator(intrpltr).
                    TranslationYBy(-_ChildFragmentContainer.Height).SetDuration(1000);
            }
        }
        /// <summary>
        /// Scales density-independent pixels by the screen density; at a density of 2.0, 10 dp
        /// gives 20 px.
        /// </summary>
        private float ConvertDPToPixel(float dp)
        {
            var px = dp * Resources.DisplayMetrics.Density;
            return px;
        }
        private void _CreateTriggerBtn_Click(object sender, EventArgs e)
        {
            if (_ExpandableFlag)
            {
                this.CollapseView();
                _ExpandableFlag = !_ExpandableFlag;
            }
            else
            {
                this.ExpandView();
                _ExpandableFlag = !_ExpandableFlag;
            }
        }

        /// <summary>
        /// Builds a new trigger info with index 1 and a card adapter on the existing `_ViewPager`,
        /// wiring only the close and page events.
        /// </summary>
        private void initViewPager()
        {
            _TriggerInfo = new TrignoTriggerInfo();
            _TriggerInfo.TriggerIndex = 1;
            _Adapter = new TriggerCardStepAdapter(mActivity.SupportFragmentManager, mActivity, _TriggerInfo);
            _Adapter.OnCardClose -= _Adapter_OnCardClose;
            _Adapter.OnCardClose += _Adapter_OnCardClose;
            _ViewPager.Adapter = _Adapter;
            _ViewPager.PageSelected -= _ViewPager_PageSelected;
            _ViewPager.PageSelected += _ViewPager_PageSelected;
        }

        private void _Adapter_OnCardPrev(object sender, CardPrevEventArgs e)
        {

        }

        /// <summary>
        /// Moves the pager to the card after the one that raised the event, with smooth scrolling.
        /// </summary>
        private void _Adapter_OnCardNext(object sender, CardNextEventArgs e)
        {
            _ViewPager.SetCurrentItem(e.Position + 1, true);

        }

        /// <summary>
        /// Creates a new `_TriggerInfo` with `TriggerIndex` 1 and hands it to the card adapter, so
        /// cards edit that same object. `CreateTriggerMap` relies on index 1 when it matches map
        /// entries back to this trigger.
        /// </summary>
        private void createViewPager()
        {
            _TriggerContainer.RemoveAllViews();
            _TriggerInfo = new TrignoTriggerInfo();
            _TriggerInfo.TriggerIndex = 1;
            _Adapter = new TriggerCardStepAdapter(mActivity.SupportFragmentManager, mActivity, _TriggerInfo);
            _Adapter.OnCardClose -= _Adapter_OnCardClose;
            _Adapter.OnCardClose += _Adapter_OnCardClose;
            _Adapter.OnCardNext -= _Adapter_OnCardNext;
            _Adapter.OnCardNext += _Adapter_OnCardNext;
            _Adapter.OnCardPrev -= _Adapter_OnCardPrev;
            _Adapter.OnCardPrev += _Adapter_OnCardPrev;
            _Adapter.OnCardUpdate -= _Adapter_OnCardUpdate;
            _Adapter.OnCardUpdate += _Adapter_OnCardUpdate;
            // The pager gets a tab strip pinned to the top, fills its container, and gets a
            // generated ID before its adapter is set.
            _ViewPager = new TrignoLayout.CardViewPager(mActivity);
            PagerTabStrip tl = new PagerTabStrip(mActivity);
            ViewPager.LayoutParams pagerTitleParams = new ViewPager.LayoutParams();
            pagerTitleParams.Height = ViewGroup.LayoutParams.WrapContent;
            pagerTitleParams.Width = ViewGroup.LayoutParams.MatchParent;
            pagerTitleParams.Gravity = (int)GravityFlags.Top;
            _ViewPager.AddView(tl, pagerTitleParams);
            _ViewPager.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            _PageViewerID = View.GenerateViewId();
            _ViewPager.Id = _PageViewerID;
            _ViewPager.Adapter = _Adapter;
            _ViewPager.PageSelected -= _ViewPager_PageSelected;
            _ViewPager.PageSelected += _ViewPager_PageSelected;
            _TriggerContainer.AddView(_ViewPager);
        }

        private void _Adapter_OnCardUpdate(object sender, CardUpdateEventArgs e)
        {
            UpdateTriggerInfo(e.UpdateTriggerInfo);
        }

        /// <summary>
        /// Fills the four trigger labels from the given info. A missing sensor, whether its ID is
        /// `Guid.Empty` or not in `SensorList`, and a null type or channel all show "N/A" in red.
        /// The threshold label turns red only when the formatted string equals "N/A". The method
        /// ends by re-running the readiness check.
        /// </summary>
        private void UpdateTriggerInfo(TrignoTriggerInfo ti)
        {
            SensorItem obj = ti.TriggerSensorID != Guid.Empty ? Singleton.Instance.SensorList.FirstOrDefault(t => t.SensorID.Equals(ti.TriggerSensorID)) : null;
            _TxtSensor.Text = obj == null ? NOT_AVAILABLE : (obj.AliasName ?? obj.SensorName);
            _TxtType.Text = ti.TriggerType != null ? StringUtils.GetDescription(ti.TriggerType) : NOT_AVAILABLE;
            _TxtChannel.Text = ti.TriggerChannelType != null ? StringUtils.GetDescription(ti.TriggerChannelType) : NOT_AVAILABLE;
            _TxtThreshold.Text = StringUtils.GetThresholdString(ti.TriggerChannelType, ti.Threshold);
            _TxtSensor.SetTextColor(_TxtSensor.Text.Equals(NOT_AVAILABLE) ? Color.Red : Color.Black);
            _TxtType.SetTextColor(_TxtType.Text.Equals(NOT_AVAILABLE) ? Color.Red : Color.Black);
            _TxtChannel.SetTextColor(_TxtChannel.Text.Equals(NOT_AVAILABLE) ? Color.Red : Color.Black);
            _TxtThreshold.SetTextColor(_TxtThreshold.Text.Equals(NOT_AVAILABLE) ? Color.Red : Color.Black);
            IsReady();
        }




        /// <summary>
        /// Removes the pager and drops the adapter and pager references, then refreshes the labels
        /// from the trigger info that is still held.
        /// </summary>
        private void deleteViewPager()
        {
            _TriggerContainer.RemoveAllViews();
            _Adapter = null;
            _ViewPager = null;
            UpdateTriggerInfo(_TriggerInfo);
        }

        /// <summary>
        /// Card closed: shows the current shared trigger settings, then slides the panel back up.
        /// </summary>
        private void _Adapter_OnCardClose(object sender, CardCloseEventArgs e)
        {
            UpdateTriggerInfo(_TriggerInfo);
            CollapseView();
        }

        private void _ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
        }

        private void _BodymapContainer_SensorViewDeleteEvent(object sender, BodySensorViewDeleteEventArgs e)
        {
            System.Console.WriteLine("delete");
        }


        /// <summary>
        /// Records where a sensor was placed on the bodymap: touch point, muscle, tag and a copy of
        /// the image matrix. An existing key is overwritten through the indexer, because `Add`
        /// would throw on a duplicate ID.
        /// </summary>
        private void _BodymapContainer_SensorViewCreateEvent(object sender, BodySensorViewCreateEventArgs e)
        {

            System.Console.WriteLine("create");
            if (_BodySensorInfoDictionary.ContainsKey(e.ID))
            {
                SensorInfo sensorInfo = new SensorInfo();
                sensorInfo.SensorID = e.ID;
                sensorInfo.SensorName = e.Name;
                sensorInfo.MuscleName = e.MuscleName;
                sensorInfo.LocationX = e.TouchPoint.X;
                sensorInfo.LocationY = e.TouchPoint.Y;
                SerializableMatrix matrix = new SerializableMatrix();
                matrix.Set(e.ImageMatrix);
                sensorInfo.ImageMatrix = matrix;
                sensorInfo.BodyMapTag = e.BodymapTag;
                _BodySensorInfoDictionary[e.ID] = sensorInfo;
            }
            else
            {
                SensorInfo sensorInfo = new SensorInfo();
                sensorInfo.SensorID = e.ID;
                sensorInfo.SensorName = e.Name;
                sensorInfo.MuscleName = e.MuscleName;
                sensorInfo.LocationX = e.TouchPoint.X;
                sensorInfo.LocationY = e.TouchPoint.Y;
                SerializableMatrix matrix = new SerializableMatrix();
                matrix.Set(e.ImageMatrix);
                sensorInfo.ImageMatrix = matrix;
                sensorInfo.BodyMapTag = e.BodymapTag;
                _BodySensorInfoDictionary.Add(sensorInfo.SensorID, sensorInfo);

            }
        }

        /// <summary>
        /// Only a click that leaves the sensor selected starts identification; deselecting does
        /// nothing here.
        /// </summary>
        private void _BodymapContainer_BodySensorClickedEvent(object sender, ClickBodySensorEventArgs e)
        {
            if (e.IsSelected)
            {
                IdentifySensor(e.SensorID);
            }

        }

        /// <summary>
        /// Identifying is refused with a toast while streaming runs or while settings changes are
        /// blocked. An armed or running pipeline is disarmed first. The ID must exist in
        /// `SensorList`, since `FirstOrDefault` followed by `.Sensor` throws otherwise. A
        /// non-cancelable dialog then waits for the user.
        /// </summary>
        private async void IdentifySensor(Guid id)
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

            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed || PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Running)
            {
                var b = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            await PipelineController.Instance.PipelineIds[0].TrignoBtManager.IdentifyComponentAsync(Singleton.Instance.SensorList.Where(t => t.SensorID == id).FirstOrDefault().Sensor);

            Android.App.FragmentManager manager = mActivity.FragmentManager;
            Android.App.FragmentTransaction transaction = manager.BeginTransaction();
            var IdentifyDialog = new TrignoBTSensorIdentifyDialog(mActivity, Singleton.Instance.SensorList.Where(t => t.SensorID == id).FirstOrDefault(), 0);
            IdentifyDialog.Cancelable = false;
            IdentifyDialog.Show(transaction, "TrignoBT Identify");
            IdentifyDialog.OnSaveIdentify += IdentifyDialog_OnSaveIdentify;


        }

        /// <summary>
        /// When the identify dialog is saved, the sensor is returned to idle and unselected on the
        /// bodymap.
        /// </summary>
        private async void IdentifyDialog_OnSaveIdentify(object sender, OnIdentifySaveEventArgs e)
        {

            var b = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.IdleComponentAsync(Singleton.Instance.SensorList.Where(t => t.SensorID == e.ID).FirstOrDefault().Sensor);
            _BodymapContainer.DeselectSensor(e.ID);
        }

        /// <summary>
        /// Same template build as Save, but on success it goes straight to `GoNext` without a
        /// rename.
        /// </summary>
        private async void _NextBtn_Click(object sender, EventArgs e)
        {
            var value = await this.CreateTriggerMap("Latest Summary");

            if (value)
            {
                GoNext();
            }
        }

        /// <summary>
        /// Serializes the template built by `CreateTriggerMap` into the summary record, using
        /// `_SummaryName` from that call. It saves the record as the latest summary, then adds the
        /// data fragment on top of this one with a back-stack entry.
        /// </summary>
        private void GoNext()
        {

            _SummaryItemDB.CreateDateTime = DateTime.Now.ToLocalTime();
            _SummaryItemDB.Name = _SummaryName;
            SummaryTemplate temp = Singleton.Instance._SummaryTemplate;
            _SummaryItemDB.Content = JsonConvert.SerializeObject(temp);
            SummaryRepository2.SaveLatestSummary(_SummaryItemDB);
            CustomizedDataFragment fragment = new CustomizedDataFragment();

            Android.Support.V4.App.FragmentTransaction ft = FragmentManager.BeginTransaction();
            ft.Add(Resource.Id.majorFragmentContainer, fragment).AddToBackStack(FragmentTag.PlotTag.CustomizedTriggerRealTimeTag);
            ft.Commit();
        }
        /// <summary>
        /// Copies the chosen name into the template before serializing, so the stored JSON carries
        /// it. It then saves the summary as a named one and returns to the previous fragment.
        /// </summary>
        private void Close()
        {
            Singleton.Instance._SummaryTemplate._Name = _SummaryName;
            _SummaryItemDB.Name = _SummaryName;
            _SummaryItemDB.CreateDateTime = DateTime.Now.ToLocalTime();
            SummaryTemplate temp = Singleton.Instance._SummaryTemplate;
            _SummaryItemDB.Content = JsonConvert.SerializeObject(temp);
            SummaryRepository2.SaveSummary(_SummaryItemDB);
            FragmentManager.PopBackStack();
        }

        /// <summary>
        /// Asks for a summary name, showing `src` as the hint. An empty entry falls back to `src`,
        /// so OK always yields a non-empty name before `Close` saves.
        /// </summary>
        public void RenameDialog(Context context, String src)
        {
            Android.App.AlertDialog.Builder renameDialog = new Android.App.AlertDialog.Builder(context);
            EditText userInput = new EditText(context);
            userInput.Hint = src;
            userInput.Focusable = true;
            userInput.FocusableInTouchMode = true;
            renameDialog.SetView(userInput);
            renameDialog.SetTitle(this.Resources.GetString(Resource.String.RenameTitle));
            renameDialog.SetPositiveButton(this.Resources.GetString(Resource.String.ok), (sederalert, args) =>
            {
                if (string.IsNullOrEmpty(userInput.Text))
                {
                    _SummaryName = src;
                }
                else
                {
                    _SummaryName = userInput.Text;
                }

                Toast.MakeText(Android.App.Application.Context, this.Resources.GetString(Resource.String.RenameTitle) + " " + _SummaryName, ToastLength.Long).Show();
                renameDialog.Dispose();
                Close();

            });
            renameDialog.Show();
        }


        /// <summary>
        /// Lets the panel be dragged vertically. Translation is clamped to at most 0, so the panel
        /// can move up from its resting place but never below it. For example, touch-down at Y 200
        /// and a move to 180 gives deltaY 20, so translation goes from 0 to -20. Touches on any
        /// other view are consumed by returning true.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {

            if (v.Id == _ChildFragmentID)
            {
                var action = e.Action;
                switch (action)
                {
                    case MotionEventActions.Down:
                        mLastPosY = e.GetY();
                        return true;
                    case MotionEventActions.Move:
                        float dataY = e.GetY();
                        float deltaY = mLastPosY - dataY;
                        float translateY = v.TranslationY;
                        translateY -= deltaY;

                        if (translateY >= 0f)
                        {
                            translateY = 0f;
                        }
                        v.TranslationY = translateY;
                        return true;
                    default:
                        return v.OnTouchEvent(e);
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Opens a non-cancelable advanced trigger dialog that is given this fragment and the
        /// shared trigger info.
        /// </summary>
        private void _AdvanceBtn_Click(object sender, EventArgs e)
        {
            Android.App.FragmentManager manager = mActivity.FragmentManager;
            Android.App.FragmentTransaction transaction = manager.BeginTransaction();
            var dialog = new TriggerAdvanceDialog(mActivity, this, _TriggerInfo);
            dialog.Cancelable = false;
            dialog.Show(transaction, "trignoBT setting fragment");
        }
        #endregion
        #region Method

        /// <summary>
        /// Replaces the global summary template with a fresh one built from the current screen
        /// choices. It returns false, with a toast, only when no component in `PipelineIds[0]` is
        /// selected; readiness itself is enforced by the buttons being disabled.
        /// </summary>
        private async Task<bool> CreateTriggerMap(string summaryname)
        {
            var numberOfSelectedDevice = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).ToList().Count;

            var allkeyList = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == SelectionState.Selected).OrderBy(x => Singleton.Instance.SensorList.First(t => t.SensorID.Equals(x.Id)).SensorIndex).Select(t => t.Id).ToList();

            if (numberOfSelectedDevice == 0)
            {
                Toast.MakeText(Android.App.Application.Context, "Select Sensor First", ToastLength.Long).Show();
                return false;
            }
            else
            {
                Singleton.Instance._SummaryTemplate = new SummaryTemplate();
                Singleton.Instance._SummaryTemplate._Name = "Summary Name";
                Singleton.Instance._SummaryTemplate._TriggerManager.SummaryType = CyclicSummaryType.BufferDownloadSummary;


                var interestedChannelInfos = _InterestedChannelListInfo.Where(t => t.IsSelected).ToList();

                // One map entry per checked channel, with 1-based `SourceIndex` values and
                // `TriggerIndex` 1. For example, three checked channels give `SourceIndex` values
                // 1, 2 and 3.
                for (int i = 0; i < interestedChannelInfos.Count(); i++)
                {
                    Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap.Add(new TriggerTemplate
                    {
                        TriggerType = _TriggerInfo.TriggerType,
                        SourceChannelType = interestedChannelInfos[i].ChannelType,
                        TriggerChannelType = _TriggerInfo.TriggerChannelType,
                        SourceIndex = i + 1,
                        TriggerIndex = 1
                    });
                }

                Singleton.Instance._SummaryTemplate._TriggerInfoList.Add(_TriggerInfo);


                // The loop walks the map built just above on the fresh template, so
                // `sourcecountindex` lines each entry up with the same position in
                // `interestedChannelInfos`.
                int sourcecountindex = 0;

                foreach (var item in Singleton.Instance._SummaryTemplate._TriggerManager.TriggerMap)
                {
                    Singleton.Instance._SummaryTemplate._TriggerList.Add(new TriggerListItem
                    {
                        InputChannelType = item.SourceChannelType,
                        InputSensorID = interestedChannelInfos[sourcecountindex].SensorID,
                        SensorType = interestedChannelInfos[sourcecountindex].SensorType,
                        SourceChannelIndex = item.SourceIndex,
                        TrignoTriggerInfo = Singleton.Instance._SummaryTemplate._TriggerInfoList.Where(t => t.TriggerIndex == item.TriggerIndex).FirstOrDefault()
                    });
                    sourcecountindex++;
                }

                // The trigger source is added last as its own entry with `SourceChannelIndex` 0.
                // Three checked channels therefore yield four `TriggerList` entries, indexed 1, 2,
                // 3 and 0.
                Singleton.Instance._SummaryTemplate._TriggerList.Add(new TriggerListItem
                {
                    InputChannelType = _TriggerInfo.TriggerChannelType,
                    InputSensorID = _TriggerInfo.TriggerSensorID,
                    SensorType = _TriggerInfo.SensorType,
                    SourceChannelIndex = 0,
                    TrignoTriggerInfo = _TriggerInfo
                });

                // Sensor details must be collected after `TriggerList` is complete, because they
                // are derived from its sensor IDs.
                AddValuesToSensorInfoDict();
                Singleton.Instance._SummaryTemplate._BodySensorInfoList = _BodySensorInfoDictionary.Select(t => t.Value).ToList();

                Singleton.Instance._SummaryTemplate._Name = summaryname;
                _SummaryName = summaryname;
                return true;
            }
        }

        /// <summary>
        /// Runs only while the template's sensor list is empty. It adds one entry per distinct
        /// input sensor ID that matches a pipeline component, with placement fields left blank. For
        /// example, two channels from sensor A and a trigger on sensor B give two entries; a
        /// trigger ID matching no component is skipped.
        /// </summary>
        private void AddValuesToSensorInfoDict()
        {
            if (Singleton.Instance._SummaryTemplate._SensorInfoList.Count == 0)
            {

                var keys = Singleton.Instance._SummaryTemplate._TriggerList.Select(x => x.InputSensorID).Distinct().ToList();

                foreach (var k in keys)
                {
                    var c = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.Id == k).FirstOrDefault();
                    if (c != null)
                    {
                        Singleton.Instance._SummaryTemplate._SensorInfoList.Add(new SensorInfo
                        {
                            SensorID = c.Id,
                            SensorType = c.Properties.SensorType,
                            SensorName = c.Name,
                            MuscleName = null,
                            LocationX = 0F,
                            LocationY = 0F,
                            ImageMatrix = null,
                            BodyMapTag = null
                        });
                    }
                }

            }
        }

        #endregion
    }
}
