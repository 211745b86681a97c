/*
 * Binds a list of header/description pairs to rows of the oneline layout for an Android list view.
 * Each position gets its own view type. A recycled row handed back by the list is therefore the
 * one built for that same position, and its texts are written only when the row is first inflated.
 * Rows are kept in mViewList in the order they are created, and SettingOption just holds the two
 * strings shown.
 */
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Content;
using Android.App;
using Android.Support.V4.Content;
using Android.Util;
using Android.Runtime;
using TrignoAvantiAndroid.TrignoGlobal;
using TrignoAvantiAndroid.TrignoSensor;
using Android.Views.Animations;
using static Android.Views.View;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    public class AppSettingAdapter : BaseAdapter<SettingOption>
    {
        /// <summary>
        /// Backing list read by position; the adapter keeps the caller's list object itself, so
        /// changes to it show only once the list view asks for rows again.
        /// </summary>
        List<SettingOption> items;
        Activity context;
        ViewGroup mViewGroup;
        /// <summary>
        /// Every inflated row, appended in creation order; an index here matches a position only if
        /// rows were first created in position order.
        /// </summary>
        private List<View> mViewList = new List<View>();

        public AppSettingAdapter(Activity context, List<SettingOption> items) 
        {
            this.context = context;
            this.items = items;
        }

        public override SettingOption this[int position] {
            get { return items[position]; }
        }

        public override int Count {
            get { return items.Count; }
        }

        public override long GetItemId(int position) {
            return position;
        }

        /// <summary>
        /// Returning Count as the number of view types pairs with GetItemViewType returning the
        /// position: with three settings there are three types, 0 to 2, and the list view only
        /// recycles a row into a slot with the same type.
        /// </summary>
        public override int ViewTypeCount {
            get { return Count; }
        }

        public override int GetItemViewType(int position) {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SettingOption item = items[position];

            // A non-null convertView already shows this position's texts because of the
            // one-type-per-position scheme, so it is returned untouched.
            var view = convertView; // re-use an existing view, if one is available
            if (mViewGroup == null)  {
                mViewGroup = parent;
            }

            if (view == null)  {// otherwise create a new one
                // Inflated with a null root, so the layout's own root parameters are not applied
                // against the list; the texts are filled once here and the row is recorded in
                // mViewList.
                view = context.LayoutInflater.Inflate(Resource.Layout.oneline, null);
                var headerTextView = view.FindViewById<TextView>(Resource.Id.header_text);
                var descriptionTextView = view.FindViewById<TextView>(Resource.Id.description_text);
                headerTextView.Text = item.Header;
                descriptionTextView.Text = item.Description;
                mViewList.Add(view);
            }

            return view;
        }

        private void SensorImageView_Click(object sender, EventArgs e)
        {
            ImageView imageView = (ImageView)sender;

            System.Console.WriteLine("Sensor ImageView in the list view now, index is {0}", imageView.Tag);
            string toastMessage = "index is {0}" + imageView.Tag;
            Toast.MakeText(context, toastMessage, ToastLength.Long).Show();
        }

        private void ButtonSensorDetail_Click(object sender, EventArgs e)
        {
            Button buttonClick = (Button)sender;
            int index = Convert.ToInt32(buttonClick.Tag);
            View blockView = this.mViewList[index];
            if (Singleton.Instance.SensorList[index].IsSelected == true)
            {
                int StripColor = ContextCompat.GetColor(context, Resource.Color.SensorList_Unselect);
                Android.Graphics.Color viewColor = new Android.Graphics.Color(StripColor);
                blockView.SetBackgroundColor(viewColor);
                Singleton.Instance.SensorList[index].IsSelected = !Singleton.Instance.SensorList[index].IsSelected;
            }
            else
            {
                int StripColor = ContextCompat.GetColor(context, Resource.Color.SensorList_Selected);

                Android.Graphics.Color viewColor = new Android.Graphics.Color(StripColor);
                blockView.SetBackgroundColor(viewColor);
                Singleton.Instance.SensorList[index].IsSelected = !Singleton.Instance.SensorList[index].IsSelected;
            }
            System.Console.WriteLine("click button in the list view now, index is {0}", buttonClick.Tag);
        }
    }

    public class SettingOption
    {
        public string Header { get; set; }
        public string Description { get; set; }

        public SettingOption(string header, string description)
        {
            Header = header;
            Description = description;
        }
    }
}
