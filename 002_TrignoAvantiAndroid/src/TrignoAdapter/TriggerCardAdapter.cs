/*
 * Supplies a four-page pager of card fragments that together edit one TrignoTriggerInfo. Each card
 * receives its position, the activity, the shared info object and this adapter, so it can call
 * NextCard, PrevCard or Close. The adapter only turns those calls into OnCardNext, OnCardPrev and
 * OnCardClose events, so the host decides how pages change. Because every card holds the same info
 * object, an edit on one step is visible on the others.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoEvent;
using TrignoAvantiAndroid.TrignoLayout;
using FragmentPagerAdapter = Android.Support.V4.App.FragmentPagerAdapter;
using VelleRel.TrignoTrigger;

namespace TrignoAvantiAndroid.TrignoAdapter
{
    public class TriggerCardAdapter : FragmentPagerAdapter
    {
        public event EventHandler<CardCloseEventArgs> OnCardClose;
        public event EventHandler<CardPrevEventArgs> OnCardPrev;
        public event EventHandler<CardNextEventArgs> OnCardNext;

        /// <summary>
        /// Fixed page count; GetItem has one case for each of positions 0 to 3.
        /// </summary>
        readonly int _PageNum = 4;
        private TrignoTriggerInfo _TrignoTriggerInfo { set; get; }
        private TopActivity _Activity { set; get; }

        public TriggerCardAdapter(Android.Support.V4.App.FragmentManager fm, TopActivity activity, TrignoTriggerInfo ti)
            : base(fm)
        {
            _TrignoTriggerInfo = ti;
            _Activity = activity;
        }

        public override int Count
        {
            get
            {
                return _PageNum;
            }
        }

        /// <summary>
        /// Called by the pager for each live page after NotifyDataSetChanged: the card refreshes
        /// itself through Update, and the base result keeps the existing fragment in place instead
        /// of re-creating it.
        /// </summary>
        public override int GetItemPosition(Java.Lang.Object objectValue)
        {
            var fragment = (CardFragment)objectValue;
            if (fragment != null)
            {
                fragment.Update();
            }

            return base.GetItemPosition(objectValue);
        }



        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            return base.InstantiateItem(container, position);
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            Android.Support.V4.App.Fragment ret = null;
            // Any position outside 0 to 3 returns null.
            switch (position)
            {
                case 0:
                    ret = new CardSensor(position, _Activity, _TrignoTriggerInfo, this);
                    break;
                case 1:
                    ret = new CardTrigger(position, _Activity, _TrignoTriggerInfo, this);
                    break;
                case 2:
                    ret = new CardChannel(position, _Activity, _TrignoTriggerInfo, this);
                    break;
                case 3:
                    ret = new CardThreshold(position, _Activity, _TrignoTriggerInfo, this);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// With no subscriber this does nothing.
        /// </summary>
        public void NextCard(int pos)
        {
            OnCardNext?.Invoke(this, new CardNextEventArgs(pos));
        }
        public void PrevCard(int pos)
        {
            OnCardPrev?.Invoke(this, new CardPrevEventArgs(pos));
        }




        /// <summary>
        /// Titles are 1-based: position 0 shows Step 1 and position 3 shows Step 4.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String("Step " + (position + 1));
        }



        public void Close()
        {
            OnCardClose?.Invoke(this, new CardCloseEventArgs());
        }

    }
}
