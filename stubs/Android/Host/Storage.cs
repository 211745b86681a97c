// Stand-in host machinery: the device's storage, one root folder on the real file system
// (ANDROID_STANDIN_ROOT, or a folder under the system temp folder). Folders are made on demand.
using System;
using System.IO;

namespace Android.Host
{
    internal static class Storage
    {
        private static string sRoot;

        internal static string Root
        {
            get
            {
                if (sRoot == null)
                {
                    string root = System.Environment.GetEnvironmentVariable("ANDROID_STANDIN_ROOT");
                    sRoot = Path.GetFullPath(string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "android-standin") : root);
                }
                return sRoot;
            }
            set
            {
                sRoot = Path.GetFullPath(value);
            }
        }

        // <root>/<parts...>, made if missing.
        internal static string Folder(params string[] parts)
        {
            string path = Path.Combine(Root, Path.Combine(parts));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
