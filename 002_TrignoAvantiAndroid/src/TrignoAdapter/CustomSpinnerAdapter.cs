/*
 * Supplies the rows for a spinner whose items are SensorSetting objects. The closed spinner and
 * its drop-down list both go through GetCustomView, which inflates a fresh custom_spinner row on
 * every call and looks up its two text views and image view. The item count and item lookup come
 * from the ArrayAdapter base, which is handed the same list that is kept in mSensorSettingList.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoSensor;
using System.Collections.Generic;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    class CustomSpinnerAdapter : ArrayAdapter<SensorSetting> 
    {
        // Activity instance.
        Activity mMainActivity;
        // List used to populate the spinner.
        List<SensorSetting> mSensorSettingList = new List<SensorSetting>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="txtViewResourceId"></param>
        /// <param name="parents"></param>
        public CustomSpinnerAdapter(Activity context, int txtViewResourceId, List<SensorSetting> parents)
            : base(context, txtViewResourceId, parents)
        {
            // The list is passed to the base and also stored here, so both refer to one list
            // object.
            mMainActivity = context;
            mSensorSettingList = parents;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) {
            return GetCustomView(position, convertView, parent);
        }

        public override View GetView(int position, View convertView, ViewGroup parent) {
            return GetCustomView(position, convertView, parent);
        }

        /// <summary>
        /// Inflates the custom spinner row for the specified position.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="convertView"></param>
        /// <param name="parent"></param>

        public View GetCustomView(int position, View convertView, ViewGroup parent) {

            // convertView is not used, so each call builds a new row; inflating with a null root
            // means the layout's own root parameters are not matched to the parent.
            View row = mMainActivity.LayoutInflater.Inflate(Resource.Layout.custom_spinner, null);
            TextView custom_spinner_text = row.FindViewById<TextView>(Resource.Id.custom_spinner_text);
            TextView custom_spinner_text2 = row.FindViewById<TextView>(Resource.Id.custom_spinner_text2);
            ImageView custom_spinner_image = row.FindViewById<ImageView>(Resource.Id.custom_spinner_image);
            return row;
           
        }
    }
}
