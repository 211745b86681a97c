/*
 * Caches the four views of one expandable-list row; it derives from Java.Lang.Object so it can be
 * stored as an Android view tag.
 */
namespace TrignoAvantiAndroid.TrignoHolder
{
    class ExpandableListViewHolder : Java.Lang.Object
    {
        public Android.Widget.CheckedTextView ParentView { get; set; }
        public Android.Widget.ImageView SensorImageView { get; set; }
        public Android.Widget.ImageView BatteryImageView { get; set; }
        public Android.Widget.Button ButtonSensorDetail { get; set; }
    }
}
