// Stand-in for Unity's UnityEngine.PlayerPrefs (the engine can't be had here): kept in a JSON file.
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string filePath = "playerprefs.json";
        static JsonObject data;

        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                data = null;
            }
        }

        static JsonObject Data
        {
            get
            {
                if (data == null)
                {
                    data = File.Exists(filePath) ? JsonNode.Parse(File.ReadAllText(filePath)).AsObject() : new JsonObject();
                }
                return data;
            }
        }

        public static string GetString(string key)
        {
            return Data[key] is JsonValue v && v.TryGetValue(out string s) ? s : "";
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value;
            // Written to disk on each change here; Unity keeps changes in memory until Save or the
            // application quits.
            Save();
        }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(filePath, Data.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }
}
