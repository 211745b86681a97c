using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoSensor
{
    /// <summary>
    /// Binds a caller-owned list of sensors to a list view; the list is held by reference, so
    /// changes to it show after NotifyDataSetChanged.
    /// </summary>
    public class SensorCustomAdapter : BaseAdapter<SensorItem>
    {
        private Context mContext;
        private List<SensorItem> _broadcastSensors;

        public SensorCustomAdapter(Context context, List<SensorItem> broadcastSensors)
        {
            mContext = context;
            _broadcastSensors = broadcastSensors;
        }

        /// <summary>
        /// Gets each Item's position.
        /// </summary>
        /// <returns>The item's id.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            // Ids come from the Guid hash, so two sensors can share an id; the list view relies on
            // ids only loosely here.
            return this._broadcastSensors[position].SensorID.GetHashCode();
        }

        /// <summary>
        /// Getter that returns our list of Broadcast Sensors in this adapter
        /// </summary>
        public List<SensorItem> BroadcastSensors
        {
            get { return _broadcastSensors; }
        }

        /// <summary>
        /// Gets the item of a particual position
        /// </summary>
        /// <value>The item.</value>
        public override SensorItem this[int position]
        {
            get { return this._broadcastSensors[position]; }
        }

        /// <summary>
        /// Gets the number of items in this list
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get { return this._broadcastSensors.Count; }
        }

        /// <summary>
        /// Method for recyclying/inflating the view of our list
        /// </summary>
        /// <returns>The view.</returns>
        /// <param name="position">Position.</param>
        /// <param name="convertView">Convert view.</param>
        /// <param name="parent">Parent.</param>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            // Recycled rows keep their old views, so every field below is reset on each call to
            // avoid showing a previous sensor's text or image.
            if (view == null) // no view to re-use, inflate it
            {
                view = LayoutInflater.From(mContext).Inflate(Resource.Layout.TrignoSensorItemT, parent, false);
            }

            var sensorTitle = view.FindViewById<TextView>(Resource.Id.sensortitle);
            sensorTitle.Text = _broadcastSensors[position].SensorTitle;

            var sensorDetail = view.FindViewById<TextView>(Resource.Id.sensordetail);
            sensorDetail.Text = _broadcastSensors[position].SensorDetail;

            var sensorImg = view.FindViewById<ImageView>(Resource.Id.sensorimg);
            int imageResource = _broadcastSensors[position].SensorImageResourceId;
            sensorImg.SetImageResource(imageResource);

            return view;
        }
    }
}
