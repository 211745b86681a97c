using System;
using VelleRel.TrignoAttribute;
using System.ComponentModel;

namespace VelleRel.TrignoTrigger
{
    /// <summary>
    /// Description holds display text. Only Overthreshold and ImpactFilterOverthreshold carry
    /// [Overthreshold]; InclinationOverthreshold does not. Values follow declaration order.
    /// A member given the name of another ("OverThreshold = Overthreshold") is another spelling the
    /// screens use for the same trigger; it carries no Description, so lists and description
    /// look-ups see each trigger once. Spellings sit right after their trigger so the values stay in
    /// ascending order and ToString() gives the trigger's own name.
    /// </summary>
    [Serializable]
    public enum TrignoTriggerType
    {
        [Description("Raw")]
        Raw,
        // Source channels carry the default value: no trigger, the raw stream.
        Normal = Raw,
        Regular = Raw,
        [Description("Threshold")]
        [Overthreshold]
        Overthreshold,
        // A threshold on any channel (RMS, acc or gyro); Magnitude is the RMS level threshold of
        // the cyclic screens.
        OverThreshold = Overthreshold,
        Magnitude = Overthreshold,
        And = Overthreshold,
        EMGWithRMS = Overthreshold,
        [Description("ButterworthLPF")]
        ButterworthLPF,
        ButterworthFilter = ButterworthLPF,
        [Description("Inclination")]
        InclinationFilter,
        Inclination = InclinationFilter,
        [Description("Inclination Threshold")]
        InclinationOverthreshold,
        // Inclination works on the acc channels only.
        InclinationOverTheShold = InclinationOverthreshold,
        Current = InclinationOverthreshold,
        EMGOnly = InclinationOverthreshold,
        [Description("Impact Threshold")]
        [Overthreshold]
        ImpactFilterOverthreshold,
        // Impact works on the motion channels (acc and gyro).
        ImpactOverThreshold = ImpactFilterOverthreshold,
        Or = ImpactFilterOverthreshold,
        RMSOnly = ImpactFilterOverthreshold,
        [Description("Impact")]
        ImpactFilter,
        TimeMin,
        ACCMag,
        AccAmp,
        Behind
    }  
}
