// Stand-in for the Android host's Android.Views.Animations and Android.Views.InputMethods: animations are a
// renderer's job (they keep their resource id); the input method manager keeps no keyboard.
namespace Android.Views.Animations
{
    public partial class Animation : Java.Lang.Object
    {
        internal Animation(int resourceId)
        {
            ResourceId = resourceId;
        }

        internal int ResourceId { get; }
    }

    public static partial class AnimationUtils
    {
        public static Animation LoadAnimation(Android.Content.Context context, int id)
        {
            return new Animation(id);
        }
    }

    public partial class AccelerateDecelerateInterpolator : Java.Lang.Object
    {
    }
}

namespace Android.Views.InputMethods
{
    public partial class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }

        // There is no soft keyboard to show.
        public bool ShowSoftInput(View view, int flags)
        {
            return false;
        }
    }
}
