using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoSensor
{
    /// <summary>
    /// Reads the shared motion sensor list on every call instead of a copy, so Count and GetView
    /// always follow that list's current contents.
    /// </summary>
    public class SensorCustomAdapterMotion : BaseAdapter<SensorItem>
    {
        private Context mContext;

        public SensorCustomAdapterMotion(Context context)
        {
            mContext = context;
        }


        /// <summary>
        /// Gets each Item's position.
        /// </summary>
        /// <returns>The item's id.</returns>
        /// <param name="position">Position.</param>
        public override long GetItemId(int position)
        {
            // Same Guid-hash id as the sensor adapter; positions must stay within the shared
            // list's current count.
            return TrignoGlobal.Singleton.Instance.SensorMotionList[position].SensorID.GetHashCode();
        }

        /// <summary>
        /// Gets the item of a particual position
        /// </summary>
        /// <value>The item.</value>
        public override SensorItem this[int position]
        {
            get { return TrignoGlobal.Singleton.Instance.SensorMotionList[position]; }
        }

        /// <summary>
        /// Gets the number of items in this list
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get { return TrignoGlobal.Singleton.Instance.SensorMotionList.Count; }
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
            // Reuses the same row layout as the sensor list but only sets the image, so title and
            // detail keep whatever the layout holds.
            if (view == null) // no view to re-use, inflate it
            {
                view = LayoutInflater.From(mContext).Inflate(Resource.Layout.TrignoSensorItemT, parent, false);
            }

            var sensorImg = view.FindViewById<ImageView>(Resource.Id.sensorimg);
            sensorImg.SetImageResource(TrignoGlobal.Singleton.Instance.SensorMotionList[position].SensorImageResourceId);

            return view;
        }
    }
}
