// Stand-in for UnityEngine's PlayerPrefs: ints, floats and strings kept in PlayerPrefs.json under
// Application.persistentDataPath, read at first use and written on Save() (and on quit).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Dictionary<string, object> _values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
                        foreach (KeyValuePair<string, int> p in s.ints) _values[p.Key] = p.Value;
                        foreach (KeyValuePair<string, float> p in s.floats) _values[p.Key] = p.Value;
                        foreach (KeyValuePair<string, string> p in s.strings) _values[p.Key] = p.Value;
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Store s = new Store();
            foreach (KeyValuePair<string, object> p in Values)
            {
                if (p.Value is int) s.ints[p.Key] = (int)p.Value;
                else if (p.Value is float) s.floats[p.Key] = (float)p.Value;
                else s.strings[p.Key] = (string)p.Value;
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void Reset() { _values = null; }
    }
}
