// Stand-in for Syncfusion.SfRadialMenu.Android (SfRadialMenu, SfRadialMenuItem): plain views keeping their items,
// centre button, colours and sizes. A user's tap on an item is SfRadialMenuItem.PerformTap.
using System;
using System.Collections.ObjectModel;
using Android.Content;
using Android.Views;

namespace Syncfusion.SfRadialMenu.Android
{
    public partial class SfRadialMenu : ViewGroup
    {
        public SfRadialMenu(Context context) : base(context)
        {
            Items = new ObservableCollection<SfRadialMenuItem>();
        }

        public ObservableCollection<SfRadialMenuItem> Items { get; }

        public View CenterButtonView { get; set; }

        public global::Android.Graphics.Color RimColor { get; set; }

        public global::Android.Graphics.Color OuterRimColor { get; set; }

        public global::Android.Graphics.Color SelectionColor { get; set; }

        public global::Android.Graphics.Color CenterButtonBackground { get; set; }

        public double CenterButtonRadius { get; set; }

        public double RimRadius { get; set; }

        public bool IsDragEnabled { get; set; }

        public bool EnableCenterButtonAnimation { get; set; }

        public bool EnableRotation { get; set; }

        /// <summary>
        /// Where the menu sits in its container.
        /// </summary>
        public global::Android.Graphics.Point Point { get; set; }
    }

    public partial class SfRadialMenuItem : View
    {
        public SfRadialMenuItem(Context context) : base(context)
        {
        }

        /// <summary>
        /// The view the item shows.
        /// </summary>
        public View View { get; set; }

        public double ItemWidth { get; set; }

        public double ItemHeight { get; set; }

        public event EventHandler<RadialMenuItemTappedEventArgs> ItemTapped;

        /// <summary>
        /// What a user's tap on this item does: raises ItemTapped.
        /// </summary>
        public void PerformTap()
        {
            ItemTapped?.Invoke(this, new RadialMenuItemTappedEventArgs());
        }
    }

    public partial class RadialMenuItemTappedEventArgs : EventArgs
    {
    }
}
