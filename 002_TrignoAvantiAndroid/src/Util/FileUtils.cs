using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TrignoAvantiAndroid.TrignoGlobal;
using static TrignoAvantiAndroid.TrignoGlobal.Singleton;

namespace TrignoAvantiAndroid.Util
{
    public static class FileUtils
    {
        
        
        /// <summary>
        /// dst is a bare name placed in the directory of src. src must contain '/' or Substring
        /// throws. The RenameTo result is ignored, so the new path is returned even if the rename
        /// failed.
        /// </summary>
        public static string RenameFileName(string src, string dst)
        {
            string dir = src.Substring(0, src.LastIndexOf("/"));
            string newFilePath = Path.Combine(dir, dst);

            Java.IO.File orginalfile = new Java.IO.File(src);
            Java.IO.File newfile = new Java.IO.File(newFilePath);
            orginalfile.RenameTo(newfile);

            return newFilePath;
        }

        public static void UpdateFileRecordTable()
        {
            //Delete Non-Exist file record in the dictionary

            foreach (KeyValuePair<string, FileRecord> entry in Singleton.Instance.AppSetting._FileRecordDictionary.ToList())
            {
                // Records whose SessionName path no longer exists are dropped.
                Java.IO.File tempFile = new Java.IO.File(entry.Value.SessionName);
                if (!tempFile.Exists())
                {
                    Instance.AppSetting._FileRecordDictionary.Remove(entry.Key);
                }

            }
            //Checking Default File
            string RMS_Folder_Name = Singleton.Instance.AppSetting._DefaultEMGRMSLocation;

            // The default folders are created and registered after pruning, so they are present
            // afterwards even if they were just removed.
            Java.IO.File rmsFile = new Java.IO.File(RMS_Folder_Name);
            if (!rmsFile.Exists())
                rmsFile.Mkdirs();

            if (!Instance.AppSetting._FileRecordDictionary.ContainsKey(RMS_Folder_Name))
            {
                Instance.AppSetting._FileRecordDictionary.Add(RMS_Folder_Name, new FileRecord(RMS_Folder_Name));
            }

            string Cyclic_Folder_Name = Singleton.Instance.AppSetting._DefaultCyclicLocation;
            Java.IO.File cyclicfile = new Java.IO.File(Cyclic_Folder_Name);
            if (!cyclicfile.Exists())
                cyclicfile.Mkdirs();

            if (!Instance.AppSetting._FileRecordDictionary.ContainsKey(Cyclic_Folder_Name))
            {
                Instance.AppSetting._FileRecordDictionary.Add(Cyclic_Folder_Name, new FileRecord(Cyclic_Folder_Name));
            }

        }

        /// <summary>
        /// Updates the table as above, then records sessionPath as a session when it is an
        /// existing folder that has no record yet (for example a folder just renamed). A null
        /// path only updates.
        /// </summary>
        public static void UpdateFileRecordTable(string sessionPath)
        {
            UpdateFileRecordTable();
            if (sessionPath != null && Directory.Exists(sessionPath) && !Instance.AppSetting._FileRecordDictionary.ContainsKey(sessionPath))
            {
                Instance.AppSetting._FileRecordDictionary.Add(sessionPath, new FileRecord(sessionPath));
            }
        }

        /// <summary>
        /// n must be at least 2, since an n of 1 divides by zero. The first and last items are
        /// always picked. For example, 10 items with n 4 gives indices 0, 3, 6, 9.
        /// </summary>
        public static IEnumerable<T> DownSampleRange<T>(List<T> list, int n)
        {
            return Enumerable.Range(0, n).Select(i => list[i * (list.Count - 1) / (n - 1)]);
        }


        /// <summary>
        /// Returns the same list instance when it already fits. The step is Count / n rounded down,
        /// so the result can exceed n: 10 items with n 4 gives step 2 and 5 items.
        /// </summary>
        public static List<T> DownSampleList<T>(this List<T> list, int n)
        {
            return VelleRel.Util.FileUtils.DownSampleList(list, n);
        }


        public static string FileSizeString(double len)
        {
            //Constants for supported byte unit scalers.
            //According to https://msdn.microsoft.com/en-us/library/y3ybhcs0(vs.71).aspx
            //unsigned 64-bit int (UInt64) max is 18446744080000000000
            //so don't include Petabytes and beyond in the string scaler array
            string[] sizes = { "B", "KB", "MB", "GB", "TB" };

            //This algorithm allows the maximum byte unit (TB or terabytes) to grow unbounded
            //and never roll over into larger unit scale types (Petabytes, Exabytes, etc)
            int i = 0;
            while (len >= 1024 && i < sizes.Length - 1)
            {
                i++;
                len /= 1024;
            }

            // For example, 1536 gives "1.5 KB".
            return String.Format("{0:0.##} {1}", len, sizes[i]);
        }

        /// <summary>
        /// Input is in MB, matching StorageInfo. Long division truncates, so 1536 gives "1 GB
        /// Available".
        /// </summary>
        public static string SystemStorage(long len)
        {
            //Constants for supported byte unit scalers.
            string[] sizes = { "MB", "GB", "TB" };

            int i = 0;
            while (len >= 1024 && i < sizes.Length - 1)
            {
                i++;
                len /= 1024;
            }

            return String.Format("{0:0.##} {1} Available", len, sizes[i]);
        }
    }
}
