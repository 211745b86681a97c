// Stand-in host machinery: the app's manifest, read from <appdir>/Properties/AndroidManifest.xml.
using System.IO;
using System.Xml.Linq;

namespace Android.Host
{
    internal static class AppManifest
    {
        private static XElement Root
        {
            get
            {
                string path = Path.Combine(AppResources.AppDir, "Properties", "AndroidManifest.xml");
                // A missing manifest file gives an empty one in this stub, so Package and
                // VersionName come out empty and VersionCode 0.
                return File.Exists(path) ? XDocument.Load(path).Root : new XElement("manifest");
            }
        }

        internal static string Package
        {
            get { return (string)Root.Attribute("package") ?? ""; }
        }

        internal static string VersionName
        {
            get { return (string)Root.Attribute(AppResources.AndroidNs + "versionName") ?? ""; }
        }

        internal static int VersionCode
        {
            get { return (int?)Root.Attribute(AppResources.AndroidNs + "versionCode") ?? 0; }
        }
    }
}
