/*
 * A plain fragment whose view is the inflated Layout_ExpandableChild layout, with no behaviour of
 * its own.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace TrignoAvantiAndroid.TrignoFragment {
    public class ExpandableChildFragment : Fragment {
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // Passes false so the fragment manager, not the inflater, attaches the view to the
            // container.
            var view = inflater.Inflate(Resource.Layout.Layout_ExpandableChild, container, false);


            return view;
        }

    }
}
