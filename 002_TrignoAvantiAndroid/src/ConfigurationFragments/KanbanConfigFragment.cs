/*
 * Sets up screens for configuring Trigno sensors and triggers, built on the first pipeline in
 * PipelineController and the global SensorList in TrignoGlobal. KanbanConfigFragment turns each
 * sensor component into a card on a Syncfusion kanban board with Available, Selected and Ready
 * columns. Dragging a card disarms an armed or started pipeline, then selects or deselects the
 * sensor through TrignoBtManager. Tapping a card opens a settings dialog, and saving that dialog
 * refreshes the Ready column. OneTriggerConfigFragment binds two list views to a trigger list and
 * a one-entry trigger-info list; both fragments need OnAttach to run first, because it sets the
 * activity and limits that UpdateUI reads.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using DelsysAPI.Components;
using DelsysAPI.Pipelines;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VelleRel;
using VelleRel.TrignoTrigger;
using Syncfusion.SfRadialMenu.Android;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoAdapter;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoSensor;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using System.Collections.ObjectModel;
using Syncfusion.SfKanban.Android;
using Color = Android.Graphics.Color;
using View = Android.Views.View;
using System.Runtime.CompilerServices;
using DelsysAPI.Contracts;
using DelsysAPI.Utils;
using DelsysAPI.Components.TrignoBT;
using TrignoAvantiAndroid.TrignoGlobal;

namespace TrignoAvantiAndroid.ConfigurationFragments
{
    public class KanbanConfigFragment : BaseConfigFragment
    {
        /// <summary>
        /// Card model that also carries the sensor's Guid, so the drag and tap handlers can find
        /// the matching SensorItem in the global SensorList.
        /// </summary>
        internal class AvantiKanbanModel : KanbanModel
        {

            public Guid SensorID { set; get; }
        }

        internal class AvantiKanbanAdapter : KanbanAdapter
        {
            internal AvantiKanbanAdapter(SfKanban kanban) : base(kanban)
            {
            }

            /// <summary>
            /// Expects data to be an AvantiKanbanModel: with any other type the as-cast gives null
            /// and the Title read throws. It builds a fresh vertical layout holding a title line
            /// and a description line, puts it in viewHolder.ItemView, and only then hands over to
            /// the base binding.
            /// </summary>
            protected override void BindItemView(KanbanColumn column, KanbanItemViewHolder viewHolder, object data, int position)
            {
                LinearLayout parent = new LinearLayout(column.Context);
                // The 10-pixel bottom padding keeps stacked cards apart.
                parent.SetPadding(0, 0, 0, 10);
                parent.Orientation = Android.Widget.Orientation.Vertical;

                TextView taskName = new TextView(column.Context);
                taskName.Text = ("Title :" + (data as AvantiKanbanModel).Title);
                taskName.SetTextColor(Color.Black);
                taskName.SetPadding(5, 5, 5, 5);

                TextView description = new TextView(column.Context);
                description.Text = ("Description :" + (data as AvantiKanbanModel).Description);
                description.SetTextColor(Color.Black);
                description.SetPadding(5, 5, 5, 5);

                parent.AddView(taskName);
                parent.AddView(description);
                viewHolder.ItemView = parent;


                base.BindItemView(column, viewHolder, data, position);
            }


        }


        private SfKanban _SfKanban;
        /// <summary>
        /// Holds the Selected column of the latest board; it is reassigned on each Createkanban
        /// call.
        /// </summary>
        private KanbanColumn _SelectedColumn;
        /// <summary>
        /// Holds the Ready column of the latest board. UpdateUI and Tsd_OnSaveSetting call
        /// UpdateColumn on it, so it must point at the column of the board that is currently shown.
        /// </summary>
        private BodymapColumn _BodymapColumn;
        private SfRadialMenu _RadialMenu;
        Button dragAbleBt;
        ImageView imgV1;
        private int screenWidth;
        private int screenHeight;
        private int lastX;
        private int lastY;
        private BaseRealTimeDataFragment _NextFragment;

        /// <summary>
        /// Set to 4 in OnAttach and copied into the limits of the Selected and Ready columns when
        /// the board is built.
        /// </summary>
        public override int MaximumAllowed { get; set; }
        /// <summary>
        /// Set to 1 in OnAttach and used as the lower limit of the Selected and Ready columns.
        /// </summary>
        public override int MinimumAllowed { get; set; }
        public override BaseRealTimeDataFragment NextFragment
        {
            get => _NextFragment;
            set => _NextFragment = value;
        }

        protected override TopActivity mActivity { get; set; }

        public override event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;
        /// <summary>
        /// The cast throws InvalidCastException if the host activity is not a TopActivity. No next
        /// fragment is set, so NextFragment stays null until something assigns it.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity) activity;
            _NextFragment = null;

            MinimumAllowed = 1;
            MaximumAllowed = 4;
        }

        /// <summary>
        /// Throws the old board away and builds a new one on each call, so the card positions come
        /// from the component states at that moment. Createkanban reassigns _BodymapColumn before
        /// UpdateColumn runs, so the refresh reaches the column that is now on screen.
        /// </summary>
        protected override void UpdateUI()
        {
            _ConfigContainer.RemoveAllViews();
            _SfKanban = Createkanban(mActivity);
            _ConfigContainer.AddView(_SfKanban);

            _BodymapColumn.UpdateColumn();
        }

        /// <summary>
        /// Divides by the display density and truncates toward zero. For example, 1080 px at
        /// density 2.75 gives 392.7, which becomes 392.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            int dp = (int)((pixelValue) / (Resources.DisplayMetrics.Density));
            return dp;
        }

   


        /// <summary>
        /// Builds a complete board: three columns, colour palette, drag workflows, cards and event
        /// handlers. It also stores the Selected and Ready columns in fields for later refreshes.
        /// </summary>
        public SfKanban Createkanban(Android.Content.Context context)
        {
            DisplayMetrics displayMetrics = Resources.DisplayMetrics;


            int dpWidth = ConvertPixelsToDp(displayMetrics.WidthPixels);
            int dpHeight = ConvertPixelsToDp(displayMetrics.HeightPixels);


            SfKanban Kanban = new SfKanban(context);

            // Each card's Category value picks its column by matching one entry of that column's
            // Categories list.
            Kanban.ColumnMappingPath = "Category";
            // Each column gets a third of the screen's pixel width, so the three columns fill the
            // screen. On a 1080 px wide screen each column is 360 px.
            Kanban.ColumnWidth = displayMetrics.WidthPixels / 3;
            Kanban.LayoutParameters =
               new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            KanbanColumn AvailableColumn = new KanbanColumn(context);
            AvailableColumn.Title = ("Available");
            AvailableColumn.Categories = new List<object> { "Available" };
             // The Available column takes from 0 to 7 cards before its limits are exceeded.
             AvailableColumn.MinimumLimit = 0;
            AvailableColumn.MaximumLimit = 7;
            Kanban.Columns.Add(AvailableColumn);
            
      

            KanbanColumn SelectedColumn = new KanbanColumn(context);
            SelectedColumn.Title = ("Selected");
            SelectedColumn.Categories = new List<object> { "Selected" };

               // The error bar turns red when the number of selected cards falls below
               // MinimumAllowed or goes above MaximumAllowed, and shows green otherwise.
               SelectedColumn.MinimumLimit = MinimumAllowed;
                SelectedColumn.MaximumLimit = MaximumAllowed;
            SelectedColumn.ErrorBarSettings.MaxValidationColor = Color.Red;
            SelectedColumn.ErrorBarSettings.MinValidationColor = Color.Red;
            SelectedColumn.ErrorBarSettings.Color = Color.Green;
            Kanban.Columns.Add(SelectedColumn);
            _SelectedColumn = SelectedColumn;

            // CreateKanbanModel never gives a card the category Ready, and the workflows allow no
            // move into it. Whatever this column shows comes from BodymapColumn.UpdateColumn.
            BodymapColumn ReadyColumn = new BodymapColumn(context);
            ReadyColumn.Title = ("Ready");
            ReadyColumn.Categories = new List<object> { "Ready" };
            ReadyColumn.MinimumLimit = MinimumAllowed;
            ReadyColumn.MaximumLimit = MaximumAllowed;
            Kanban.Columns.Add(ReadyColumn);
            _BodymapColumn = ReadyColumn;

            // The keys match the ColorKey values of the cards; CreateKanbanModel sets every sensor
            // card to "Red".
            List<KanbanColorMapping> kanbanColorMapping = new List<KanbanColorMapping>();
            kanbanColorMapping.Add(new KanbanColorMapping("Green", Color.Green));
            kanbanColorMapping.Add(new KanbanColorMapping("Red", Color.Red));
            kanbanColorMapping.Add(new KanbanColorMapping("Aqua", Color.Aqua));
            kanbanColorMapping.Add(new KanbanColorMapping("Blue", Color.Blue));
            Kanban.IndicatorColorPalette = kanbanColorMapping;

            // Only drags from Available to Selected and back are permitted. These are the only two
            // target categories that Kanban_DragEnd handles.
            List<KanbanWorkflow> workflows = new List<KanbanWorkflow>();
            KanbanWorkflow workflow1 = new KanbanWorkflow();

            workflow1.Category = ("Available");
            workflow1.AllowedTransitions = new List<object> {"Selected"};

            KanbanWorkflow workflow2 = new KanbanWorkflow();
            workflow2.Category = ("Selected");
            workflow2.AllowedTransitions = new List<object> { "Available" };

            workflows.Add(workflow1);
            workflows.Add(workflow2);
            Kanban.Workflows = workflows;

            Kanban.ItemsSource = CreateKanbanModel();
            // The board is new on each call, so every handler is attached exactly once per board.
            Kanban.ItemTapped -= Kanban_ItemTapped;
            Kanban.ItemTapped += Kanban_ItemTapped;
            Kanban.DragStart += Kanban_DragStart;
            Kanban.DragEnter += Kanban_DragEnter;
            Kanban.DragEnd += Kanban_DragEnd;
            Kanban.DragOver += Kanban_DragOver;
            return Kanban;
        }

        private void Kanban_DragOver(object sender, KanbanDragOverEventArgs e)
        {

        }

        /// <summary>
        /// Runs as async void, so any exception thrown after an await is not returned to the
        /// kanban. The pipeline is disarmed before any selection change is made, and the Boolean
        /// result of the disarm is ignored.
        /// </summary>
        private async void Kanban_DragEnd(object sender, KanbanDragEndEventArgs e)
        {
            bool selectionSuccess = false;
            AvantiKanbanModel selectedData = e.Data as AvantiKanbanModel;

            // Every pipeline call in this file goes to the pipeline at index 0, so at least one
            // pipeline must exist.
            if(PipelineController.Instance.PipelineIds[0].CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.Armed
                || PipelineController.Instance.PipelineIds[0].CurrentState == DelsysAPI.Pipelines.Pipeline.ProcessState.Started)
            {
                bool success = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }





            if ((string)e.TargetCategory == "Selected")
            {
                // FirstOrDefault returns null when no SensorItem has the card's SensorID, and the
                // IsSelected read below would then throw. Cards get their IDs from SensorList in
                // CreateKanbanModel, so a match is expected.
                var item = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.SensorID.Equals(selectedData.SensorID)).FirstOrDefault();
                // The manager is only called when the sensor is not yet selected, so dropping an
                // already selected card again does not select it a second time.
                if (!item.IsSelected)
                {
                    selectionSuccess = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.SelectComponentAsync(item.Sensor);
                    // IsSelected mirrors the manager's result. On failure it stays false and the
                    // board is rebuilt so the card returns to the column matching the sensor state.
                    item.IsSelected = selectionSuccess;
                    if (!selectionSuccess)
                    {
                        UpdateUI();
                    }
                }
            }
            else if ((string)e.TargetCategory == "Available")
            {
                // Uses the same lookup as the Selected branch, with the same need for a matching
                // SensorID.
                var item = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.SensorID.Equals(selectedData.SensorID)).FirstOrDefault();
                if (item.IsSelected)
                {
                    selectionSuccess = await PipelineController.Instance.PipelineIds[0].TrignoBtManager.DeselectComponentAsync(item.Sensor);
                    // Inverted on purpose: a successful deselect leaves IsSelected false, and a
                    // failed one leaves it true. No rebuild follows here, so the card stays where
                    // it was dropped until the next UpdateUI.
                    item.IsSelected = !selectionSuccess;
                }
            }
        }

        private void UpdateSensorSelection()
        {


        }

        private void Kanban_DragEnter(object sender, KanbanDragEnterEventArgs e)
        {

        }

        private void Kanban_DragStart(object sender, KanbanDragStartEventArgs e)
        {

        }

        /// <summary>
        /// The hard cast and First() both throw unless the tapped card is an AvantiKanbanModel
        /// whose SensorID is in SensorList.
        /// </summary>
        private void Kanban_ItemTapped(object sender, KanbanTappedEventArgs e)
        {
            KanbanColumn column = e.Column;
            int selectedIndex = e.Index;
            AvantiKanbanModel akm = (AvantiKanbanModel)e.Data;

            var item = TrignoGlobal.Singleton.Instance.SensorList
               .Where(x => x.SensorID.Equals(akm.SensorID)).First();

            // The dialog receives the sensor, its list entry, the manager and the card's position,
            // so it can change the sensor's settings directly.
            TrignoSettingDialog tsd =
              new TrignoSettingDialog(mActivity, this, item.Sensor, item, PipelineController.Instance.PipelineIds[0].TrignoBtManager, e.Index);

            FragmentManager fm = mActivity.FragmentManager;
            FragmentTransaction ft = fm.BeginTransaction();
            // Tapping outside the dialog does not close it. A new dialog is made on each tap, so
            // each one carries a single OnSaveSetting subscription.
            tsd.Cancelable = false;
            tsd.OnSaveSetting += Tsd_OnSaveSetting;
            tsd.Show(ft, "trignoBT setting fragment");

      
        }

        /// <summary>
        /// Only the Ready column is refreshed after saving; the Available and Selected cards are
        /// left as they are.
        /// </summary>
        private void Tsd_OnSaveSetting(object sender, OnSensorBodymapSettingSaveEventArgs e)
        {
            _BodymapColumn.UpdateColumn();
        }

        /// <summary>
        /// Walks the manager's components by index and finds each one's SensorItem with First(),
        /// which throws if a component Id has no entry in SensorList. Only the Available and
        /// Selected states produce a card, and components in any other state are left off the
        /// board.
        /// </summary>
        private ObservableCollection<AvantiKanbanModel> CreateKanbanModel()
        {
            List<SensorItem> SensorList;
            ObservableCollection<AvantiKanbanModel> tasks = new ObservableCollection<AvantiKanbanModel>();
            for (int i = 0; i < PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Count; i++)
            {
                SensorList = TrignoGlobal.Singleton.Instance.SensorList;
                List<SensorTrignoBt> Components = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components;
                SensorItem item = TrignoGlobal.Singleton.Instance.SensorList.Where(t => t.SensorID.Equals(PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].Id)).First();

                if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].State == SelectionState.Available)
                {
                    // The card's ID is the sensor's index and its title is the alias, or the
                    // sensor name when the alias is null. The tags are the range and bandwidth
                    // labels, and SensorID links the card back to the SensorItem.
                    AvantiKanbanModel item1 = new AvantiKanbanModel()
                    {
                        ID = item.SensorIndex,
                        Title = item.AliasName ?? item.SensorName,
                        ImageURL = "app_Trigno_Avanti_72.png",
                        Category = "Available",
                        Description = item.SensorDetail,
                        ColorKey = "Red",
                        Tags = new string[] { item.RangeTag, item.BandwidthTag },
                        SensorID = item.SensorID
                    };
                    tasks.Add(item1);
                }
                else if (PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components[i].State == SelectionState.Selected)
                {
                    // Identical to the Available card except that Category is "Selected", which
                    // places it in the Selected column.
                    AvantiKanbanModel item1 = new AvantiKanbanModel()
                    {
                        ID = item.SensorIndex,
                        Title = item.AliasName ?? item.SensorName,
                        ImageURL = "app_Trigno_Avanti_72.png",
                        Category = "Selected",
                        Description = item.SensorDetail,
                        ColorKey = "Red",
                        Tags = new string[] { item.RangeTag, item.BandwidthTag },
                        SensorID = item.SensorID
                    };
                    tasks.Add(item1);
                }
            }

            return tasks;
        }

        /// <summary>
        /// Builds five fixed sample cards of the base KanbanModel type: three in Available and two
        /// in Selected. None of them carries a SensorID.
        /// </summary>
        private ObservableCollection<KanbanModel> GenerateKanbanModel()
        {
            ObservableCollection<KanbanModel> tasks = new ObservableCollection<KanbanModel>();
            tasks.Add(new KanbanModel()
            {
                ID = 1,
                Title = "iOS - 1002",
                ImageURL = "Image1.png",
                Category = "Available",
                Description = "Analyze customer requirements",
                ColorKey = "Red",
                Tags = new string[] { "Incident", "Customer" }
            });
            tasks.Add(new KanbanModel()
            {
                ID = 6,
                Title = "Xamarin - 4576",
                ImageURL = "Image2.png",
                Category = "Available",
                Description = "Show the retrieved data from the server in grid control",
                ColorKey = "Blue",
                Tags = new string[] { "SfDataGrid", "Customer" }
            });
            tasks.Add(new KanbanModel()
            {
                ID = 13,
                Title = "UWP - 13",
                ImageURL = "Image4.png",
                Category = "Available",
                Description = "Add responsive support to application",
                ColorKey = "Green",
                Tags = new string[] { "Story", "Kanban" }
            });
            tasks.Add(new KanbanModel()
            {
                ID = 2543,
                Title = "Xamarin_iOS - 2543",
                Category = "Selected",
                ImageURL = "Image12.png",
                Description = "Provide swimlane support kanban",
                ColorKey = "Red",
                Tags = new string[] { "Feature", "SfKanban" }
            });
            tasks.Add(new KanbanModel()
            {
                ID = 1975,
                Title = "iOS - 1975",
                Category = "Selected",
                ImageURL = "Image11.png",
                Description = "Fix the issues reported by the customer",
                ColorKey = "Blue",
                Tags = new string[] { "Bug" }
            });
            return tasks;

        }
    }
    /// <summary>
    /// Both overrides return false without calling base, so SfKanban's own touch handling does not
    /// run. The view neither intercepts touches meant for its children nor consumes its own.
    /// </summary>
    class ConfigKanban : SfKanban
    {
        public ConfigKanban(Android.Content.Context context) : base(context)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {

            return false;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {

            return false;
        }
    }

    /// <summary>
    /// Base page with virtual hooks that do nothing by default: an empty sample view and no
    /// property window. OnApplyChanges(View) forwards to the parameterless overload, so a subclass
    /// can override either one.
    /// </summary>
    public class ConfigPage
    {
        internal View PropertyView;
        public View SampleView;
        public virtual View GetSampleContent(Context context)
        {
            return new View(context);
        }
        public virtual void OnApplyChanges(View view)
        {
            OnApplyChanges();
        }

        public virtual void OnApplyChanges()
        {
        }

        public virtual View GetPropertyWindowLayout(Context context)
        {
            return null;
        }

        public virtual void Destroy()
        {
        }


    }
    public class OneTriggerConfigFragment : BaseConfigFragment
    {
        private BaseRealTimeDataFragment _NextFragment;
        private ListView _SourceChanListView;
        private ListView _TriggerChanListView;
        private Button _AddButton;

        private List<TriggerListItem> _TriggerList;
        private SourceListAdapter _SourceListAdapter;
        private TriggerListAdapter _TriggerListAdapter;
        private List<TrignoTriggerInfo> _TriggerInfoList;

        public override int MaximumAllowed { get; set; }
        public override int MinimumAllowed { get; set; }
        public override BaseRealTimeDataFragment NextFragment
        {
            get => _NextFragment;
            set => _NextFragment = value;
        }


        protected override TopActivity mActivity { get; set; }

        public override event EventHandler<OnSwitchFragmentEventArgs> SwitchFragment;
        public override event EventHandler<OnHideFragmentEventArgs> HideFragment;
        public override event EventHandler<OnShowFragmentEventArgs> ShowFragment;

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = (TopActivity) activity;

            MinimumAllowed = 1;
            MaximumAllowed = 4;

            // Starts with a single trigger definition (threshold 1.0, type Behind, channel type
            // Rect), which is the one row the trigger list adapter shows.
            _TriggerInfoList = new List<TrignoTriggerInfo>();
            _TriggerInfoList.Add(new TrignoTriggerInfo
            {
                Threshold = 1.0f,
                TriggerType = TrignoTriggerType.Behind,
                TriggerChannelType = TransformChannelTypes.Rect,
            });

            var numberOfSelectedSensors = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).ToList().Count;
            var ids = PipelineController.Instance.PipelineIds[0].TrignoBtManager.Components.Where(x => x.State == DelsysAPI.Utils.SelectionState.Selected).Select(t => t.Id).ToList();
            // Starts empty, so the source list shows nothing until items are added.
            _TriggerList = new List<TriggerListItem>();

           
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
         
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }



        /// <summary>
        /// The two list views must be looked up from the inflated layout before PopulateListView
        /// runs, because it assigns adapters to them. The inflated layout is built without a parent
        /// and then added to the container.
        /// </summary>
        protected override void UpdateUI()
        {

            _ConfigContainer.RemoveAllViews();
            _ConfigContainer.SetBackgroundColor(Color.White);
            var view = View.Inflate(mActivity, Resource.Layout.fragment_one_trigger, null);

            _SourceChanListView = view.FindViewById<ListView>(Resource.Id.fragment_one_trigger_source_list);
            _TriggerChanListView = view.FindViewById<ListView>(Resource.Id.fragment_one_trigger_trigger_list);

            _ConfigContainer.AddView(view);

            PopulateListView();



        }

        /// <summary>
        /// Adds a blank item to the list that the source adapter wraps, then tells the adapter to
        /// redraw.
        /// </summary>
        private void _AddButton_Click(object sender, EventArgs e)
        {
            _TriggerList.Add(new TriggerListItem());
            _SourceListAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Both adapters wrap the fragment's own list instances rather than copies, so later
        /// changes to these lists appear after NotifyDataSetChanged.
        /// </summary>
        private void PopulateListView()
        {
            _SourceListAdapter = new SourceListAdapter(mActivity, this, _TriggerList);
            _SourceChanListView.Adapter = _SourceListAdapter;

            _TriggerListAdapter = new TriggerListAdapter(mActivity, this, _TriggerInfoList);
            _TriggerChanListView.Adapter = _TriggerListAdapter;
        }

        /// <summary>
        /// Always returns true, so this page never blocks moving on to the next fragment.
        /// </summary>
        public override bool ShouldGoToNextFragment()
        {

            return true;


        }
    }
}
