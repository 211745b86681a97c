// Stand-in host machinery: the app's resources. Ids map to names through the app's generated Resource class
// (by reflection); values come from <appdir>/Resources/values*/ and layouts/menus from Resources/layout|menu.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Host
{
    internal static class AppResources
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private static readonly object sGate = new object();
        private static Assembly sApp;
        private static Type sResource;
        private static readonly Dictionary<string, Dictionary<int, string>> sNames = new Dictionary<string, Dictionary<int, string>>();
        private static readonly Dictionary<string, Dictionary<string, XElement>> sValues = new Dictionary<string, Dictionary<string, XElement>>();

        // The language of the values read (values-<lang>/ over values/); set by Resources.UpdateConfiguration.
        internal static string Language { get; set; } = "";

        internal static Assembly App
        {
            get
            {
                lock (sGate)
                {
                    if (sApp == null)
                    {
                        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            if (assembly != typeof(AppResources).Assembly && FindResourceClass(assembly) != null)
                            {
                                sApp = assembly;
                                break;
                            }
                        }
                    }
                    return sApp;
                }
            }
            set
            {
                lock (sGate)
                {
                    sApp = value;
                    sResource = null;
                    Language = "";
                    sNames.Clear();
                    sValues.Clear();
                }
            }
        }

        internal static string AppDir
        {
            get
            {
                Assembly app = App;
                return app != null && app.Location.Length > 0 ? Path.GetDirectoryName(app.Location) : AppContext.BaseDirectory;
            }
        }

        private static Type FindResourceClass(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested && t.GetNestedType("Layout") != null);
            }
            catch (ReflectionTypeLoadException)
            {
                return null;
            }
        }

        private static Type ResourceClass
        {
            get
            {
                Assembly app = App;
                lock (sGate)
                {
                    if (sResource == null && app != null)
                    {
                        sResource = FindResourceClass(app);
                    }
                    return sResource;
                }
            }
        }

        // The nested class of a resource kind ("layout" -> Layout, "anim" -> Animation ...).
        private static string Nested(string kind)
        {
            switch (kind)
            {
                case "anim": return "Animation";
                case "dimen": return "Dimension";
                case "attr": return "Attribute";
                case "bool": return "Boolean";
                default: return char.ToUpperInvariant(kind[0]) + kind.Substring(1);
            }
        }

        private static Dictionary<int, string> Names(Type owner, string kind)
        {
            string key = owner.FullName + "/" + kind;
            lock (sGate)
            {
                if (!sNames.TryGetValue(key, out Dictionary<int, string> names))
                {
                    names = new Dictionary<int, string>();
                    Type nested = owner.GetNestedType(Nested(kind));
                    if (nested != null)
                    {
                        foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                        {
                            if (field.FieldType == typeof(int))
                            {
                                names[(int)field.GetValue(null)] = field.Name;
                            }
                        }
                    }
                    sNames[key] = names;
                }
                return names;
            }
        }

        // The name of an app resource id of the given kind, or null.
        internal static string NameOf(string kind, int id)
        {
            Type resource = ResourceClass;
            if (resource == null)
            {
                return null;
            }
            Names(resource, kind).TryGetValue(id, out string name);
            return name;
        }

        // The id of a resource by name (case-insensitive), of the app or, with framework, of Android.Resource.
        internal static int IdOf(string kind, string name, bool framework = false)
        {
            Type owner = framework ? typeof(global::Android.Resource) : ResourceClass;
            if (owner == null || name == null)
            {
                return 0;
            }
            Dictionary<int, string> names = Names(owner, kind);
            foreach (KeyValuePair<int, string> pair in names)
            {
                if (pair.Value == name)
                {
                    return pair.Key;
                }
            }
            // Falling back to a match that ignores case and underscores is looser than Android's
            // Resources.getIdentifier, which needs the exact name and gives 0 otherwise.
            string flat = name.Replace("_", "");
            foreach (KeyValuePair<int, string> pair in names)
            {
                if (string.Equals(pair.Value, name, StringComparison.OrdinalIgnoreCase) || string.Equals(pair.Value.Replace("_", ""), flat, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Key;
                }
            }
            return 0;
        }

        // "@+id/x", "@id/x", "@android:id/x" -> the id; other text -> 0.
        internal static int ResolveId(string reference)
        {
            if (string.IsNullOrEmpty(reference) || reference[0] != '@')
            {
                return 0;
            }
            bool framework = reference.StartsWith("@android:", StringComparison.Ordinal) || reference.StartsWith("@+android:", StringComparison.Ordinal);
            string body = reference.Substring(reference.IndexOf(framework ? ':' : '@') + 1).TrimStart('+');
            int slash = body.IndexOf('/');
            return slash < 0 ? 0 : IdOf(body.Substring(0, slash), body.Substring(slash + 1), framework);
        }

        // A file of Resources/<folder>/ by resource name, matched without regard to case.
        internal static string FindFile(string folder, string name)
        {
            string dir = Path.Combine(AppDir, "Resources", folder);
            if (name == null || !Directory.Exists(dir))
            {
                return null;
            }
            return Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        private static Dictionary<string, XElement> Values(string language)
        {
            lock (sGate)
            {
                if (sValues.TryGetValue(language, out Dictionary<string, XElement> values))
                {
                    return values;
                }
                values = new Dictionary<string, XElement>();
                // Only values/ and values-<lang>/ are read in this stub, whereas Android chooses
                // among many folder qualifiers, such as region, orientation, density and night
                // mode.
                string dir = Path.Combine(AppDir, "Resources", language.Length == 0 ? "values" : "values-" + language);
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        XElement root = XDocument.Load(file).Root;
                        foreach (XElement element in root.Elements())
                        {
                            string name = (string)element.Attribute("name");
                            if (name == null)
                            {
                                continue;
                            }
                            string kind = element.Name.LocalName;
                            if (kind == "item" && element.Attribute("type") != null)
                            {
                                kind = (string)element.Attribute("type");
                            }
                            values[kind + "/" + name] = element;
                        }
                    }
                }
                sValues[language] = values;
                return values;
            }
        }

        // The value element of a resource, from the language's folder first, then values/.
        internal static XElement Value(string kind, string name)
        {
            if (name == null)
            {
                return null;
            }
            string key = kind + "/" + name;
            if (Language.Length > 0 && Values(Language).TryGetValue(key, out XElement localized))
            {
                return localized;
            }
            Values("").TryGetValue(key, out XElement element);
            return element;
        }

        internal static XElement Value(string kind, int id)
        {
            return Value(kind, NameOf(kind, id));
        }

        internal static string GetString(int id)
        {
            XElement element = Value("string", id);
            if (element == null)
            {
                throw new global::Android.Content.Res.Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
            }
            return ResolveText(element.Value);
        }

        // Text of a layout or values file: a reference to a string, or literal text without its escapes.
        internal static string ResolveText(string text)
        {
            if (text == null)
            {
                return null;
            }
            if (text.StartsWith("@string/", StringComparison.Ordinal))
            {
                XElement element = Value("string", text.Substring(8));
                return element == null ? text : ResolveText(element.Value);
            }
            text = text.Trim();
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }
            return text.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@");
        }

        // A colour value (#RGB, #ARGB, #RRGGBB, #AARRGGBB, @color/x, @android:color/x) as ARGB.
        internal static int ParseColor(string text)
        {
            text = text.Trim();
            if (text.StartsWith("@color/", StringComparison.Ordinal))
            {
                XElement element = Value("color", text.Substring(7));
                if (element == null)
                {
                    throw new global::Android.Content.Res.Resources.NotFoundException(text);
                }
                return ParseColor(element.Value);
            }
            if (text.StartsWith("@android:color/", StringComparison.Ordinal))
            {
                switch (text.Substring(15))
                {
                    case "white": return unchecked((int)0xFFFFFFFF);
                    case "black": return unchecked((int)0xFF000000);
                    case "transparent": return 0;
                    // Any other framework colour name gives a fixed mid grey in this stub, unlike
                    // Android, where each named framework colour has its own value.
                    default: return unchecked((int)0xFF808080);
                }
            }
            string hex = text.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            uint value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return unchecked((int)(hex.Length == 6 ? value | 0xFF000000 : value));
        }

        internal static int GetColor(int id)
        {
            XElement element = Value("color", id);
            if (element == null)
            {
                throw new global::Android.Content.Res.Resources.NotFoundException("Color resource ID #0x" + id.ToString("x"));
            }
            return ParseColor(element.Value);
        }

        // A dimension ("16dp", "12sp", "3px", "@dimen/x") in pixels of the stand-in's screen.
        internal static float ParseDimension(string text)
        {
            text = text.Trim();
            if (text.StartsWith("@dimen/", StringComparison.Ordinal))
            {
                XElement element = Value("dimen", text.Substring(7));
                return element == null ? 0 : ParseDimension(element.Value);
            }
            string number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            string unit = text.Substring(number.Length);
            float value = float.Parse(number.Length == 0 ? "0" : number, CultureInfo.InvariantCulture);
            // sp is scaled by density alone here, with no font scale as on Android, and pt, in and
            // mm come back unconverted, while Android's TypedValue converts them to pixels.
            switch (unit)
            {
                case "dp":
                case "dip":
                case "sp":
                    return value * Screen.Density;
                default:
                    return value;
            }
        }

        internal static float GetDimension(int id)
        {
            XElement element = Value("dimen", id);
            if (element == null)
            {
                throw new global::Android.Content.Res.Resources.NotFoundException("Dimension resource ID #0x" + id.ToString("x"));
            }
            return ParseDimension(element.Value);
        }
    }

    // The stand-in's screen: a portrait phone.
    internal static class Screen
    {
        /// <summary>
        /// The stub gives a fixed screen of 1080 by 1920 pixels at density 3, where Android reports
        /// the running device's own metrics.
        /// </summary>
        internal const int WidthPixels = 1080;
        internal const int HeightPixels = 1920;
        internal const float Density = 3f;
    }
}
