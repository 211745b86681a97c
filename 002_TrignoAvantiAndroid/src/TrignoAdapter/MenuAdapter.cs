/*
 * Binds TableItem entries to rows of the TableLayout layout, one row per item, showing each item's
 * heading, subheading and thumbnail image.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoLayout;
using TrignoAvantiAndroid.TrignoSensor;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class MenuAdapter: BaseAdapter<TableItem>
    {
        List<TableItem> items;
        Activity context;
        public MenuAdapter(Activity context, List<TableItem> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }
        public override TableItem this[int position]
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
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            
            TableItem item = items[position];
            View view = convertView;
            if (view == null) // no view to re-use, create new
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.TableLayout,null);
            }
            // Every field is rebound on each call, recycled rows included, so a reused row never
            // keeps the previous item's text or image.
            view.FindViewById<TextView>(Resource.Id.Heading).Text = item.Heading;
            view.FindViewById<TextView>(Resource.Id.SubHeading).Text = item.SubHeading;
            view.FindViewById<ImageView>(Resource.Id.ThumbImage).SetImageResource(item.ImageResourceId);
            return view;
        }
    }
}
