// Stand-in for the Android host's Android.Widget ImageView and ImageButton: they keep the image they are given.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        private int mImageResource;
        private ScaleType mScaleType;

        // Images are kept as resource ids; no drawable is made from them.
        public Android.Graphics.Drawables.Drawable Drawable { get; }

        public void SetImageResource(int resId)
        {
            mImageResource = resId;
        }

        public void SetScaleType(ScaleType scaleType)
        {
            mScaleType = scaleType;
        }

        public enum ScaleType
        {
            CenterInside,
            FitXy
        }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
