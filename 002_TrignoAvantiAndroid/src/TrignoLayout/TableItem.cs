/*
 * Holds one row's data: a heading, a subheading and an integer image resource id, all settable.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TrignoAvantiAndroid.TrignoLayout
{
     class TableItem
    {
        public string Heading { get; set; }
        public string SubHeading { get; set; }
        public System.Int32 ImageResourceId { get; set; }
    }
}
