/*
 * Shows SensorItem entries in a plain list, each row with battery, signal and sensor images and a
 * detail button. Rows are built once per position and kept in mViewList. The detail button can
 * then recolour its row and flip the matching IsSelected flag in Singleton.Instance.SensorList,
 * whose indices must line up with items.
 */
using System;
using System.Collections.Generic;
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
using TrignoAvantiAndroid.TrignoGlobal;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class SensorListAdapter:BaseAdapter<SensorItem>
    {
        List<SensorItem> items;
        Activity context;
        ViewGroup mViewGroup;
        List<View> mViewList = new List<View>();
        public SensorListAdapter(Activity context, List<SensorItem> items)
            : base()
        {
            this.context = context;
            this.items = items;
            
        }
        public override SensorItem this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Every position is its own view type, so the list offers as convertView only a row built
        /// earlier for that same position. GetView relies on this to fill a row only when it is
        /// first inflated.
        /// </summary>
        public override int ViewTypeCount
        {
            get { return Count; }
        }
        public override int GetItemViewType(int position)
        {
           return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SensorItem item = items[position];
            View view = convertView;
            if(mViewGroup==null)
            {
                mViewGroup = parent;
            }
            // Data is bound only here. A returned convertView is taken to already show this
            // position, so later changes to an item's images or button text are not redrawn.
            if (view == null) // only need to load resource once
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.SensorItemLayout,null);
                view.FindViewById<ImageView>(Resource.Id.BatteryImageView).SetImageResource(item.BatteryImageResourceId);
                view.FindViewById<ImageView>(Resource.Id.SignalIntensityImageView).SetImageResource(item.SignalImageResourceId);
                view.FindViewById<ImageView>(Resource.Id.SensorImageView).SetImageResource(item.SensorImageResourceId);
                view.Tag = position;

                //ButtonDetail event
                Button mButton = view.FindViewById<Button>(Resource.Id.SensorDetailButton);
                // The button's tag is the row position; ButtonSensorDetail_Click uses it to index
                // both mViewList and SensorList.
                mButton.Tag = position;       //position is index in mList(item mlist).
                mButton.Click += ButtonSensorDetail_Click;
                mButton.Text = item.ButtonText;

                //ImageView Event
                ImageView  mImageView = view.FindViewById<ImageView>(Resource.Id.SensorImageView);
                mImageView.Tag = position;
                mImageView.Click += SensorImageView_Click;
                // Padding with nulls lets positions be inflated in any order; inflating position 2
                // first gives [null, null, row 2].
                while (mViewList.Count <= position)
                {
                    mViewList.Add(null);
                }
                mViewList[position] = view;
            }
            return view;

        }
        private void SensorImageView_Click(object sender, EventArgs e)
        {
            ImageView mImageView = (ImageView)sender;



            Console.WriteLine("Sensor ImageView in the list view now, index is {0}", mImageView.Tag);

            // The toast shows the position stored in the image's tag.
            string detail = "index is " + mImageView.Tag;

            Toast.MakeText(context, detail, ToastLength.Long).Show();
        }

        
        private void ButtonSensorDetail_Click(object sender, EventArgs e)
        {
            Button mButton = (Button)sender;
            int index = Convert.ToInt32(mButton.Tag);
            View view = mViewList[index];
            // The colour depends on the state before the flip: a selected sensor gets
            // FourthGreenBackground and becomes unselected; an unselected one gets
            // ThirdGreenBackground and becomes selected.
            if (Singleton.Instance.SensorList[index].IsSelected)
            {
                //BackGround Style
                int tempColor = ContextCompat.GetColor(context, Resource.Color.FourthGreenBackground);
                Color mColor = new Color(tempColor);
                view.SetBackgroundColor(mColor);
                Singleton.Instance.SensorList[index].IsSelected = !Singleton.Instance.SensorList[index].IsSelected;
            }
            else
            {
                //BackGround Style
                int tempColor = ContextCompat.GetColor(context, Resource.Color.ThirdGreenBackground);
                Color mColor = new Color(tempColor);
                view.SetBackgroundColor(mColor);
                Singleton.Instance.SensorList[index].IsSelected = !Singleton.Instance.SensorList[index].IsSelected;

            }

            Console.WriteLine("click button in the list view now, index is {0}", mButton.Tag);
        }
    }
}
