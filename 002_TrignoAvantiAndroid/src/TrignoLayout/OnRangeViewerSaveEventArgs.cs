/*
 * Event arguments holding the start and end Java dates of a range; both are fixed at construction
 * and exposed read-only. Either may be null, since nothing checks them.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Util;
using TrignoAvantiAndroid.TrignoActivity;
using AndroidColor = Android.Graphics.Color;
namespace TrignoAvantiAndroid.TrignoLayout
{
    public class OnRangeViewerSaveEventArgs : EventArgs
    {
        private Date _StartDate = null;
        private Date _EndDate = null;

        /// <summary>
        /// Stores the given Date references as they are.
        /// </summary>
        public OnRangeViewerSaveEventArgs(Date start, Date end)
        {
            _StartDate = start;
            _EndDate = end;
        }

        public Date StartDate
        {
            get { return _StartDate; }
        }

        public Date EndDate
        {
            get { return _EndDate; }
        }
    }
}
