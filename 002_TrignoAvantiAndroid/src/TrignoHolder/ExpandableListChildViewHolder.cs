/*
 * Bundles the views of one sensor row as settable properties: two header and detail text pairs,
 * plus an info and an identify image button. The instance is a Java.Lang.Object so Android code
 * can hold it.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace TrignoAvantiAndroid.TrignoHolder
{
    class ExpandableListChildViewHolder : Java.Lang.Object
    {
        public TextView SensorHeader1TextView { get; set; }
        public TextView SensorDetail1TextView { get; set; }
        public TextView SensorHeader2TextView { get; set; }
        public TextView SensorDetail2TextView { get; set; }
        public ImageButton InfoButton { get; set; }
        public ImageButton IdentifyButton { get; set; }
    }
}
