// Stand-in for Com.Syncfusion.Sfbusyindicator.SfBusyIndicator: a plain view keeping its busy state, animation,
// title and text style. Nothing is drawn.
using Android.Content;
using Android.Graphics;
using Android.Views;
using Com.Syncfusion.Sfbusyindicator.Enums;

namespace Com.Syncfusion.Sfbusyindicator
{
    public partial class SfBusyIndicator : View
    {
        public SfBusyIndicator(Context context) : base(context)
        {
        }

        public bool IsBusy { get; set; }

        public AnimationTypes AnimationType { get; set; }

        public Color TextColor { get; set; }

        /// <summary>
        /// Length of one animation cycle in milliseconds.
        /// </summary>
        public int Duration { get; set; }

        public string Title { get; set; }

        public Typeface FontFace { get; set; }

        public float TextSize { get; set; }

        public float ViewBoxWidth { get; set; }

        public float ViewBoxHeight { get; set; }
    }
}

namespace Com.Syncfusion.Sfbusyindicator.Enums
{
    public enum AnimationTypes
    {
        Ballspinfadeloader,
        Building,
        Gear,
        HorizontalPulsingBox
    }
}
