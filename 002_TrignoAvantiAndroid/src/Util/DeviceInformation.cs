/*
 * Collects memory and storage figures into a DeviceInformation snapshot, with sizes in megabytes.
 * Both static factories query ActivityManager for RAM and then measure storage through StatFs in
 * GetStorageInformation. The lite factory stops there; the async one also scans the kernel mount
 * table for a removable card and, only when it finds a path, tests that path for writes and
 * measures it, otherwise zeroing those fields. File work runs on the thread pool through Task.Run.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Content;
using TrignoAvantiAndroid.TrignoGlobal;
using System.Linq;
using System.Threading.Tasks;

namespace TrignoAvantiAndroid.Util
{
    /// <summary>
    /// Empty Java-backed type that implements IScreen and adds no members of its own.
    /// </summary>
    class ScreenAndroid : Java.Lang.Object, IScreen
    {
        public ScreenAndroid()
        {
        }
    }
    public class DeviceInformation
    {
        #region Battery Information
        /// <summary>
        /// Neither factory below assigns the battery properties, so they keep their defaults.
        /// </summary>
        public int BatteryRemainingChargePercent { get; set; }
        public string BatteryStatus { get; set; }
        #endregion

        #region Memory Information
        public long AvailableMainMemory { get; set; }
        public long TotalMainMemory { get; set; }
        public bool IsLowMainMemory { get; set; }
        #endregion

        #region Space Information
        public long TotalInternalStorage { get; set; }
        public long FreeInternalStorage { get; set; }
        public long AvailableInternalStorage { get; set; }
        public bool HasRemovableExternalStorage { get; set; }
        public bool CanWriteRemovableExternalStorage { get; set; }
        public long TotalRemovableExternalStorage { get; set; }
        public long AvailableRemovableExternalStorage { get; set; }
        public long FreeRemovableExternalStorage { get; set; }
        #endregion

        /// <summary>
        /// Measures the file system that holds path with StatFs and converts block counts to
        /// megabytes. API 18 and later use the 64-bit getters; earlier versions widen the int
        /// getters to long and then multiply.
        /// </summary>
        protected StorageInfo GetStorageInformation(string path)
        {
            var stat = new Android.OS.StatFs(path);
            long totalSize = 0, availSize = 0, freeSize = 0;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 18)
            {
                var blockSize = stat.BlockSizeLong;
                // The local names are crossed: freeSize holds available blocks and availSize holds
                // free blocks, and the assignments below cross them back, so AvailableSpace comes
                // from available blocks and FreeSpace from free blocks.
                totalSize = (stat.BlockCountLong * stat.BlockSizeLong);
                freeSize = (stat.AvailableBlocksLong * stat.BlockSizeLong);
                availSize = (stat.FreeBlocksLong * stat.BlockSizeLong);
            }
            else
            {
                // Each operand is cast to long before multiplying so that a large volume does not
                // overflow 32-bit arithmetic.
                totalSize = (long)stat.BlockCount * (long)stat.BlockSize;
                freeSize = (long)stat.AvailableBlocks * (long)stat.BlockSize;
                availSize = (long)stat.FreeBlocks * (long)stat.BlockSize;
            }

            var storageInformation = new StorageInfo();
            // Integer division truncates to whole megabytes: 1,000,000 blocks of 4096 bytes are
            // 4,096,000,000 bytes, then 4,000,000 KB, then 3906 MB.
            storageInformation.TotalSpace = totalSize / 1024 / 1024;
            storageInformation.AvailableSpace = freeSize / 1024 / 1024;
            storageInformation.FreeSpace = availSize / 1024 / 1024;

            return storageInformation;

        }
        /// <summary>
        /// Reads /proc/mounts off the calling thread and returns the mount point of the first line
        /// that looks like a removable SD card, or an empty string when no line qualifies.
        /// </summary>
        private Task<string> RemovableStoragePath()
        {
            return Task.Run(() =>
            {
                //This is a Linux command to get all the mounted devices
                string mount = System.IO.File.ReadAllText("/proc/mounts");

                //Grab all the paths that contain the text storage;
                //There are usually more than one
                var lines = mount.Split(new[] { '\n', '\r' }).ToList();
                lines.RemoveAll(s => s.IndexOf("storage", StringComparison.InvariantCultureIgnoreCase) < 0);

                //Assume that the first path the system sees is the external storage path
                //This is removable storage, not the emulated storage
                var exStoragePath = lines.FirstOrDefault(s => s.IndexOf("ext", StringComparison.InvariantCultureIgnoreCase) >= 0 &&
                                         s.IndexOf("sd", StringComparison.InvariantCultureIgnoreCase) >= 0 &&
                                        !(s.IndexOf("vfat", StringComparison.InvariantCultureIgnoreCase) < 0));

                if (!string.IsNullOrWhiteSpace(exStoragePath))
                {
                    //Each line is space delimited
                    var devs = exStoragePath.Split(' ');

                    //Grab the mount path
                    var free = devs.FirstOrDefault(s => s.IndexOf("/storage/", StringComparison.InvariantCultureIgnoreCase) >= 0);

                    // Only a field containing /storage/ counts as the mount point; a matching line
                    // without such a field still yields an empty string.
                    if (string.IsNullOrWhiteSpace(free)) return string.Empty;

                    return string.Format("{0}", free);
                }

                return string.Empty;
            });
        }

        /// <summary>
        /// Probes writability by creating and then deleting a randomly named text file under path;
        /// an exception from either step makes the result false.
        /// </summary>
        private Task<bool> IsWriteable(string path)
        {
            return Task.Run(() =>
            {
                bool writeable = false;
                try
                {
                    string testFile = string.Format("{0}/{1}.txt", path, Guid.NewGuid());
                    System.IO.File.WriteAllText(testFile, "some test text");
                    System.IO.File.Delete(testFile);
                    writeable = true;
                }
                catch (Exception e)
                {
                }
                return writeable;
            });
        }

        /// <summary>
        /// Synchronous variant that fills only memory and internal storage; the removable-storage
        /// properties keep their defaults of false and zero.
        /// </summary>
        public static DeviceInformation GetLiteDeviceInformation(Android.Content.Context context)
        {
            var di = new DeviceInformation();

            var am = context.GetSystemService(Context.ActivityService) as ActivityManager;
            var memoryInfo = new ActivityManager.MemoryInfo();
            am.GetMemoryInfo(memoryInfo);

            // Two integer divisions by 1024 turn the byte counts into whole megabytes.
            di.AvailableMainMemory = memoryInfo.AvailMem / 1024 / 1024;
            di.IsLowMainMemory = memoryInfo.LowMemory;
            di.TotalMainMemory = memoryInfo.TotalMem / 1024 / 1024;

            var internalInfo = di.GetStorageInformation(Android.OS.Environment.GetExternalStoragePublicDirectory("").ToString());
            di.TotalInternalStorage = internalInfo.TotalSpace;
            di.AvailableInternalStorage = internalInfo.AvailableSpace;
            di.FreeInternalStorage = internalInfo.FreeSpace;

            return di;
        }

        public static async Task<DeviceInformation> GetDeviceInformation(Android.Content.Context context)
        {

            var di = new DeviceInformation();

            var am = context.GetSystemService(Context.ActivityService) as ActivityManager;
            var memoryInfo = new ActivityManager.MemoryInfo();
            am.GetMemoryInfo(memoryInfo);

            di.AvailableMainMemory = memoryInfo.AvailMem / 1024 / 1024;
            di.IsLowMainMemory = memoryInfo.LowMemory;
            di.TotalMainMemory = memoryInfo.TotalMem / 1024 / 1024;

            var internalInfo = di.GetStorageInformation(Android.OS.Environment.GetExternalStoragePublicDirectory("").ToString());
            di.TotalInternalStorage = internalInfo.TotalSpace;
            di.AvailableInternalStorage = internalInfo.AvailableSpace;
            di.FreeInternalStorage = internalInfo.FreeSpace;
            // The mount scan is awaited first because its result decides whether the write test
            // and the StatFs call on the card run at all.
            var removableStoragePath = await di.RemovableStoragePath();
            di.HasRemovableExternalStorage = !string.IsNullOrEmpty(removableStoragePath);
            if (di.HasRemovableExternalStorage)
            {
                di.CanWriteRemovableExternalStorage = await di.IsWriteable(removableStoragePath);

                var storageInfo = di.GetStorageInformation(removableStoragePath);
                di.TotalRemovableExternalStorage = storageInfo.TotalSpace;
                di.FreeRemovableExternalStorage = storageInfo.FreeSpace;
                di.AvailableRemovableExternalStorage = storageInfo.AvailableSpace;
            }
            else
            {
                // Without a card, the removable fields are set explicitly to false and zero,
                // matching the defaults the lite factory leaves.
                di.CanWriteRemovableExternalStorage = false;
                di.TotalRemovableExternalStorage = 0;
                di.FreeRemovableExternalStorage = 0;
                di.AvailableRemovableExternalStorage = 0;
            }

            return di;
        }

    }

    /// <summary>
    /// Plain holder for one StatFs measurement, with all three fields in whole megabytes.
    /// </summary>
    public class StorageInfo
    {
        public long TotalSpace;
        public long AvailableSpace;
        public long FreeSpace;
    }

}
