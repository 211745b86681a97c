/*
 * Writes a UserSettings object to a file as JSON and leaves the streams open until Close is
 * called.
 */
using System;
using Newtonsoft.Json;
using System.IO;
namespace TrignoAvantiAndroid.Util
{
    public class AppSettingWritter
    {
        string _filePath;
        FileStream _fs;
        StreamWriter _sw;
        public AppSettingWritter(string path)
        {
            _filePath = path;
        }

        /// <summary>
        /// The file is created or truncated before the null check, so a null setting still leaves
        /// an empty file; every exception, including that one, is only printed to the console, so
        /// callers never see a failure.
        /// </summary>
        public void SaveSetting(UserSettings setting)
        {
            try
            {
                _fs = new FileStream(_filePath, FileMode.Create, FileAccess.ReadWrite);
                _sw = new StreamWriter(_fs);

                if (setting != null)
                {
                    string serializedObject = JsonConvert.SerializeObject(setting);
                    _sw.Write(serializedObject);
                    _sw.Flush();
                }
                else
                {
                    throw new Exception("Invalid Setting");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred: '{0}'", ex);
            }
        }

        public void Close()
        {
            _sw.Close();
            _fs.Close();
        }
    }
}
