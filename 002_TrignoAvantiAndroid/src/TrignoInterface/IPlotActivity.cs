/*
 * Exposes an activity's drawer-open flag and its Delsys component, transform and pipeline managers
 * as settable properties.
 */
using DelsysAPI.Pipelines;
using DelsysAPI.Contracts;

namespace TrignoAvantiAndroid.TrignoInterface
{
    interface IPlotActivity
    {
        bool IsDrawerOpenFlag { set; get; }
        ITrignoBtManager ComponentManager { set; get; }
        ITransformManager TransformManager { set; get; }
        PipelineController PipelineController { set; get; }
    }

}
