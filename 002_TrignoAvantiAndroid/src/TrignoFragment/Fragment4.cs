/*
 * Shows a static page: OnCreateView inflates the tai_bodymapfragment layout without attaching it,
 * and the fragment keeps no state or handlers.
 */
using Android.OS;
using Android.Views;
using Android.Support.V4.App;

namespace TrignoAvantiAndroid.TrignoFragment
{
    public class Fragment4 : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.tai_bodymapfragment, container, false);
        }
    }
}
