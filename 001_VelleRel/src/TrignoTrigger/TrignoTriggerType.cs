using System;
using VelleRel.TrignoAttribute;
using System.ComponentModel;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Description holds display text. Only Overthreshold and ImpactFilterOverthreshold carry
    /// [Overthreshold]; InclinationOverthreshold does not. Values follow declaration order.
    /// </summary>
    [Serializable]
    public enum TrignoTriggerType
    {
        [Description("Raw")]
        Raw,
        [Description("Threshold")]
        [Overthreshold]
        Overthreshold,
        [Description("ButterworthLPF")]
        ButterworthLPF,
        [Description("Inclination")]
        InclinationFilter,
        [Description("Inclination Threshold")]
        InclinationOverthreshold,
        [Description("Impact Threshold")]
        [Overthreshold]
        ImpactFilterOverthreshold,
        [Description("Impact")]
        ImpactFilter
    }  
}
