/*
 * Names the stages of an MVC flow: idle, recording, calculating, preparing and finished, with
 * default values 0 to 4.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Exception = System.Exception;

namespace TrignoAvantiAndroid.TrignoLayout
{
    public enum MVCState
    {
        Idle,
        Record,
        Calculate,
        Prepare, 
        Finish
    }
}
