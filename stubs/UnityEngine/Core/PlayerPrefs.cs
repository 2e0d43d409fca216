// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value preferences kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;
        private static string s_File;

        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                }
                return s_Values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the whole file on every change, whereas Unity keeps changes in memory and
            // writes them on PlayerPrefs.Save or when the application quits.
            Save();
        }

        private static void Save() => File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Values, Formatting.Indented));

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0)
        {
            Values.TryGetValue(key, out object v);
            return v is long l ? (int)l : v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
            => Values.TryGetValue(key, out object v) && (v is double || v is float) ? System.Convert.ToSingle(v) : defaultValue;

        public static string GetString(string key, string defaultValue = "")
            => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        // Forgets the values read so far (a new process reads the file again).
        internal static void Reload() => s_Values = null;
    }
}
