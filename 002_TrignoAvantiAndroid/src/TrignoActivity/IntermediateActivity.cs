/*
 * Activity base with a support action bar that holds public fields for a Trigno Bluetooth
 * component manager, a transform manager and a pipeline controller, plus a drawer-open flag.
 * OnCreate only calls the base and sets no layout, so nothing here assigns those fields.
 */
using System;

using Android.App;
using Android.OS;

using Android.Support.V7.App;

using DelsysAPI.Contracts;
using DelsysAPI.Pipelines;

namespace TrignoAvantiAndroid.TrignoActivity
{
    [Activity(Label = "IntermediateActivity")]
    public class IntermediateActivity : ActionBarActivity
    {
        /*Comp Manager*/
        public ITrignoBtManager mComponentManager;

        /*Transformer*/
        public ITransformManager mTransformManager;

        /*controller*/
        public PipelineController mPipelineController;

        public Boolean IsDrawerOpenFlag { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
    }
}
