// Stand-in for Com.Syncfusion.Rangenavigator.SfDateTimeRangeNavigator: a plain view keeping its date range,
// its selected window, tooltip settings and its content view. A user's drag of the thumbs is SelectRange.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Com.Syncfusion.Rangenavigator
{
    public enum TooltipDisplayMode
    {
        Thumb
    }

    public partial class SfDateTimeRangeNavigator : ViewGroup
    {
        public delegate void ChangedEventHandler(object sender, RangeChangedEventArgs e);

        public SfDateTimeRangeNavigator(Context context) : base(context)
        {
        }

        public SfDateTimeRangeNavigator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SfDateTimeRangeNavigator(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        public Java.Util.Date Minimum { get; set; }

        public Java.Util.Date Maximum { get; set; }

        public Java.Util.Date ViewRangeStart { get; set; }

        public Java.Util.Date ViewRangeEnd { get; set; }

        public string TooltipFormat { get; set; }

        public TooltipDisplayMode TooltipDisplayMode { get; set; }

        public bool TooltipEnabled { get; set; }

        /// <summary>
        /// The view shown behind the selector (usually a chart); kept as given.
        /// </summary>
        public View Content { get; set; }

        public event ChangedEventHandler RangeChanged;

        /// <summary>
        /// Raised for the minor scale labels the navigator draws. The stand-in draws nothing, so it is not raised.
        /// </summary>
        public event EventHandler<MinorScaleLabelsCreateEventArgs> MinorScaleLabelsCreate;

        /// <summary>
        /// What a user's drag of the two thumbs does: the selected window becomes start..end and RangeChanged
        /// is raised with it.
        /// </summary>
        public void SelectRange(Java.Util.Date start, Java.Util.Date end)
        {
            ViewRangeStart = start;
            ViewRangeEnd = end;
            RangeChanged?.Invoke(this, new RangeChangedEventArgs(start, end));
        }

        /// <summary>
        /// Draws the left thumb's tooltip. The stand-in draws nothing.
        /// </summary>
        protected virtual void DrawLeftTooltip(Canvas canvas, string text, float posX, float posY)
        {
        }

        /// <summary>
        /// Draws the right thumb's tooltip. The stand-in draws nothing.
        /// </summary>
        protected virtual void DrawRightTooltip(Canvas canvas, string text, float posX, float posY)
        {
        }

        public partial class RangeChangedEventArgs : EventArgs
        {
            public RangeChangedEventArgs(Java.Util.Date viewRangeStart, Java.Util.Date viewRangeEnd)
            {
                ViewRangeStart = viewRangeStart;
                ViewRangeEnd = viewRangeEnd;
            }

            public Java.Util.Date ViewRangeStart { get; }

            public Java.Util.Date ViewRangeEnd { get; }
        }

        public partial class MinorScaleLabelsCreateEventArgs : EventArgs
        {
            internal MinorScaleLabelsCreateEventArgs(List<ScaleLabel> minorScaleLabels)
            {
                MinorScaleLabels = minorScaleLabels;
            }

            public List<ScaleLabel> MinorScaleLabels { get; }
        }
    }

    public partial class ScaleLabel
    {
        public object LabelContent { get; set; }
    }
}
