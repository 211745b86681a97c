/*
 * Extends the support drawer toggle so that only drawers whose view Tag is 0 drive the toggle, the
 * action bar title and the host activity's IsDrawerOpenFlag. When that drawer closes, the host's
 * sensor list is refreshed through UpdateSensorList. Drawers with any other tag are ignored by all
 * three callbacks.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using TrignoAvantiAndroid.TrignoActivity;

namespace TrignoAvantiAndroid.TrignoControl
{

    class MyActionBarDrawerToggle : ActionBarDrawerToggle
    {

        TopActivity mHostActivity;
        int mOpenedResource;
        int mClosedResource;


        /// <summary>
        /// The two string resource ids are kept so the title can be switched between them on open
        /// and close.
        /// </summary>
        public MyActionBarDrawerToggle(TopActivity host, DrawerLayout drawerLayout, int openedResource, int closedResource) : base(host, drawerLayout, openedResource, closedResource)
        {
          
            mHostActivity = host;
            mOpenedResource = openedResource;
            mClosedResource = closedResource;

        }

    // 依照 TopActivity 使用的 Drag 做判斷
       public override void OnDrawerOpened(View drawerView)
        {
            // Each drawer view handled here needs an integer Tag, which the cast converts from the
            // Java tag object. Only tag 0 reaches the base, so other drawers leave the toggle icon
            // and the title unchanged.
            int tag = (int)drawerView.Tag;
            if (tag == 0)
            {
                base.OnDrawerOpened(drawerView);
                mHostActivity.SupportActionBar.SetTitle(mOpenedResource);
                mHostActivity.IsDrawerOpenFlag = true;
            }
        }
        
        public override void OnDrawerClosed(View drawerView)
        {

            int tag = (int)drawerView.Tag;
            if (tag == 0)
            {
                base.OnDrawerClosed(drawerView);
                mHostActivity.SupportActionBar.SetTitle(mClosedResource);
                mHostActivity.IsDrawerOpenFlag = false;
                // 一定要重設 MainActivity 中 Sensor List Index，不然亂碼
                mHostActivity.UpdateSensorList();
            }
        }

        public override void OnDrawerSlide(View drawerView, float slideOffset)
        {
            int tag = (int)drawerView.Tag;
            if (tag == 0)
            {
                base.OnDrawerSlide(drawerView, slideOffset);
            }

        }
    }
}
