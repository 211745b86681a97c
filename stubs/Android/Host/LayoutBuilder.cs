// Stand-in host machinery: inflates layouts. Reads <appdir>/Resources/layout/<name>.xml (or a built-in
// framework layout), makes each element's view class with its (Context, IAttributeSet) constructor, sets ids,
// texts, visibility and layout parameters, and builds the tree (<include> and <merge> too).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Host
{
    internal static class LayoutBuilder
    {
        private const string AndroidPrefix = "xmlns:android=\"http://schemas.android.com/apk/res/android\"";

        // The framework layouts the app names: one text view with the id text1.
        private static readonly Dictionary<int, string> sFramework = new Dictionary<int, string>
        {
            { global::Android.Resource.Layout.SimpleListItem1, TextLayout("TextView") },
            { global::Android.Resource.Layout.SimpleExpandableListItem1, TextLayout("TextView") },
            { global::Android.Resource.Layout.SimpleSpinnerItem, TextLayout("TextView") },
            { global::Android.Resource.Layout.SimpleSpinnerDropDownItem, TextLayout("TextView") },
            { global::Android.Resource.Layout.SimpleListItemChecked, TextLayout("CheckedTextView") }
        };

        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        private static string TextLayout(string element)
        {
            return "<" + element + " " + AndroidPrefix + " android:id=\"@android:id/text1\" android:layout_width=\"match_parent\" android:layout_height=\"wrap_content\" />";
        }

        private static XElement Load(int layoutId)
        {
            if (sFramework.TryGetValue(layoutId, out string framework))
            {
                return XElement.Parse(framework);
            }
            string name = AppResources.NameOf("layout", layoutId);
            string path = AppResources.FindFile("layout", name);
            if (path == null)
            {
                throw new global::Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x") + (name == null ? "" : " (layout " + name + ")"));
            }
            return XDocument.Load(path).Root;
        }

        // As the host's LayoutInflater.Inflate: with attach the tree is added to root and root is returned.
        internal static View Inflate(Context context, int layoutId, ViewGroup root, bool attach)
        {
            XElement element = Load(layoutId);
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attach)
                {
                    throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                AddChildren(context, element, root);
                return root;
            }
            View view = Create(context, element, root);
            if (root != null)
            {
                view.LayoutParameters = LayoutParams(root, element);
                if (attach)
                {
                    root.AddView(view);
                    return root;
                }
            }
            return view;
        }

        private static void AddChildren(Context context, XElement parent, ViewGroup group)
        {
            foreach (XElement child in parent.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "include":
                        int layoutId = AppResources.ResolveId((string)child.Attribute("layout"));
                        XElement included = Load(layoutId);
                        if (included.Name.LocalName == "merge")
                        {
                            AddChildren(context, included, group);
                            break;
                        }
                        View includedView = Create(context, included, group);
                        // Only the included root's own layout_width and layout_height are used.
                        // The host also lets layout_* attributes on the <include> tag override
                        // them, while this stub reads just the include's id.
                        includedView.LayoutParameters = LayoutParams(group, included);
                        int id = AppResources.ResolveId((string)child.Attribute(AppResources.AndroidNs + "id"));
                        if (id != 0)
                        {
                            includedView.Id = id;
                        }
                        group.AddView(includedView);
                        break;
                    // The host makes the parent view request focus for <requestFocus />, but this
                    // stub skips the tag.
                    case "requestFocus":
                        break;
                    default:
                        View view = Create(context, child, group);
                        view.LayoutParameters = LayoutParams(group, child);
                        group.AddView(view);
                        break;
                }
            }
        }

        // Makes the element's view and, for a group, its children.
        private static View Create(Context context, XElement element, ViewGroup parent)
        {
            string className = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            Type type = FindViewType(className);
            if (type == null)
            {
                throw new InvalidOperationException("Binary XML file: Error inflating class " + className + " (no such view class)");
            }
            AttributeSet attrs = new AttributeSet(element);
            View view;
            try
            {
                ConstructorInfo withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                // The host's inflater needs the (Context, IAttributeSet) constructor and fails
                // without it, but this stub falls back to a (Context) constructor. In that case
                // the view never sees the attributes, and only the id, text and visibility below
                // come from the XML.
                view = withAttrs != null
                    ? (View)withAttrs.Invoke(new object[] { context, attrs })
                    : (View)Activator.CreateInstance(type, context);
            }
            catch (TargetInvocationException e)
            {
                throw new InvalidOperationException("Binary XML file: Error inflating class " + className, e.InnerException);
            }
            int id = AppResources.ResolveId(attrs.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "id"));
            if (id != 0)
            {
                view.Id = id;
            }
            string text = attrs.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "text");
            if (text != null)
            {
                PropertyInfo textProperty = type.GetProperty("Text", BindingFlags.Public | BindingFlags.Instance, null, typeof(string), Type.EmptyTypes, null);
                if (textProperty != null && textProperty.CanWrite)
                {
                    textProperty.SetValue(view, AppResources.ResolveText(text));
                }
            }
            switch (attrs.GetAttributeValue(AppResources.AndroidNs.NamespaceName, "visibility"))
            {
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
            }
            if (view is ViewGroup group)
            {
                AddChildren(context, element, group);
            }
            return view;
        }

        // The parent's own kind of layout parameters (its nested LayoutParams class) from layout_width/height.
        private static ViewGroup.LayoutParams LayoutParams(ViewGroup parent, XElement element)
        {
            int width = Size((string)element.Attribute(AppResources.AndroidNs + "layout_width"));
            int height = Size((string)element.Attribute(AppResources.AndroidNs + "layout_height"));
            for (Type type = parent.GetType(); type != null; type = type.BaseType)
            {
                Type nested = type.GetNestedType("LayoutParams");
                ConstructorInfo ctor = nested?.GetConstructor(new[] { typeof(int), typeof(int) });
                if (ctor != null && typeof(ViewGroup.LayoutParams).IsAssignableFrom(nested))
                {
                    return (ViewGroup.LayoutParams)ctor.Invoke(new object[] { width, height });
                }
            }
            return new ViewGroup.LayoutParams(width, height);
        }

        private static int Size(string value)
        {
            switch (value)
            {
                // A missing layout_width or layout_height becomes wrap_content here, where the
                // host throws for the missing attribute.
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                default:
                    return (int)Math.Round(AppResources.ParseDimension(value));
            }
        }

        // Framework short names are classes of the stand-in's Android.Widget/Android.Views; full names
        // (support, the app's own, the other stand-ins) are matched without regard to case in all assemblies.
        internal static Type FindViewType(string name)
        {
            lock (sTypes)
            {
                if (sTypes.TryGetValue(name, out Type known))
                {
                    return known;
                }
                Type found = null;
                if (name.IndexOf('.') < 0)
                {
                    foreach (string ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
                    {
                        // Names are matched without regard to case, so Textview finds TextView
                        // here, where the host's case-sensitive class lookup would fail.
                        found = typeof(View).Assembly.GetType(ns + name, false, true);
                        if (found != null)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        found = assembly.GetType(name, false, true);
                        if (found != null)
                        {
                            break;
                        }
                    }
                }
                if (found != null && typeof(View).IsAssignableFrom(found))
                {
                    sTypes[name] = found;
                    return found;
                }
                return null;
            }
        }

        // The XML attributes of an inflated element.
        private sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            private readonly List<XAttribute> mAttributes;

            internal AttributeSet(XElement element)
            {
                mAttributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
            }

            public string GetAttributeValue(string namespaceUri, string name)
            {
                XAttribute attribute = mAttributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri));
                return attribute?.Value;
            }
        }
    }
}
