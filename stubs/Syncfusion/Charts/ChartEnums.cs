// Stand-in for the enumerations of Com.Syncfusion.Charts, with the values the app names.
namespace Com.Syncfusion.Charts
{
    public enum Visibility
    {
        Visible,
        Hidden,
        Invisible
    }

    public enum ChartDock
    {
        Top,
        Bottom,
        Float
    }

    public enum ChartLegendIcon
    {
        SeriesType,
        Circle,
        Pentagon
    }

    public enum ChartLegendOverflowMode
    {
        Scroll,
        Wrap
    }

    public enum LabelPlacement
    {
        OnTicks,
        BetweenTicks
    }

    public enum LabelContent
    {
        YValue,
        Percentage
    }

    public enum CircularSeriesDataMarkerPosition
    {
        Center,
        OuterCenter,
        OutsideExtended
    }

    public enum ConnectorType
    {
        Curve,
        Bezier
    }

    /// <summary>
    /// Only Seconds exists in this stub; the library also defines minutes, hours, days and more.
    /// </summary>
    public enum DateTimeIntervalType
    {
        Seconds
    }
}
