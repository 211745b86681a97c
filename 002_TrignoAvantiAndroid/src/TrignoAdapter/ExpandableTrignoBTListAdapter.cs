/*
 * Drives an expandable list of Trigno BT sensors. Each group row shows one SensorItem from
 * mGroupItem with its logo, name, mode, battery, signal and selection checkbox, and each group has
 * a single child row with Info and Identify buttons. Selection flags live in
 * Singleton.Instance.SensorList, which handlers index with the same positions as mGroupItem, so
 * the two lists must stay aligned. Handlers that change a sensor first refuse when TopActivity
 * reports a running task or blocks setting changes, then disarm pipeline 0 if it is armed or
 * streaming. Dialog save events write their results back into the group views cached in
 * mGroupViews.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoSensor;
using Android.Support.V7.App;
using Android.Graphics;
using Android.Support.V4.Content;
using TrignoAvantiAndroid.TrignoHolder;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoGlobal;
using DelsysAPI.Components.TrignoBT;
using System.Text.RegularExpressions;
using DelsysAPI.Contracts;
using DelsysAPI.Pipelines;
using Android.Util;
using Android.Content.Res;
using TrignoAvantiAndroid.TrignoActivity;


namespace TrignoAvantiAndroid.TrignoAdapter
{
    class ExpandableTrignoBTListAdapter:BaseExpandableListAdapter
    {
        Activity mMainActivty;
        Android.Support.V4.App.Fragment mFragment;
        /// <summary>
        /// Taken from the parent of the first GetGroupView call; ExpandArea_Click depends on it.
        /// </summary>
        ExpandableListView mExpandableListView;
        List<SensorItem> mGroupItem = new List<SensorItem>();
        /// <summary>
        /// Group views stored at the group position they were last bound to; handlers index this
        /// list by group position.
        /// </summary>
        List<View> mGroupViews = new List<View>();
        /// <summary>
        /// Performs the select, deselect, identify and idle requests; each call reports success as
        /// a bool.
        /// </summary>
        ITrignoBtManager mComponentManager;
        EventHandler<DialogClickEventArgs> mIdentifyDialogClick;

        //other variables
        ImageView sensorLogo;
        /// <summary>
        /// In the shown code this is used only as the log tag in GetGroupView.
        /// </summary>
        string PositionTag = "Position";   //tag to locate group item index in expandablelist view


        
        public ExpandableTrignoBTListAdapter(Activity context, Android.Support.V4.App.Fragment fragment, List<SensorItem> parents, ITrignoBtManager manager)
        {
            this.mMainActivty = context;
            this.mFragment = fragment;
            this.mGroupItem = parents;
            this.mComponentManager = manager;
        }

        
        private void OnIdentifyDialogClicked(object sender, DialogClickEventArgs args)
        {
            // Writes the index of the clicked dialog button to the console.
            Console.WriteLine("Clicked Identify Tag:{0}", args.Which);
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

       
        #region --Group member override method

        public override int GroupCount
        {
            get { return mGroupItem.Count; }
        }

        public override bool HasStableIds
        {
            get { return false; }
        }

        /// <summary>
        /// No child objects are exposed; GetChildView builds the child row straight from
        /// mGroupItem.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        /// <summary>
        /// Each group has exactly one child row, the Info/Identify button bar, so childPosition is
        /// always 0.
        /// </summary>
        public override int GetChildrenCount(int groupPosition)
        {
            return 1;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        /// <summary>
        /// One view type for all groups, so convertView may be a view built for any position;
        /// GetGroupView rebinds every view it returns.
        /// </summary>
        public override int GroupTypeCount
        {
            get { return 1; }
        }

        public override int GetGroupType(int groupPosition)
        {
            return 0;
        }
        
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            ExpandableListChildViewHolder holder = null;
            View view = convertView;
            // A recycled view is reused only if its Tag holds a child holder; any other view is
            // replaced by a fresh inflate.
            if (view != null)
            {
                holder = view.Tag as ExpandableListChildViewHolder;
            }
            
           
            //Declare expandable's child view's innner objects
            if (holder == null)
            {
                holder = new ExpandableListChildViewHolder();

                view = mMainActivty.LayoutInflater.Inflate(Resource.Layout.EtrignoBTSensorParameterRightLayout, null);

                //Identify Button
                holder.InfoButton = view.FindViewById<ImageButton>(Resource.Id.InfoButton);
                holder.IdentifyButton = view.FindViewById<ImageButton>(Resource.Id.IdentifyButton);
                // Handlers are subscribed only when a view is inflated, so a recycled child view
                // keeps exactly one subscription per button.
                holder.IdentifyButton.Click += IdentifyButton_Click;
                holder.InfoButton.Click += InfoButton_Click;
                holder.IdentifyButton.Tag = mGroupItem[groupPosition].SensorID.ToString();
                holder.InfoButton.Tag = mGroupItem[groupPosition].SensorID.ToString();
                view.Tag = holder;
            }
            // Tags are rewritten on every call because a recycled child view may come from another
            // group. The click handlers look the sensor up by this SensorID string, not by
            // position.
            holder.IdentifyButton.Tag = mGroupItem[groupPosition].SensorID.ToString();
            holder.InfoButton.Tag = mGroupItem[groupPosition].SensorID.ToString();
            return view;
        }

        private void InfoButton_Click(object sender, EventArgs e)
        {
            
            ImageButton mImageButton = sender as ImageButton;
            // The Guid in the tag is matched against mGroupItem, so the lookup follows whichever
            // group the view was bound to last.
            var tempIndex = Guid.Parse(mImageButton.Tag.ToString());
            SensorItem mSensorItem = mGroupItem[mGroupItem.FindIndex(x => x.SensorID == tempIndex)];
            // Any exception while parsing the sensor fields or building the dialog is caught below
            // and reported with a load-failed toast.
            try
            {
               
                Android.Support.V7.App.AlertDialog.Builder alertbuilder = new Android.Support.V7.App.AlertDialog.Builder(mMainActivty);
                alertbuilder.SetIcon(Resource.Drawable.information);
                alertbuilder.SetTitle(Resource.String.SensorDetail);
                //serial number
                int intSerialNumber = int.Parse(mSensorItem.SerialNumber, System.Globalization.NumberStyles.HexNumber);
                // The serial number is read as hexadecimal and shown in decimal; for example "1A"
                // is shown as 26.
                string sensorSerial = mMainActivty.GetString(Resource.String.SerialNumber) + ": " + intSerialNumber.ToString();
                string sensorType = mMainActivty.GetString(Resource.String.SensorType) + ": " + mSensorItem.SensorType;
                // Takes six characters starting at index 4. A firmware string shorter than ten
                // characters throws here and ends in the catch, so the dialog is not shown.
                string originalFirmware = mSensorItem.FirmwareVersion.Substring(4, 6);
                string firmware = mMainActivty.GetString(Resource.String.Firmware) + ": " + originalFirmware;
                
                // Create List Adapter
                ArrayAdapter<string> arrayAdapter = new ArrayAdapter<string>(mMainActivty, Android.Resource.Layout.SimpleExpandableListItem1);
                arrayAdapter.Add(sensorSerial);
                arrayAdapter.Add(sensorType);
                arrayAdapter.Add(firmware);

                // Create Listview and Set Adapter
                ListView listview = new ListView(mMainActivty);
                listview.Adapter = arrayAdapter;
                alertbuilder.SetView(listview);
                alertbuilder.SetCancelable(true);
                alertbuilder.SetPositiveButton(mMainActivty.GetString(Resource.String.About_Ok), (a, b) => { alertbuilder.Dispose(); });
                Android.Support.V7.App.AlertDialog staticInfoDialog = alertbuilder.Create();
                staticInfoDialog.Show();
            }
            catch
            {
                 Toast.MakeText(mMainActivty, mMainActivty.GetString(Resource.String.Sensor_Load_Failed), ToastLength.Short).Show();
            }
        }
        
        private async void IdentifyButton_Click(object sender, EventArgs e)
        {
            

            TopActivity topActivity = mMainActivty as TopActivity;
            // Identify is refused while a task runs or while setting changes are not allowed; each
            // case shows its own warning toast.
            bool IsTaskAvailable = topActivity.IsTaskRunning;
            if (IsTaskAvailable == true)
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.Warning_Streaming, ToastLength.Long).Show();
                return;
            }
            else if (topActivity.IsChangeSettingAllowed == false)
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.Warning_ChangeSetting, ToastLength.Long).Show();
                return;
            }
            ImageButton mImageButton = sender as ImageButton;
            var temp = Guid.Parse(mImageButton.Tag.ToString());
            SensorItem mSensorItem = mGroupItem[mGroupItem.FindIndex(x => x.SensorID == temp)];
            // The position is looked up as well because the identify dialog and its save event
            // refer to the sensor by its index in mGroupItem.
            int tempIndex = mGroupItem.FindIndex(x => x.SensorID == temp);
            // Pipeline 0 is disarmed first when armed or streaming, and the identify request is
            // sent only after DisarmPipeline completes.
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed ||
                PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Streaming)
            {
                bool finished = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            //Identify Sensor from here
            await IdentifyComponent(mSensorItem);
            // The dialog opens whatever IdentifyComponent returned.
            var transcation = mMainActivty.FragmentManager;
            var tranFragment = transcation.BeginTransaction();
            

            TrignoBTSensorIdentifyDialog IdentifyDialog = new TrignoBTSensorIdentifyDialog(mMainActivty, mGroupItem[tempIndex], tempIndex);
            IdentifyDialog.Cancelable = false;
            IdentifyDialog.Show(tranFragment, "TrignoBT Identify");
            // The save handler is attached after Show; it renames the group row and returns the
            // sensor to idle.
            IdentifyDialog.OnSaveIdentify += IdentifyDialog_OnSaveIdentify;



        }
        /// <summary>
        /// Returns the manager's result unchanged; DeselectComponent and SelectComponent below
        /// follow the same pattern for their requests.
        /// </summary>
        public async Task<bool> IdentifyComponent(SensorItem si)
        {

            if (await mComponentManager.IdentifyComponentAsync(si.Sensor))
            {
                return true;
 
            }
            else
            {
                return false;
            }
        }
        public async Task<bool> DeselectComponent(SensorItem si)
        {
            if (await mComponentManager.DeselectComponentAsync(si.Sensor))
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
        public async Task<bool> SelectComponent(SensorItem si)
        {
            if (await mComponentManager.SelectComponentAsync(si.Sensor))
            {
                return true;
            }
            else 
            {
                return false;
            }
        }
       
        //save alias name and back to idle mode
        private async void IdentifyDialog_OnSaveIdentify(object sender, OnIdentifySaveEventArgs e)
        {
            // A null alias leaves the label unchanged, but the sensor is still sent to idle below.
            if (e.AliasName != null)
            {
                //Async doesn't work since separate thread operation is not allowed in UI . so we don't use async here
                mGroupViews[e.Index].FindViewById<TextView>(Resource.Id.DeviceNameTextView).Text = e.AliasName;
            }

            // e.Index is the position in mGroupItem that the identify dialog was created with, so
            // it also selects the matching cached view above.
            bool toIdle = await mComponentManager.IdleComponentAsync(mGroupItem[e.Index].Sensor);
        }
        //child view
        private async void SettingButton_Click(object sender, EventArgs e)
        {
            TopActivity topActivity = mMainActivty as TopActivity;
            bool IsTaskAvailable = topActivity.IsTaskRunning;
            if (IsTaskAvailable == true)
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.Warning_Streaming, ToastLength.Long).Show();
                return;
            }
            else if (topActivity.IsChangeSettingAllowed == false)
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.Warning_ChangeSetting, ToastLength.Long).Show();
                return;
            }
            ImageButton mSettingButton = sender as ImageButton;
            // This tag must hold the group position as an int, unlike the Guid strings stored on
            // the child buttons.
            int tempIndex = (int)mSettingButton.Tag ;
            Console.WriteLine("click setting button in child view index is {0}", tempIndex);

            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed ||
                PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Streaming)
            {
                bool finished = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }
            //select target component, deselect others if it's selected.
            await DeselectOtherComponents(tempIndex);

            // The dialog opens only after DeselectOtherComponents finishes, at which point the
            // sensor at tempIndex is the only selected entry; if a request fails there, the
            // exception skips the dialog.
            var transcation = mMainActivty.FragmentManager;
            var fragment = transcation.BeginTransaction();

            TrignoBTSensorSettingSimpleDialog settingDialog = new TrignoBTSensorSettingSimpleDialog(mMainActivty, mFragment, mGroupItem[tempIndex].Sensor,mGroupItem[tempIndex] ,mComponentManager, tempIndex);
            settingDialog.Cancelable = false;
            settingDialog.OnSaveSetting += TrignoBtSettingSimpleDialog_OnSaveSetting;
            settingDialog.Show(fragment, "trignoBT setting fragment");
        }

        private void TrignoBtSettingSimpleDialog_OnSaveSetting(object sender, OnSensorSettingSaveEventArgs e)
        {
            // Nothing is updated when Mode is null, even if an alias was given; a non-empty alias
            // is written only together with a mode.
            if (e.Mode != null)
            {
                // Keeps only the text before the first comma and turns ':' and ' ' into
                // non-breaking spaces so the label does not wrap there. For example "A: B, C"
                // becomes "A" plus two non-breaking spaces plus "B".
                mGroupViews[e.Index].FindViewById<TextView>(Resource.Id.SensorModeTextView).Text = 
                    Regex.Split(e.Mode,",")[0].Replace(':', '\u00A0').Replace(' ', '\u00A0');
                if (!String.IsNullOrEmpty(e.AliasName))
                {
                    mGroupViews[e.Index].FindViewById<TextView>(Resource.Id.DeviceNameTextView).Text = e.AliasName;
                }
            }
        }

        /// <summary>
        /// select target selected component and deselect other selected components
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private async Task DeselectOtherComponents(int index)
        {

            // Works on Singleton.Instance.SensorList, so index must match that list. Example with
            // index 1 and states [true, false, false]: entry 0 is deselected, entry 1 is selected,
            // entry 2 is left alone, giving [false, true, false] with IsPreviousSelected [true,
            // false, false].
            for (int i = 0; i < Singleton.Instance.SensorList.Count; ++i)
            {
                if (i == index)
                {
                    // IsPreviousSelected records every sensor's state before this call, the target
                    // included.
                    Singleton.Instance.SensorList[i].IsPreviousSelected = Singleton.Instance.SensorList[i].IsSelected;
                    if (!Singleton.Instance.SensorList[i].IsSelected)
                    {
                        bool success = await SelectComponent(Singleton.Instance.SensorList[i]);
                        Singleton.Instance.SensorList[i].IsSelected = success;
                        if (!success)
                        {
                            // A failed request stops the loop; entries earlier in the list have
                            // already been changed and are not restored.
                            throw new Exception("crazy exception");
                        }
                    }

                }
                else
                {
                    Singleton.Instance.SensorList[i].IsPreviousSelected = Singleton.Instance.SensorList[i].IsSelected;
                    if (Singleton.Instance.SensorList[i].IsSelected)
                    {
                        bool success = await DeselectComponent(Singleton.Instance.SensorList[i]);
                        //if failed to deselect target sensor, reset as IsSelected.
                        Singleton.Instance.SensorList[i].IsSelected = !success;
                        if (!success)
                        {
                            throw new Exception("crazy exception");
                        }
                    }
                }
            }
        }

        #region --group view override method
        
        /// <summary>
        /// A view is built only when convertView is null; every returned view is bound to the
        /// sensor at groupPosition.
        /// </summary>
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            View view = convertView;
            SensorItem mSensorItem = mGroupItem[groupPosition];
            if(mExpandableListView == null)
            {
                // Captured once, because the click handlers receive only the clicked control and
                // need the list itself to expand or collapse groups.
                mExpandableListView = parent as ExpandableListView;
            }
            
            // A view is inflated only when no recycled one is offered; everything below is bound
            // on every call.
            if (view == null)
            {
                //Extract expandable list view's group view's object controls from xml 
                Log.Info(PositionTag, "holder is null, groupPosition is " + groupPosition);
                view = mMainActivty.LayoutInflater.Inflate(Resource.Layout.EtrignoBTSensorItemLayout, null);
            }
                

                #region --set sensor logo by sensortype
                sensorLogo = view.FindViewById<ImageView>(Resource.Id.TrignoBTSensorImageView);
                switch (mSensorItem.SensorType)
                {
                    case "14": //TrignoBT:Goniometer
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoBTGoniometer);
                        break;
                    case "16": //TrignoBT:WaveDigital
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoWaveDigital);
                        break;
                    case "17": //TrignoBT:LowerLeg
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoBTLowerLeg);
                        break;
                    case "18"://TrignoBT:LowerExtremity
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoWaveMuscle);
                        break;
                    case "19"://TrignoBT:UpperExtremity
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoBTUpperExtremity);
                        break;
                    case "20": //TrignoBT Mini
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoBTMiniEmg);
                        break;
                    case "24": //TrignoBT Mini
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoBTMini);
                        break;
                    case "27": //TrignoBT Mini
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoBTMini);
                        break;
                    case "28"://TrignoBT5 sensor
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoWaveMuscle);
                        break;
                    default:
                        sensorLogo.SetImageResource(Resource.Drawable.TrignoBTGoniometer);
                        break;
                }
                #endregion

                #region --set other controls' click event listener to expand or collapse its child view
                LinearLayout mLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.ExpandArea);
                // Handlers are added only to newly inflated views so a recycled view is not
                // subscribed twice. The tags are set on every bind because a recycled view may now
                // show a different group.
                if (convertView == null)
                {
                    mLinearLayout.Click+= ExpandArea_Click;
                }
                mLinearLayout.Tag = groupPosition;

                ImageView IsSelectImageView  = view.FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView);
                if (convertView == null)
                {
                    IsSelectImageView.Click += CheckArea_Click ;
                }
                IsSelectImageView.Tag = groupPosition;
                #endregion

                #region --preset text and visual effect in current group item.
                TextView deviceNameTextView = view.FindViewById<TextView>(Resource.Id.DeviceNameTextView);
                // Same first-segment and non-breaking-space formatting as in
                // TrignoBtSettingSimpleDialog_OnSaveSetting.
                string parsed = Regex.Split(mSensorItem.SensorMode, ",")[0].Replace(':', '\u00A0').Replace(' ', '\u00A0');
                view.FindViewById<TextView>(Resource.Id.SensorModeTextView).Text = parsed;
                // An alias takes precedence over the sensor name.
                if (mSensorItem.AliasName != null)
                {
                    deviceNameTextView.Text = mSensorItem.AliasName;
                }
                else
                {
                    deviceNameTextView.Text = mSensorItem.SensorName;
                }
                view.FindViewById<ImageView>(Resource.Id.BatteryImageView).SetImageResource(mSensorItem.BatteryImageResourceId);
                view.FindViewById<ImageView>(Resource.Id.SignalIntensityImageView).SetImageResource(mSensorItem.SignalImageResourceId);
                // The checkbox reflects SensorList at the same position, not a field of
                // mSensorItem.
                if (Singleton.Instance.SensorList[groupPosition].IsSelected)
                {
                    view.FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView).SetImageResource(Resource.Drawable.Checked);
                }
                else
                {
                    view.FindViewById<ImageView>(Resource.Id.IsSelctSensorImageView).SetImageResource(Resource.Drawable.Unchecked);
                }
                #endregion
            // Pads the cache up to groupPosition before storing. If the list holds 1 view and
            // groupPosition is 3, this view is added until the count is 4. Slots 1 and 2 then hold
            // this view until their own groups are bound.
            while (mGroupViews.Count <= groupPosition)
            {
                mGroupViews.Add(view);
            }
            mGroupViews[groupPosition] = view;
            
            return view;
        }
        

        private async void CheckArea_Click(object sender, EventArgs e)
        {
            Console.WriteLine("click button in parent View now ");
            ImageView mImageView = sender as ImageView;
            // The tag holds the group position set in GetGroupView.
            int groupPossition = System.Convert.ToInt32(mImageView.Tag);
            View view = mGroupViews[groupPossition];
            bool success = false;
            // The sensor is taken from SensorList rather than mGroupItem, so both lists must hold
            // the same sensors in the same order.
            SensorTrignoBt tmpSensor = Singleton.Instance.SensorList[groupPossition].Sensor;

            TopActivity topActivity = mMainActivty as TopActivity;
            bool IsTaskAvailable = topActivity.IsTaskRunning;
            if (IsTaskAvailable == true)
            {
                Toast.MakeText(Android.App.Application.Context, Resource.String.Warning_Streaming, ToastLength.Long).Show();
                return;
            }
            else if (topActivity.IsChangeSettingAllowed == false)
            {
                Toast.MakeText(Android.App.Application.Context, "Please goback to homepage first", ToastLength.Long).Show();
                return;
            }
            if (PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Armed ||
                PipelineController.Instance.PipelineIds[0].CurrentState == Pipeline.ProcessState.Streaming)
            {
                bool finished = await PipelineController.Instance.PipelineIds[0].DisarmPipeline();
            }

            // The checkbox image and IsSelected change only when the manager reports success;
            // after a failed request both stay as they were.
            if (Singleton.Instance.SensorList[groupPossition].IsSelected)
            {
                success = await mComponentManager.DeselectComponentAsync(tmpSensor);
                if (success)
                {
                    mImageView.SetImageResource(Resource.Drawable.Unchecked);
                    Singleton.Instance.SensorList[groupPossition].IsSelected = !Singleton.Instance.SensorList[groupPossition].IsSelected;
                }
            }
            else
            {
                success = await mComponentManager.SelectComponentAsync(tmpSensor);
                if (success)
                {
                    mImageView.SetImageResource(Resource.Drawable.Checked);

                    Singleton.Instance.SensorList[groupPossition].IsSelected = !Singleton.Instance.SensorList[groupPossition].IsSelected;

                }
            }

        }


        private void ExpandArea_Click(object sender, EventArgs e)
        {
            Console.WriteLine("click button in parent View now ");
            var layout = sender as View;
            int groupPossition = System.Convert.ToInt32(layout.Tag);
            View view = mGroupViews[groupPossition];
           


            // Toggles the group's single child row using the list view captured in GetGroupView.
            if (mExpandableListView.IsGroupExpanded(groupPossition))
            {
                Console.WriteLine("Detect Expansion is Parent Index {0}", groupPossition);
                Console.WriteLine("Collapse Group Now");
                mExpandableListView.CollapseGroup(groupPossition);
            }
            else
            {
                Console.WriteLine("Expanding Group Now");
                mExpandableListView.ExpandGroup(groupPossition);
            }

        }

        private void ButtonSensorDetail_Click(object sender, EventArgs e)
        {
            Console.WriteLine("click button in parent View now ");
            Button mButton = sender as Button;
            int groupPossition = System.Convert.ToInt32(mButton.Tag);
            View view = mGroupViews[groupPossition];
            // The colour depends on the state before the flip: a selected sensor gets
            // CheckednotBlueBackground and becomes unselected; an unselected one gets
            // CheckedBlueBackground and becomes selected.
            if (Singleton.Instance.SensorList[groupPossition].IsSelected)
            {
                //BackGround Style
                int tempColor = ContextCompat.GetColor(mMainActivty, Resource.Color.CheckednotBlueBackground);
                Color mColor = new Color(tempColor);
                view.SetBackgroundColor(mColor);
                Singleton.Instance.SensorList[groupPossition].IsSelected = !Singleton.Instance.SensorList[groupPossition].IsSelected;
            }
            else
            {
                //BackGround Style
                int tempColor = ContextCompat.GetColor(mMainActivty, Resource.Color.CheckedBlueBackground);
                Color mColor = new Color(tempColor);
                view.SetBackgroundColor(mColor);
                Singleton.Instance.SensorList[groupPossition].IsSelected = !Singleton.Instance.SensorList[groupPossition].IsSelected;

            }
        }
        #endregion

       
    }
        #endregion

}
