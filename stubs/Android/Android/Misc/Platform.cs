// Stand-in for the Android host's smaller platform parts the app uses: Android.App services (ActivityManager
// with the process's real memory numbers, notifications printed to the console, PendingIntent, Service,
// ActionBar), Android.Net.Uri, Android.Database (a path cursor), Android.Provider.DocumentsContract,
// Android.Media.ToneGenerator (silent), Android.Bluetooth (a present, enabled adapter), Android.Runtime.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            GCMemoryInfo info = GC.GetGCMemoryInfo();
            outInfo.TotalMem = info.TotalAvailableMemoryBytes;
            outInfo.AvailMem = Math.Max(0, info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
            outInfo.LowMemory = info.MemoryLoadBytes >= info.HighMemoryLoadThresholdBytes;
        }

        public partial class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }

            public long TotalMem { get; set; }

            public bool LowMemory { get; set; }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000
    }

    public sealed partial class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent)
        {
            Intent = intent;
        }

        internal Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // The request code and flags are ignored and each call gives a new object, unlike
            // Android, where they decide whether a matching PendingIntent is reused or replaced.
            return new PendingIntent(intent);
        }
    }

    public partial class Notification : Java.Lang.Object
    {
        internal string ContentTitle;
        internal string ContentText;

        public partial class Builder : Java.Lang.Object
        {
            private readonly Notification mNotification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                // The intent is dropped, so a notification here can never start an activity.
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                mNotification.ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                mNotification.ContentText = text;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Notification Build()
            {
                return mNotification;
            }
        }
    }

    // Notifications are printed to the console.
    public partial class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification)
        {
            // The notification is printed without any check, unlike Android, which rejects a
            // notification that has no valid small icon; SetSmallIcon here stores nothing.
            Console.WriteLine("Notification " + id + ": " + notification.ContentTitle + " - " + notification.ContentText);
        }
    }

    public abstract partial class Service : ContextWrapper
    {
        public abstract global::Android.OS.IBinder OnBind(Intent intent);
    }

    public abstract partial class ActionBar : Java.Lang.Object
    {
        public partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }
}

namespace Android.Net
{
    // A URI as the host's: scheme, authority and path; a bare path has no scheme.
    public partial class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string mText;

        private Uri(string text)
        {
            // A null string parses as an empty URI here, unlike Android, whose Uri.Parse throws
            // NullPointerException for null.
            mText = text ?? "";
            int schemeEnd = mText.IndexOf(':');
            int slash = mText.IndexOf('/');
            if (schemeEnd > 0 && (slash < 0 || schemeEnd < slash))
            {
                Scheme = mText.Substring(0, schemeEnd);
                string rest = mText.Substring(schemeEnd + 1);
                if (rest.StartsWith("//", StringComparison.Ordinal))
                {
                    rest = rest.Substring(2);
                    int pathStart = rest.IndexOf('/');
                    Authority = pathStart < 0 ? rest : rest.Substring(0, pathStart);
                    Path = pathStart < 0 ? "" : rest.Substring(pathStart);
                }
                else
                {
                    Path = rest;
                }
            }
            else
            {
                Path = mText;
            }
            Path = System.Uri.UnescapeDataString(Path);
        }

        public string Scheme { get; }

        public string Authority { get; }

        public string Path { get; }

        public string LastPathSegment
        {
            get
            {
                string path = Path.TrimEnd('/');
                return path.Length == 0 ? null : path.Substring(path.LastIndexOf('/') + 1);
            }
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return mText;
        }
    }
}

namespace Android.Database
{
    public partial interface ICursor
    {
        int GetColumnIndexOrThrow(string columnName);

        bool MoveToFirst();

        string GetString(int columnIndex);
    }

    // A content query's answer for a file: one row with the "_data" column.
    internal sealed class PathCursor : Java.Lang.Object, ICursor
    {
        private readonly string mPath;

        internal PathCursor(string path)
        {
            mPath = path;
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            if (columnName != "_data")
            {
                throw new ArgumentException("column '" + columnName + "' does not exist");
            }
            return 0;
        }

        public bool MoveToFirst()
        {
            return true;
        }

        public string GetString(int columnIndex)
        {
            return mPath;
        }
    }
}

namespace Android.Provider
{
    public static partial class DocumentsContract
    {
        // Document URIs come from the host's document providers; the stand-in has none.
        public static bool IsDocumentUri(Context context, Android.Net.Uri uri)
        {
            return false;
        }

        public static string GetDocumentId(Android.Net.Uri uri)
        {
            throw new ArgumentException("Invalid document URI: " + uri);
        }
    }
}

namespace Android.Media
{
    public enum Stream
    {
        Music = 3
    }

    public enum Tone
    {
        DtmfS = 10
    }

    // The stand-in has no speaker: tones are not played.
    public partial class ToneGenerator : Java.Lang.Object
    {
        public ToneGenerator(Stream streamType, int volume)
        {
        }

        public bool StartTone(Tone toneType, int durationMs)
        {
            return true;
        }
    }
}

namespace Android.Bluetooth
{
    // The device's Bluetooth: present and switched on.
    public sealed partial class BluetoothAdapter : Java.Lang.Object
    {
        private static readonly BluetoothAdapter sDefault = new BluetoothAdapter();

        private BluetoothAdapter()
        {
        }

        public static BluetoothAdapter DefaultAdapter
        {
            get { return sDefault; }
        }

        public bool IsEnabled
        {
            get { return true; }
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed partial class GeneratedEnumAttribute : Attribute
    {
    }

    public static partial class Extensions
    {
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance) where TResult : class
        {
            // A plain managed cast, which throws InvalidCastException when the object's class does
            // not derive from or implement TResult; the platform's JavaCast instead checks the
            // Java-side type and can wrap the object for an interface it implements there.
            return (TResult)(object)instance;
        }
    }
}
