/*
 * Supplies a four-page step flow of CardStep fragments that all share one TrignoTriggerInfo and
 * hold this adapter. Cards drive the flow through NextCard, PrevCard, UpdateCard and Close. Each
 * of these only raises the matching event, OnCardNext, OnCardPrev, OnCardUpdate or OnCardClose,
 * for the host to handle, and does nothing when no one subscribes. UpdateCard also passes the
 * position and a TrignoTriggerInfo so the host receives the edited settings.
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
    public class TriggerCardStepAdapter : FragmentPagerAdapter
    {
        public event EventHandler<CardCloseEventArgs> OnCardClose;
        public event EventHandler<CardPrevEventArgs> OnCardPrev;
        public event EventHandler<CardNextEventArgs> OnCardNext;
        public event EventHandler<CardUpdateEventArgs> OnCardUpdate;

        /// <summary>
        /// Fixed page count matching the four cases in GetItem.
        /// </summary>
        readonly int _PageNum = 4;
        private TrignoTriggerInfo _TrignoTriggerInfo { set; get; }
        private TopActivity _Activity { set; get; }

        public TriggerCardStepAdapter(Android.Support.V4.App.FragmentManager fm, TopActivity activity, TrignoTriggerInfo ti)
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
        /// Runs for each live page after NotifyDataSetChanged: the card refreshes through Update,
        /// and the base result leaves the fragment where it is rather than rebuilding it.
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
            // Position 0 is the sensor step and 3 the threshold step; any other position returns
            // null.
            switch (position)
            {
                case 0:
                    ret = new CardStepSensor(position, _Activity, _TrignoTriggerInfo, this);
                    break;
                case 1:
                    ret = new CardStepTrigger(position, _Activity, _TrignoTriggerInfo, this);
                    break;
                case 2:
                    ret = new CardStepChannel(position, _Activity, _TrignoTriggerInfo, this);
                    break;
                case 3:
                    ret = new CardStepThreshold(position, _Activity, _TrignoTriggerInfo, this);
                    break;
            }
            return ret;
        }

        public void NextCard(int pos)
        {
            OnCardNext?.Invoke(this, new CardNextEventArgs(pos));
        }

        public void PrevCard(int pos)
        {
            OnCardPrev?.Invoke(this, new CardPrevEventArgs(pos));
        }

        /// <summary>
        /// Hands the card's position and settings to OnCardUpdate subscribers; the adapter keeps no
        /// copy of them.
        /// </summary>
        public void UpdateCard(int pos, TrignoTriggerInfo ti)
        {
            OnCardUpdate?.Invoke(this, new CardUpdateEventArgs(pos,ti));
        }


        /// <summary>
        /// Position 0 is titled Step 1, position 3 Step 4.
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
