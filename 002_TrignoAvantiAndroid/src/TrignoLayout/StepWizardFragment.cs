/*
 * Declares an empty class whose only member is a parameterless constructor with no body.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using TrignoAvantiAndroid.TrignoActivity;

namespace TrignoAvantiAndroid.TrignoLayout
{
    class StepWizardFragment
    {
        public StepWizardFragment()
        {
            
        }
    }
}
