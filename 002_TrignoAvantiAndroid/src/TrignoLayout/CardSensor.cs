/*
 * Shows a card that lets the user pick which sensor acts as the trigger, choosing from the sensors
 * currently marked selected plus a leading "None" entry. Picking an entry writes its ID into the
 * trigger info shared with the base card, and picking a real sensor also advances to the next card
 * through GoNext.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Linq;
using TrignoAvantiAndroid.TrignoActivity;
using TrignoAvantiAndroid.TrignoSensor;
using TrignoAvantiAndroid.Util;

namespace TrignoAvantiAndroid.TrignoLayout
{
    #region CardSensor Fragment Event Class
    internal class CardSensor : CardFragment
    {
        private Spinner _Spinner = null;
        private TextView _LabelTxt = null;

        public CardSensor(int index, TopActivity activity, VelleRel.TrignoTrigger.TrignoTriggerInfo ti, Android.Support.V4.App.FragmentPagerAdapter adapter) : base(index, activity, ti, adapter)
        {

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.CardSensor, container, false);
            _LabelTxt = view.FindViewById<TextView>(Resource.Id.labelTxt);
            _Spinner = view.FindViewById<Spinner>(Resource.Id.spinner2);
            _Spinner.ItemSelected += _Spinner_ItemSelected;
            _LabelTxt.Text = Resources.GetString(Resource.String.msgTrigger_setSensor);
            // Only sensors with IsSelected true are offered; ToList gives a new list, so inserting
            // the placeholder below leaves SensorList unchanged.
            var selSensors = TrignoGlobal.Singleton.Instance.SensorList.Where(x => x.IsSelected == true).ToList();
            
            // This placeholder always sits at position 0, which the selection handler reads as "no
            // trigger sensor".
            SensorItem n = new SensorItem();
            n.AliasName = "None";
            selSensors.Insert(0, n);
            var adapter = new ArrayAdapter(_Activity, Android.Resource.Layout.SimpleSpinnerItem, selSensors);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            _Spinner.Adapter = adapter;
            return view;
        }

        private void _Spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            // Position 0 clears the trigger to Guid.Empty and returns early, so the card does not
            // advance.
            if (e.Position == 0)
            {
                _TrignoTriggerInfo.TriggerSensorID = System.Guid.Empty;
                return;
            }
            SensorItem selSensor = spinner.SelectedItem.Cast<SensorItem>();
            _TrignoTriggerInfo.TriggerSensorID = selSensor.SensorID;
            // The card advances only after a real sensor has been stored.
            GoNext();
        }

        public override void Update()
        {
        }
    }
    #endregion
}
