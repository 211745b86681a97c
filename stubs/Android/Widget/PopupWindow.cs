// Stand-in for the Android host's Android.Widget.PopupWindow: the app implements its dismiss listener.
namespace Android.Widget
{
    public partial class PopupWindow : Java.Lang.Object
    {
        public partial interface IOnDismissListener
        {
            void OnDismiss();
        }
    }
}
