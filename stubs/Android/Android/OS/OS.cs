// Stand-in for the Android host's Android.OS: Bundle (keeps its values), the main Looper, Handler and Message
// (run on the stand-in's one main thread), Environment (folders under the stand-in's storage root), Build,
// StatFs (the real file system's numbers) and Process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Host;

namespace Android.OS
{
    public partial interface IParcelable
    {
    }

    public partial interface IBinder
    {
    }

    public partial class BaseBundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        internal void Put(string key, object value)
        {
            mValues[key] = value;
        }

        internal T Get<T>(string key, T defaultValue)
        {
            return mValues.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
        }

        internal int Size()
        {
            return mValues.Count;
        }

        public void PutString(string key, string value)
        {
            Put(key, value);
        }

        public string GetString(string key)
        {
            return Get<string>(key, null);
        }

        public void PutInt(string key, int value)
        {
            Put(key, value);
        }

        public int GetInt(string key)
        {
            return Get(key, 0);
        }

        public override string ToString()
        {
            return "Bundle[{" + string.Join(", ", mValues.Select(p => p.Key + "=" + p.Value)) + "}]";
        }
    }

    public sealed partial class Bundle : BaseBundle, IParcelable
    {
        public Bundle()
        {
        }
    }

    public sealed partial class PersistableBundle : BaseBundle
    {
    }

    // The stand-in's one looper is its main thread's (see Android.Host.MainLoop).
    public sealed partial class Looper : Java.Lang.Object
    {
        private Looper()
        {
        }
    }

    public sealed partial class Message : Java.Lang.Object
    {
        public Java.Lang.Object Obj { get; set; }

        public static Message Obtain()
        {
            return new Message();
        }
    }

    // Messages and posts run in order on the stand-in's main thread.
    public partial class Handler : Java.Lang.Object
    {
        private readonly Action<Message> mHandler;

        // Messages go to the callback on the main thread.
        public Handler(Action<Message> handler)
        {
            mHandler = handler;
        }

        public bool SendMessage(Message msg)
        {
            MainLoop.Post(() => mHandler(msg), 0, this, msg);
            return true;
        }
    }

    public static partial class Environment
    {
        public const string DirectoryDownloads = "Download";

        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(Storage.Folder("external")); }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(string.IsNullOrEmpty(type) ? Storage.Folder("external") : Storage.Folder("external", type));
        }
    }

    public enum BuildVersionCodes
    {
        P = 28
    }

    public static partial class Build
    {
        public static partial class VERSION
        {
            // The app's target level.
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.P; }
            }
        }
    }

    // File system numbers of the real volume that holds the path.
    public partial class StatFs : Java.Lang.Object
    {
        private const long Block = 4096;
        private readonly DriveInfo mDrive;

        public StatFs(string path)
        {
            mDrive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
        }

        public long BlockSizeLong
        {
            get { return Block; }
        }

        public long BlockCountLong
        {
            get { return mDrive.TotalSize / Block; }
        }

        public long AvailableBlocksLong
        {
            get { return mDrive.AvailableFreeSpace / Block; }
        }

        public long FreeBlocksLong
        {
            get { return mDrive.TotalFreeSpace / Block; }
        }

        public int BlockSize
        {
            get { return (int)Block; }
        }

        public int BlockCount
        {
            get { return (int)Math.Min(int.MaxValue, BlockCountLong); }
        }

        public int AvailableBlocks
        {
            get { return (int)Math.Min(int.MaxValue, AvailableBlocksLong); }
        }

        public int FreeBlocks
        {
            get { return (int)Math.Min(int.MaxValue, FreeBlocksLong); }
        }
    }

    public static partial class Process
    {
        public static int MyPid()
        {
            return System.Environment.ProcessId;
        }

        // The stand-in host does not end the test process: the app's activities are finished instead.
        public static void KillProcess(int pid)
        {
            Console.WriteLine("Process.KillProcess(" + pid + "): the app's activities are finished.");
            ActivityStack.FinishAll();
        }
    }
}
