/*
 * Contract for fragments that can relink a sensor and carry an mMvcFlag state flag; the meaning of
 * both is left to implementers.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using TrignoAvantiAndroid.RealTimeFragments;
using TrignoAvantiAndroid.TrignoLayout;
using Android.Content.Res;
using Android.Support.V4.Content;
using DelsysAPI.Transforms;


namespace TrignoAvantiAndroid.TrignoInterface
{
    internal interface IMvcFragment
    {
        void RelinkSensor();
        bool mMvcFlag { get; set; }

    }
}
