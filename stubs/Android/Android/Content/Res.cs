// Stand-in for the Android host's Android.Content.Res (Resources, Configuration) and Android.Content.PM
// (PackageManager: permissions are granted, the package's version comes from the app's manifest).
using System;
using Android.Host;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; }
    }

    // The app's resources: strings, colours and dimensions from Resources/values*/ by the app's ids.
    public partial class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();

        private readonly DisplayMetrics mMetrics = new DisplayMetrics();

        public DisplayMetrics DisplayMetrics
        {
            get { return mMetrics; }
        }

        public string GetString(int id)
        {
            return AppResources.GetString(id);
        }

        public global::Android.Graphics.Color GetColor(int id)
        {
            return new global::Android.Graphics.Color(AppResources.GetColor(id));
        }

        public int GetDimensionPixelSize(int id)
        {
            return (int)Math.Round(AppResources.GetDimension(id));
        }

        // The id of a resource by name and kind ("drawable", "string" ...); 0 when the app has none.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return AppResources.IdOf(defType, name);
        }

        // A new locale picks the values-<language>/ folder for the strings read from then on.
        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            if (config != null)
            {
                string language = config.Locale?.Language ?? "";
                AppResources.Language = language == "en" ? "" : language;
            }
        }

        public partial class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0
    }

    [Flags]
    public enum ConfigChanges
    {
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1,
        SensorLandscape = 6,
        UserLandscape = 11,
        UserPortrait = 12
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    public partial class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Shared = new PackageManager();

        // The stand-in host grants every permission.
        public Permission CheckPermission(string permName, string pkgName)
        {
            return Permission.Granted;
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            return new PackageInfo { VersionName = AppManifest.VersionName, VersionCode = AppManifest.VersionCode };
        }

        // An intent for the app's launcher activity.
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            Type launcher = ActivityStack.FindLauncher(AppResources.App);
            return launcher == null ? null : new Intent(null, launcher);
        }
    }
}
