/*
 * Fragment that inflates the EmptyFrag layout and fills its config_container with a four-column
 * kanban board. Createkanban builds the columns, a workflow of allowed moves between categories,
 * and the cards from ItemsSourceCards. Each card lands in the column whose category matches its
 * Category value. The activity stored in OnAttach is the context for these views, so it relies on
 * the fragment lifecycle running OnAttach before OnCreateView. CreateMenuButton builds a draggable
 * radial menu with previous, next and center buttons inside a given container.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Content.Res;
using Syncfusion.SfRadialMenu.Android;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using System.Collections.ObjectModel;
using Syncfusion.SfKanban.Android;
using System.Collections.Generic;
using TrignoAvantiAndroid;
namespace TrignoAvantiAndroid
{
    public class EmptyFrag : Android.App.Fragment
    {
        /// <summary>
        /// Set in OnAttach and used as the context for the views built in OnCreateView.
        /// </summary>
        private Activity _Activity;
        private RelativeLayout _ConfigContainer, _RootLayout;
        private SfRadialMenu _RadialMenu;

        public override void OnAttach(Activity activity)
        {

            base.OnAttach(activity);
            _Activity = activity;

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to
            // container itself.
            View view = inflater.Inflate(Resource.Layout.EmptyFrag, container, false);

            this._ConfigContainer = view.FindViewById<RelativeLayout>(Resource.Id.config_container);
            _RootLayout = view.FindViewById<RelativeLayout>(Resource.Id.modeltest);
            // FindViewById searches this fragment's own inflated layout, so the kanban goes into
            // the config_container inside it.
            this._ConfigContainer.AddView(Createkanban(_Activity));
            return view;
        }

        /// <summary>
        /// Builds a radial menu with two items and a custom center button, then adds it to
        /// container. Each button view is a FrameLayout holding a full-size background image under
        /// an icon.
        /// </summary>
        protected virtual void CreateMenuButton(Context context, RelativeLayout container)
        {
            _RadialMenu = new SfRadialMenu(context);
            _RadialMenu.RimColor = Color.Transparent;
            _RadialMenu.PlaySoundEffect(SoundEffects.Click);
            _RadialMenu.SoundEffectsEnabled = true;

            // The background is added first and the icon second; FrameLayout draws later children
            // above earlier ones, so the icon sits on the stretched (FitXy) background.
            var prevItemView = new FrameLayout(context);
            prevItemView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            var prevBackground = new ImageView(context);
            prevBackground.LayoutParameters = prevItemView.LayoutParameters;
            prevBackground.SetImageResource(Resource.Drawable.dot_not_progress_orange);
            prevBackground.SetScaleType(ImageView.ScaleType.FitXy);
            var prevIcon = new ImageView(context);
            prevIcon.LayoutParameters = prevItemView.LayoutParameters;
            prevIcon.SetImageResource(Resource.Drawable.btn_prev);
            prevIcon.SetScaleType(ImageView.ScaleType.CenterInside);
            prevItemView.AddView(prevBackground);
            prevItemView.AddView(prevIcon);
            // Both menu items are 70 by 70 and get their own tap handler.
            var prevMenuItem = new SfRadialMenuItem(context)
            {
                View = prevItemView,
                ItemWidth = 70,
                ItemHeight = 70,
            };
            prevMenuItem.ItemTapped += PrevMenuItem_ItemTapped;
            _RadialMenu.Items.Add(prevMenuItem);

            var nextItemView = new FrameLayout(context);
            nextItemView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            var nextBackground = new ImageView(context);
            nextBackground.LayoutParameters = nextItemView.LayoutParameters;
            nextBackground.SetImageResource(Resource.Drawable.dot_not_progress_orange);
            nextBackground.SetScaleType(ImageView.ScaleType.FitXy);
            var nextIcon = new ImageView(context);
            nextIcon.LayoutParameters = prevItemView.LayoutParameters;
            nextIcon.SetImageResource(Resource.Drawable.btn_next);
            nextIcon.SetScaleType(ImageView.ScaleType.CenterInside);
            nextItemView.AddView(nextBackground);
            nextItemView.AddView(nextIcon);
            var nextMenuItem = new SfRadialMenuItem(context)
            {
                View = nextItemView,
                ItemWidth = 70,
                ItemHeight = 70
            };

            nextMenuItem.ItemTapped += NextMenuItem_ItemTapped;
            _RadialMenu.Items.Add(nextMenuItem);

            // The center button uses the same two-layer pattern, with the circlebg background and
            // the back icon.
            var centerButtonView = new FrameLayout(context);
            centerButtonView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            var centerBackground = new ImageView(context);
            centerBackground.LayoutParameters = centerButtonView.LayoutParameters;
            centerBackground.SetImageResource(Resource.Drawable.circlebg);
            centerBackground.SetScaleType(ImageView.ScaleType.FitXy);
            var centerIcon = new ImageView(context);
            centerIcon.LayoutParameters = centerButtonView.LayoutParameters;
            centerIcon.SetImageResource(Resource.Drawable.btn_back);
            centerIcon.SetScaleType(ImageView.ScaleType.CenterInside);
            centerButtonView.AddView(centerBackground);
            centerButtonView.AddView(centerIcon);
            _RadialMenu.CenterButtonView = centerButtonView;

            _RadialMenu.IsDragEnabled = true;
            // The transparent outer rim, selection and center colors leave only the item images
            // visible.
            _RadialMenu.OuterRimColor = Color.Transparent;
            _RadialMenu.CenterButtonRadius = 50.0;
            _RadialMenu.RimRadius = 100.0;
            _RadialMenu.SelectionColor = Color.Transparent;
            _RadialMenu.CenterButtonBackground = Color.Transparent;
            _RadialMenu.EnableCenterButtonAnimation = true;
            _RadialMenu.EnableRotation = true;

            var height = context.Resources.DisplayMetrics.HeightPixels;
            var width = context.Resources.DisplayMetrics.WidthPixels;
            // -1 is the value of MatchParent, so the menu is given the container's full width and
            // height.
            var param = new FrameLayout.LayoutParams(-1, -1, GravityFlags.Bottom | GravityFlags.Left);
            container.AddView(_RadialMenu, param);

            // Pixels are divided by Density to get dp, then by 2.2 across and 3.5 down, and
            // truncated. On a 1080x1920 screen with density 3: 360/2.2 gives 163 and 640/3.5 gives
            // 182.
            _RadialMenu.Point = new Point((int)(context.Resources.DisplayMetrics.WidthPixels / context.Resources.DisplayMetrics.Density / 2.2), (int)(context.Resources.DisplayMetrics.HeightPixels / context.Resources.DisplayMetrics.Density / 3.5));
        }
        private void NextMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
        }

        private void PrevMenuItem_ItemTapped(object sender, RadialMenuItemTappedEventArgs e)
        {
        }
        /// <summary>
        /// ColumnMappingPath Category makes each card's Category property choose its column. A
        /// column takes every card whose value is in its Categories list, and each of these four
        /// columns lists one value.
        /// </summary>
        public SfKanban Createkanban(Context context)
        {
            var kanban = new SfKanban(context);
            kanban.ColumnMappingPath = "Category";
            kanban.LayoutParameters = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);
            KanbanColumn kanbanColumn = new KanbanColumn(context);
            kanbanColumn.Title = "To Do";
            kanbanColumn.Categories = new List<Object>() { "Open" };
            kanban.Columns.Add(kanbanColumn);

            KanbanColumn kanbanColumn1 = new KanbanColumn(context);
            kanbanColumn1.Title = "In Progress";
            kanbanColumn1.Categories = new List<Object>() { "In Progress" };
            kanban.Columns.Add(kanbanColumn1);

            KanbanColumn kanbanColumn2 = new KanbanColumn(context);
            kanbanColumn2.Title = "Code Review";
            kanbanColumn2.Categories = new List<Object>() { "Code Review" };
            kanban.Columns.Add(kanbanColumn2);

            KanbanColumn kanbanColumn3 = new KanbanColumn(context);
            kanbanColumn3.Title = "Done";
            kanbanColumn3.Categories = new List<Object>() { "Done" };
            kanban.Columns.Add(kanbanColumn3);

            // Workflows limit where a card may be moved: an Open card only to In Progress, and an
            // In Progress card to Open, Code Review or Closed-No Code Changes.
            List<KanbanWorkflow> list = new List<KanbanWorkflow>();
            KanbanWorkflow kanbanWorkflow1 = new KanbanWorkflow();
            kanbanWorkflow1.Category = "Open";
            kanbanWorkflow1.AllowedTransitions = new List<Object> { "In Progress" };
            KanbanWorkflow kanbanWorkflow2 = new KanbanWorkflow();
            kanbanWorkflow2.Category = "In Progress";
            kanbanWorkflow2.AllowedTransitions = new List<Object> { "Open", "Code Review", "Closed-No Code Changes" };
            list.Add(kanbanWorkflow1);
            list.Add(kanbanWorkflow2);
            kanban.Workflows = list;
            // The cards are created afresh on each call, so each kanban gets its own collection.
            kanban.ItemsSource = this.ItemsSourceCards();

            return kanban;
        }
        /// <summary>
        /// Returns five sample cards: two Open and one each for In Progress, Code Review and Done,
        /// so every column starts with at least one card.
        /// </summary>
        private ObservableCollection<KanbanModel> ItemsSourceCards()
        {
            ObservableCollection<KanbanModel> KanbanTasks = new ObservableCollection<KanbanModel>();
            KanbanTasks.Add(new KanbanModel()
            {
                ID = 1,
                Title = "iOS - 1002",
                ImageURL = "Image1.png",
                Category = "Open",
                Description = "Analyze customer requirements",
                ColorKey = "Red",
                Tags = new string[] { "Incident", "Customer" }
            });
            KanbanTasks.Add(new KanbanModel()
            {
                ID = 6,
                Title = "Xamarin - 4576",
                ImageURL = "Image2.png",
                Category = "Open",
                Description = "Show the retrieved data from the server in grid control",
                ColorKey = "Green",
                Tags = new string[] { "SfDataGrid", "Customer" }
            });
            KanbanTasks.Add(new KanbanModel()
            {
                ID = 13,
                Title = "UWP - 13",
                ImageURL = "Image4.png",
                Category = "In Progress",
                Description = "Add responsive support to application",
                ColorKey = "Brown",
                Tags = new string[] { "Story", "Kanban" }
            });
            KanbanTasks.Add(new KanbanModel()
            {
                ID = 2543,
                Title = "Xamarin_iOS - 2543",
                Category = "Code Review",
                ImageURL = "Image12.png",
                Description = "Provide swimlane support kanban",
                ColorKey = "Brown",
                Tags = new string[] { "Feature", "SfKanban" }
            });
            KanbanTasks.Add(new KanbanModel()
            {
                ID = 1975,
                Title = "iOS - 1975",
                Category = "Done",
                ImageURL = "Image11.png",
                Description = "Fix the issues reported by the customer",
                ColorKey = "Purple",
                Tags = new string[] { "Bug" }
            });

            return KanbanTasks;
        }

    }
}
