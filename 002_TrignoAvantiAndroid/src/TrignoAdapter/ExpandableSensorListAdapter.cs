/*
 * Feeds an Android ExpandableListView with one group row per SensorItem and child rows counted
 * from a parallel list of string lists. Each group row is inflated once, filled with text and
 * battery, signal and sensor images from its SensorItem, and stored in mGroupViews. Its image
 * views carry the group position in Tag. Click handlers read that Tag back for two jobs: to expand
 * or collapse the group through the ExpandableListView captured in GetGroupView, or to flip the
 * matching IsSelected flag in the shared Singleton SensorList while swapping an image or
 * background colour. Child rows are plain inflated layouts with nothing bound to them.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoHolder;
using TrignoAvantiAndroid.TrignoSensor;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class ExpandableSensorListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// The same group position indexes this list, mChildItem and Singleton.Instance.SensorList,
        /// so all three have to line up entry for entry.
        /// </summary>
        List<SensorItem> mGroupItem = new List<SensorItem>();
        List<List<string>> mChildItem = new List<List<string>>();
        Activity mMainActivty;
        ExpandableListView mExpandableListView;
        /// <summary>
        /// Holds group views in the order they were first inflated. The click handlers index it by
        /// group position, which matches only when groups are first built in position order.
        /// </summary>
        List<Android.Views.View> mGroupViews = new List<Android.Views.View>();
        string PositionTag = "Position";

        /// <summary>
        /// Keeps the caller's lists themselves, so later changes to them are seen by later adapter
        /// calls.
        /// </summary>
        public ExpandableSensorListAdapter(Activity context, List<SensorItem> parents, List<List<string>> children) : base()
        {
            mMainActivty = context;
            mGroupItem = parents;
            mChildItem = children;
        }


        public override int GroupCount
        {
            get
            {
                return mGroupItem.Count ;
            }
        }

        /// <summary>
        /// False matches the ids returned below, which are 0 for every group and child.
        /// </summary>
        public override bool HasStableIds
        {
            get
            {
                return false;
            }
        }

        public override void OnGroupExpanded(int groupPosition)
        {
            Console.WriteLine("expand parent group is {0}", groupPosition);
            base.OnGroupExpanded(groupPosition);
        }

        public override void OnGroupCollapsed(int groupPosition)
        {
            Console.WriteLine("collapse parent group is {0}", groupPosition);
            base.OnGroupCollapsed(groupPosition);
        }

        /// <summary>
        /// No data objects are exposed; rows are built straight from mGroupItem and mChildItem.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return 0;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // GroupCount comes from mGroupItem, so this throws if mChildItem has fewer entries
            // than there are groups.
            return mChildItem[groupPosition].Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // A recycled view is reused only when its Tag is a ChildExpandableListViewHolder;
            // otherwise a new view is inflated and tagged.
            ChildExpandableListViewHolder holder = null;
            View childView = convertView;
            if (childView != null)
            {
                //find the view and check it if is a child
                holder = childView.Tag as ChildExpandableListViewHolder;

            }
            if (holder == null)
            {
                holder = new ChildExpandableListViewHolder();

                // With childtest at 0 the expandable_child_test layout is inflated and no text
                // view or button is looked up or bound.
                int childtest = 0;
                if (childtest == 0)
                {
                    childView = mMainActivty.LayoutInflater.Inflate(Resource.Layout.expandable_child_test, null);

                }
                else
                {
                    childView = mMainActivty.LayoutInflater.Inflate(Resource.Layout.EParamSetChild, null);

                    holder.ChildTextView = childView.FindViewById<TextView>(Resource.Id.ExpChild_TextView);
                    holder.ChildButton = childView.FindViewById<Button>(Resource.Id.ExpChild_Btn);
                    holder.ChildButton.Click += ChildViewButton_Click;
                }

                childView.Tag = holder;
            }

            return childView;
        }

        /// <summary>
        /// Reads the tagged group's IsSelected flag, negates a local copy and logs both values.
        /// Because the bool is copied, the Singleton's flag keeps its value.
        /// </summary>
        void ChildViewButton_Click(object sender, EventArgs e)
        {
            var view = sender as Button;
            var ParGrPos = System.Convert.ToInt32(view.Tag);

            bool temp = TrignoGlobal.Singleton.Instance.SensorList[ParGrPos].IsSelected;
            Console.WriteLine("Before bool from singleton is {0}", TrignoGlobal.Singleton.Instance.SensorList[ParGrPos].IsSelected);
            Console.WriteLine("Before bool from temp is {0}", temp);
            temp = !temp;
            Console.WriteLine("After bool from temp is {0}", temp);
            Console.WriteLine("After bool from singleton is {0}", TrignoGlobal.Singleton.Instance.SensorList[ParGrPos].IsSelected);

            Console.WriteLine("click child view in {0} parent View", ParGrPos);
        }

        void TempView_Click(object sender, EventArgs e)
        {
            Console.WriteLine("clicking in child now");
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }

        public override long GetGroupId(int groupPosition)
        {
            return 0;
        }

        /// <summary>
        /// Together with GetGroupType this gives every group its own view type. Android then hands
        /// GetGroupView a convertView only from the same position; for example, group 2 only ever
        /// gets back the view whose image views are tagged 2.
        /// </summary>
        public override int GroupTypeCount
        {
            get
            {
                return GroupCount;
            }
        }

        public override int GetGroupType(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View groupView = convertView;
            SensorItem sensorItem = mGroupItem[groupPosition];

            // Captured on the first call so TempImageButton_Click can expand and collapse groups;
            // that handler depends on a group view having been built first.
            if (mExpandableListView == null)
                mExpandableListView = parent as ExpandableListView;

            // Binding happens only on first inflation. A recycled view is returned as is, so its
            // text and images show the SensorItem as it was then.
            if (groupView == null)
            {
                Log.Info(PositionTag, "holder is null, groupPosition is " + groupPosition);
                int testParent = 0;

                if (testParent == 0)
                {
                    groupView = mMainActivty.LayoutInflater.Inflate(Resource.Layout.expandablelist_group, null);
                    ImageView testDetails = groupView.FindViewById<ImageView>(Resource.Id.ElpGrp_ImgBtn);
                    testDetails.Click += TempImageButton_Click;

                    ImageView sensorImgView = groupView.FindViewById<ImageView>(Resource.Id.ElpGrp_SenImgView);
                    sensorImgView.Click += TempSensorImageView_Click;

                    // This position is what every group click handler converts back with
                    // Convert.ToInt32.
                    sensorImgView.Tag = groupPosition;
                    testDetails.Tag = groupPosition;



                }
                else
                {
                    groupView = mMainActivty.LayoutInflater.Inflate(Resource.Layout.ParameterSetList, null);
                    Button buttonClick = groupView.FindViewById<Button>(Resource.Id.ButtonSenSetting);
                    buttonClick.Click += ButtonSensorDetail_Click;
                    buttonClick.Text = mGroupItem[groupPosition].ButtonText;
                    buttonClick.Tag = groupPosition;
                }


                // Runs for the layout chosen above, which has to contain HoldText__ and the three
                // image views, or FindViewById returns null here.
                TextView txtView = groupView.FindViewById<TextView>(Resource.Id.HoldText__);

                txtView.Text = sensorItem.ButtonText;

                ImageView WorkView = groupView.FindViewById<ImageView>(Resource.Id.ElpGrp_WorkImgView);
                ImageView TaskView = groupView.FindViewById<ImageView>(Resource.Id.ElpGrp_TaskImgView);
                ImageView SensorViews = groupView.FindViewById<ImageView>(Resource.Id.ElpGrp_SenImgView);

                WorkView.SetImageResource(sensorItem.BatteryImageResourceId);
                TaskView.SetImageResource(sensorItem.SignalImageResourceId);
                SensorViews.SetImageResource(sensorItem.SensorImageResourceId);
               

                // Only newly inflated views are appended, so each group is added once.
                mGroupViews.Add(groupView);
            }

            return groupView;

        }

        /// <summary>
        /// The image and the flag change together. A selected sensor shows SensorImageUnselected
        /// and becomes unselected, and an unselected one shows SensorImageSelected and becomes
        /// selected.
        /// </summary>
        void TempSensorImageView_Click(object sender, EventArgs e)
        {
            Console.WriteLine("click button in parent View now ");
            var view = sender as ImageView;
            var Par_Grp_Pos = System.Convert.ToInt32(view.Tag);
            var thisView = mGroupViews[Par_Grp_Pos];
            // change the bool in singleton first
            if (TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected)
            {
                
                view.SetImageResource(Resource.Drawable.SensorImageUnselected);

                TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected = !TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected;


            }
            else
            {
              
                view.SetImageResource(Resource.Drawable.SensorImageSelected);
                TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected = !TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected;
            }
        }

        void TempImageButton_Click(object sender, EventArgs e)
        {
            Console.WriteLine("click button in parent View now ");
            var view = sender as ImageView;
            var Par_Grp_Pos = System.Convert.ToInt32(view.Tag);
            var thisView = mGroupViews[Par_Grp_Pos];

            // Follows the list view's own expanded state. A group that is open collapses and shows
            // ExpandBtnFolded, and a group that is closed expands and shows ExpandBtnUnFold.
            if (mExpandableListView.IsGroupExpanded(Par_Grp_Pos))
            {
                Console.WriteLine("Detect Expansion is Parent Index {0}", Par_Grp_Pos);
                Console.WriteLine("Collapse Group Now");
                // change image.
                mExpandableListView.CollapseGroup(Par_Grp_Pos);
                view.SetImageResource(Resource.Drawable.ExpandBtnFolded);

            }
            else
            {
                Console.WriteLine("Expanding Group Now");
                // change image.
                mExpandableListView.ExpandGroup(Par_Grp_Pos);
                view.SetImageResource(Resource.Drawable.ExpandBtnUnFold);

            }
        }




        /// <summary>
        /// Subscribed only for the ParameterSetList group layout, whose button carries the group
        /// position in Tag.
        /// </summary>
        void ButtonSensorDetail_Click(object sender, EventArgs e)
        {
            Console.WriteLine("click button in parent View now ");
            // here cast this sender object into button, inorder to access properties.
            // and use the view.Tag to find out the actual group position

            var view = sender as Button;

            // as we set buttonClick.Tag = groupPosition when we create the group view
            // we use that tag to retrieve that groupPosition and find its
            // View

            var Par_Grp_Pos = System.Convert.ToInt32(view.Tag);
            var thisView = mGroupViews[Par_Grp_Pos];
            // The colour follows the state before the flip. A selected sensor gets selectblue and
            // then has IsSelected set to false, while an unselected one gets cancelblue and
            // becomes true. The colour goes on the stored group row, not on the button.
            if (TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected)
            {
                
                // ContextCompat resolves the colour resource to a packed ARGB int, which the Color
                // constructor wraps.
                int SelectblueColor = ContextCompat.GetColor(mMainActivty, Resource.Color.selectblue);
                Android.Graphics.Color colorID = new Android.Graphics.Color(SelectblueColor);
                thisView.SetBackgroundColor(colorID);
                TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected = !TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected;


            }
            else
            {
                int CancelBlueColor = ContextCompat.GetColor(mMainActivty, Resource.Color.cancelblue);
                Android.Graphics.Color colorID = new Android.Graphics.Color(CancelBlueColor);
                thisView.SetBackgroundColor(colorID);
                TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected = !TrignoGlobal.Singleton.Instance.SensorList[Par_Grp_Pos].IsSelected;
            }



        }


        /// <summary>
        /// Every child row reports as selectable.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
    }
}
