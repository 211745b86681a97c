// Stand-in for the Android host's options and popup menus (Android.Views IMenu, IMenuItem, MenuInflater):
// menus keep their items; MenuInflater reads <appdir>/Resources/menu/<name>.xml (item ids, titles, visibility).
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content;
using Android.Host;

namespace Android.Views
{
    public partial interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    public partial interface IMenuItem
    {
        int ItemId { get; }

        Java.Lang.ICharSequence TitleFormatted { get; }

        IMenuItem SetVisible(bool visible);

        IMenuItem SetActionView(View view);
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItem> mItems = new List<MenuItem>();

        internal MenuItem Add(int id, string title)
        {
            MenuItem item = new MenuItem(id, title);
            mItems.Add(item);
            return item;
        }

        // The item with the id, in this menu or its submenus.
        public IMenuItem FindItem(int id)
        {
            foreach (MenuItem item in mItems)
            {
                if (item.ItemId == id)
                {
                    return item;
                }
                IMenuItem found = item.SubMenu?.FindItem(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal MenuItem(int id, string title)
        {
            ItemId = id;
            TitleFormatted = new Java.Lang.String(title ?? "");
            IsVisible = true;
        }

        public int ItemId { get; }

        public Java.Lang.ICharSequence TitleFormatted { get; }

        internal bool IsVisible { get; private set; }

        internal View ActionView { get; private set; }

        internal Menu SubMenu { get; set; }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetActionView(View view)
        {
            ActionView = view;
            return this;
        }
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        private readonly Context mContext;

        public MenuInflater(Context context)
        {
            mContext = context;
        }

        // Adds the items of Resources/menu/<name>.xml to the menu.
        public void Inflate(int menuRes, IMenu menu)
        {
            string name = AppResources.NameOf("menu", menuRes);
            string path = AppResources.FindFile("menu", name);
            if (path == null)
            {
                throw new global::Android.Content.Res.Resources.NotFoundException("Menu resource ID #0x" + menuRes.ToString("x"));
            }
            Add((Menu)menu, XDocument.Load(path).Root);
        }

        private static void Add(Menu menu, XElement parent)
        {
            foreach (XElement element in parent.Elements())
            {
                if (element.Name.LocalName == "group")
                {
                    Add(menu, element);
                    continue;
                }
                if (element.Name.LocalName != "item")
                {
                    continue;
                }
                // Only id, title and visibility are read; attributes such as icon, showAsAction or
                // checkable are ignored, and a group's attributes are not applied to its items.
                MenuItem item = menu.Add(AppResources.ResolveId((string)element.Attribute(AppResources.AndroidNs + "id")),
                    AppResources.ResolveText((string)element.Attribute(AppResources.AndroidNs + "title")));
                // Only the literal text false hides the item; a @bool reference is not resolved as
                // Android would.
                if ((string)element.Attribute(AppResources.AndroidNs + "visible") == "false")
                {
                    item.SetVisible(false);
                }
                XElement sub = element.Element("menu");
                if (sub != null)
                {
                    item.SubMenu = new Menu();
                    Add(item.SubMenu, sub);
                }
            }
        }
    }
}
