// Stand-in for the Android host's Android.Widget.Toast (prints a line to the console) and PopupMenu (a menu
// from the app's Resources/menu; a user's tap on an item is PerformMenuItemClick).
using System;
using Android.Content;
using Android.Host;
using Android.Views;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public partial class Toast : Java.Lang.Object
    {
        private readonly string mText;

        private Toast(string text)
        {
            mText = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text);
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return new Toast(context.GetString(resId));
        }

        public void Show()
        {
            AndroidHost.ShowToast(mText);
        }
    }

    public partial class PopupMenu : Java.Lang.Object
    {
        // The host's popup helper, which the app reaches by reflection to show item icons.
        private readonly PopupHelper mPopup = new PopupHelper();
        private readonly Menu mMenu = new Menu();

        public PopupMenu(Context context, View anchor)
        {
            Context = context;
        }

        internal Context Context { get; }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Inflate(int menuRes)
        {
            new MenuInflater(Context).Inflate(menuRes, mMenu);
        }

        public void Show()
        {
            DialogHost.Shown(this);
        }

        public void Dismiss()
        {
            DialogHost.Gone(this);
            DismissEvent?.Invoke(this, new DismissEventArgs());
        }

        // A user's tap on the item with the id: raises MenuItemClick, then the menu closes.
        public bool PerformMenuItemClick(int itemId)
        {
            MenuItem item = (MenuItem)mMenu.FindItem(itemId);
            if (item == null || !item.IsVisible)
            {
                return false;
            }
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(item));
            Dismiss();
            return true;
        }

        public partial class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }
        }

        public partial class DismissEventArgs : EventArgs
        {
        }

        private sealed class PopupHelper : Java.Lang.Object
        {
            private bool mForceShowIcon;

            private void setForceShowIcon(bool forceShowIcon)
            {
                mForceShowIcon = forceShowIcon;
            }
        }
    }
}
