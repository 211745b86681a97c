/*
 * Builds the app's folder layout under the public Downloads directory: a Trigno Summary root
 * holding EMG RMS, Cyclic and Customized subfolders, with the RMS folder also serving as the
 * default session. It also holds three float thresholds. Every value is computed once, when the
 * class is first used.
 */
using System;
using Android.OS;
using System.IO;

namespace TrignoAvantiAndroid.Util
{
    public class AppGlobal
    {
        public AppGlobal()
        {
        }

        public static readonly string EXTERNAL_DOWNLOAD_PATH = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
        public static readonly string RMS_FOLDER_NAME = "EMG RMS";
        public static readonly string CYCLIC_FOLDER_NAME = "Cyclic";
        public static readonly string CUSTOMIZED_FOLDER_NAME = "Customized";
        public static readonly string APP_FOLDER_NAME = "Trigno Summary";
        /// <summary>
        /// Static readonly fields initialize in textual order, so each combined path must stay
        /// below the names it joins; moved above them, it would pass null to Path.Combine and
        /// throw.
        /// </summary>
        public static readonly string APP_ROOT_FOLDER = Path.Combine(EXTERNAL_DOWNLOAD_PATH, APP_FOLDER_NAME);
        public static readonly string APP_CUSTOMIZED_FOLDER = Path.Combine(APP_ROOT_FOLDER, CUSTOMIZED_FOLDER_NAME);
        public static readonly string APP_CYCLIC_FOLDER = Path.Combine(APP_ROOT_FOLDER, CYCLIC_FOLDER_NAME);
        public static readonly string APP_RMS_FOLDER = Path.Combine(APP_ROOT_FOLDER, RMS_FOLDER_NAME);
        public static readonly string APP_DEFAULT_SESSION = APP_RMS_FOLDER;
        public static readonly float APP_THRESHOLD_RMS = 0.002f;
        public static readonly float APP_THRESHOLD_ACC = 0.5f;
        public static readonly float APP_THRESHOLD_GYRO = 90;

    }
}
