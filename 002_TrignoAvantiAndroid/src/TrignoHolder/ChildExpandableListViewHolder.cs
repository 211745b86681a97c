/*
 * Groups one image view, one text view and one button as settable properties. Deriving from
 * Java.Lang.Object lets Android code hold the instance as a Java object.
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
    class ChildExpandableListViewHolder: Java.Lang.Object
    {
        public ImageView ChildImageView {get; set; }
        public TextView ChildTextView { get; set; }
        public Button ChildButton { get; set; }
    }
}
