// Stand-in host machinery: the dialogs and popup menus on the screen, newest last.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Android.Host
{
    internal static class DialogHost
    {
        private static readonly List<Dialog> sDialogs = new List<Dialog>();
        private static readonly List<global::Android.Widget.PopupMenu> sPopups = new List<global::Android.Widget.PopupMenu>();

        internal static List<Dialog> Dialogs
        {
            get
            {
                lock (sDialogs)
                {
                    return new List<Dialog>(sDialogs);
                }
            }
        }

        internal static List<global::Android.Widget.PopupMenu> Popups
        {
            get
            {
                lock (sPopups)
                {
                    return new List<global::Android.Widget.PopupMenu>(sPopups);
                }
            }
        }

        internal static void Shown(Dialog dialog)
        {
            lock (sDialogs)
            {
                sDialogs.Remove(dialog);
                sDialogs.Add(dialog);
            }
        }

        internal static void Gone(Dialog dialog)
        {
            lock (sDialogs)
            {
                sDialogs.Remove(dialog);
            }
        }

        internal static void Shown(global::Android.Widget.PopupMenu popup)
        {
            lock (sPopups)
            {
                sPopups.Remove(popup);
                sPopups.Add(popup);
            }
        }

        internal static void Gone(global::Android.Widget.PopupMenu popup)
        {
            lock (sPopups)
            {
                sPopups.Remove(popup);
            }
        }

        // A destroyed activity's windows go with it.
        internal static void DismissOf(Context context)
        {
            foreach (Dialog dialog in Dialogs)
            {
                if (dialog.Context == context)
                {
                    Gone(dialog);
                }
            }
            foreach (global::Android.Widget.PopupMenu popup in Popups)
            {
                if (popup.Context == context)
                {
                    Gone(popup);
                }
            }
        }

        internal static void Clear()
        {
            lock (sDialogs)
            {
                sDialogs.Clear();
            }
            lock (sPopups)
            {
                sPopups.Clear();
            }
        }
    }
}
