/*
 * Final wizard card that shows "Trigger Ready" and a Done button. Pressing the button asks the
 * owning adapter to close the card sequence, and the card's Update does nothing.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using DelsysAPI.Components.TrignoBT;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoAdapter;
using VelleRel.TrignoTrigger;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class CardFinal : CardFragment
    {
        TextView _LabelTxt;
        Button _BtnDone;
        public CardFinal(int index, TopActivity activity, TrignoTriggerInfo ti, Android.Support.V4.App.FragmentPagerAdapter adapter)
            :base(index, activity, ti, adapter)
        {
            
        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.card_final, container, false);
            _LabelTxt = view.FindViewById<TextView>(Resource.Id.txtContent);
            _BtnDone = view.FindViewById<Button>(Resource.Id.btn);
            _BtnDone.Click += _BtnDone_Click;
            _LabelTxt.Text = "Trigger Ready";
            // Update is empty in this class, so this call has no effect.
            Update();
            return view;
        }

        private void _BtnDone_Click(object sender, System.EventArgs e)
        {
            // The adapter passed in must be a TriggerCardAdapter, because Close is called on the
            // cast result without a null check.
            var adapter = _Adapter as TriggerCardAdapter;
            adapter.Close();
        }

        public override void Update()
        {
        }
    }
}
