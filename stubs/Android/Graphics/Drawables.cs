// Stand-in for the Android host's Android.Graphics.Drawables: Drawable and ColorDrawable keep what they are given.
namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        public int Alpha { get; set; } = 255;
    }

    public partial class ColorDrawable : Drawable
    {
        private readonly Color mColor;

        public ColorDrawable(Color color)
        {
            mColor = color;
        }
    }
}
