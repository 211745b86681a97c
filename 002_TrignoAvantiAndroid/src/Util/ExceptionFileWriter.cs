using System;
using System.IO;

namespace TrignoAvantiAndroid.Util
{
    /// <summary>
    /// Keeps a record of exceptions that nothing else caught: each one is appended, with the time
    /// it was logged, to exceptionlog.txt in the public Downloads folder.
    /// </summary>
    public static class ExceptionFileWriter
    {
        private static readonly string LOG_FILE_NAME = "exceptionlog.txt";

        public static void ToLogUnhandledException(Exception exception)
        {
            // This runs from the unhandled-exception handlers, so it must never throw itself. A
            // failure to write is only reported on the console.
            try
            {
                string folder = AppGlobal.EXTERNAL_DOWNLOAD_PATH;
                Directory.CreateDirectory(folder);
                string text = string.Format("{0:yyyy-MM-dd HH:mm:ss}{1}{2}{1}{1}", DateTime.Now, System.Environment.NewLine,
                    exception == null ? "(no exception)" : exception.ToString());
                File.AppendAllText(Path.Combine(folder, LOG_FILE_NAME), text);
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred: '{0}'", ex);
            }
        }
    }
}
