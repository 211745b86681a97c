namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// In the whole-recording SummaryModel constructor, Absolute gives DateTime X values and
    /// Relative gives seconds from the start.
    /// </summary>
    public enum TimeRangeType { Absolute, Relative }
}
