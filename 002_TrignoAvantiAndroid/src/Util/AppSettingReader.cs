/*
 * Loads a UserSettings object from a JSON file by deserializing the first JSON object found in it.
 */
using Newtonsoft.Json;
using System.IO;

namespace TrignoAvantiAndroid.Util
{
    public class AppSettingReader
    {
        string _filePath;
        FileStream _fs;
        StreamReader _sr;
        UserSettings _Setting;
        public AppSettingReader(string path)
        {
            _filePath = path;
        }

        public UserSettings ReadSetting()
        {
            // A missing file makes FileMode.Open throw, and nothing here catches it.
            using (_fs = new FileStream(_filePath, FileMode.Open, FileAccess.Read))
            using (_sr = new StreamReader(_fs))
            using (JsonTextReader reader = new JsonTextReader(_sr))
            {
                // Multiple content lets the reader move past a first top-level value to reach an
                // object later in the file.
                reader.SupportMultipleContent = true;
                var serializer = new JsonSerializer();
                while (reader.Read())
                {
                    // Only the first object is read; if none is found, the method returns whatever
                    // _Setting held before, which is null on a first call.
                    if (reader.TokenType == JsonToken.StartObject)
                    {
                        //Deserialize
                        _Setting = serializer.Deserialize<UserSettings>(reader);
                        reader.Close();
                        _sr.Close();
                        _fs.Close();
                        break;
                    }
                }
            }

            return _Setting;

        }
    }
}
