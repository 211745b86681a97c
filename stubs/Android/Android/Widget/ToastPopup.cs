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

        public IMenu Menu
        {
            get { return mMenu; }
        }

        public MenuInflater MenuInflater
        {
            get { return new MenuInflater(Context); }
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Inflate(int menuRes)
        {
            MenuInflater.Inflate(menuRes, mMenu);
        }

        public void Show()
        {
            DialogHost.Shown(this);
        }

        public void Dismiss()
        {
            DialogHost.Gone(this);
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }

        // A user's tap on the item with the id: raises MenuItemClick, then the menu closes.
        public bool PerformMenuItemClick(int itemId)
        {
            IMenuItem item = mMenu.FindItem(itemId);
            if (item == null || !item.IsVisible)
            {
                return false;
            }
            MenuItemClickEventArgs args = new MenuItemClickEventArgs(true, item);
            MenuItemClick?.Invoke(this, args);
            Dismiss();
            return args.Handled;
        }

        public partial class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        public partial class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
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
