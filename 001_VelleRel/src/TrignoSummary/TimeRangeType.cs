namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// In the whole-recording SummaryModel constructor, Absolute gives DateTime X values and
    /// Relative gives seconds from the start. The other names are the spellings the summary
    /// screens use: clock-time ranges are Absolute, seconds are Relative.
    /// </summary>
    public enum TimeRangeType
    {
        Absolute,
        Real = Absolute,
        ClockRange = Absolute,
        Range = Absolute,
        Shown = Absolute,
        FULL = Absolute,
        Relative,
        Second = Relative,
        SecondRange = Relative
    }
}
