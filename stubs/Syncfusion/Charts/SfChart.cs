// Stand-in for the chart control Com.Syncfusion.Charts.SfChart: a plain view that keeps its title, legend,
// axes, series, behaviours and annotations. Nothing is drawn.
using System;
using System.Collections.ObjectModel;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Com.Syncfusion.Charts
{
    public partial class SfChart : ViewGroup
    {
        private int mSuspendCount;

        public SfChart(Context context) : base(context)
        {
            Init();
        }

        public SfChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            Title = new ChartTitle();
            Legend = new ChartLegend();
            Series = new ChartSeriesCollection();
            Behaviors = new ChartBehaviorCollection();
            Annotations = new ChartAnnotationCollection();
        }

        public ChartTitle Title { get; set; }

        public ChartLegend Legend { get; set; }

        public ChartSeriesCollection Series { get; set; }

        public ChartBehaviorCollection Behaviors { get; set; }

        public ChartAnnotationCollection Annotations { get; set; }

        public ChartAxis PrimaryAxis { get; set; }

        public ChartAxis SecondaryAxis { get; set; }

        /// <summary>
        /// The stub only counts suspend calls and never redraws when they are resumed. In the
        /// library, resuming applies the series changes that were held back while notifications
        /// were suspended.
        /// </summary>
        public void SuspendSeriesNotification()
        {
            mSuspendCount++;
        }

        public void ResumeSeriesNotification()
        {
            // An unmatched resume leaves the count at zero rather than taking it below zero.
            if (mSuspendCount > 0)
            {
                mSuspendCount--;
            }
        }
    }

    public partial class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    public partial class ChartBehaviorCollection : ObservableCollection<ChartBehavior>
    {
    }

    public partial class ChartAnnotationCollection : ObservableCollection<ChartAnnotation>
    {
    }

    public partial class ChartTitle
    {
        private Android.Graphics.Color mTextColor;

        public string Text { get; set; }

        public float TextSize { get; set; }

        public void SetTextColor(Android.Graphics.Color color)
        {
            mTextColor = color;
        }
    }

    public partial class ChartLegend
    {
        public ChartLegend()
        {
            LabelStyle = new ChartLegendLabelStyle();
            Visibility = Visibility.Hidden;
        }

        public Visibility Visibility { get; set; }

        public bool ToggleSeriesVisibility { get; set; }

        public ChartDock DockPosition { get; set; }

        public ChartLegendOverflowMode OverflowMode { get; set; }

        public ChartLegendLabelStyle LabelStyle { get; set; }

        public double OffsetX { get; set; }

        public double OffsetY { get; set; }
    }

    public partial class ChartLegendLabelStyle
    {
        public float TextSize { get; set; }
    }

    public abstract partial class ChartBehavior
    {
    }

    public partial class ChartZoomPanBehavior : ChartBehavior
    {
        public bool SelectionZoomingEnabled { get; set; }

        public float SelectionRectStrokeWidth { get; set; }
    }
}
