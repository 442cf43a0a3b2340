// Stand-in for UnityEngine's PlayerPrefs (Unity is not available here): a JSON file in
// Application.persistentDataPath, read when first needed and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, object> _values;   // int, float or string
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath) Load();
                return _values;
            }
        }

        private static void Load()
        {
            _loadedFrom = FilePath;
            _values = new Dictionary<string, object>();
            if (!File.Exists(_loadedFrom)) return;
            using var doc = JsonDocument.Parse(File.ReadAllText(_loadedFrom));
            foreach (var entry in doc.RootElement.EnumerateObject())
            {
                JsonElement v = entry.Value.GetProperty("value");
                switch (entry.Value.GetProperty("type").GetString())
                {
                    case "int": _values[entry.Name] = v.GetInt32(); break;
                    case "float": _values[entry.Name] = v.GetSingle(); break;
                    default: _values[entry.Name] = v.GetString(); break;
                }
            }
        }

        private static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var kv in Values)
                {
                    w.WriteStartObject(kv.Key);
                    switch (kv.Value)
                    {
                        case int i: w.WriteString("type", "int"); w.WriteNumber("value", i); break;
                        case float f: w.WriteString("type", "float"); w.WriteNumber("value", f); break;
                        default: w.WriteString("type", "string"); w.WriteString("value", (string)kv.Value); break;
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            string tmp = FilePath + ".tmp";
            File.WriteAllBytes(tmp, stream.ToArray());
            File.Move(tmp, FilePath, true);
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Unlike Unity, which keeps changes in memory until Save is called or the application
            // quits, this stub rewrites the whole file on every set or delete, which is why Save
            // does nothing.
            Write();
        }

        private static T Get<T>(string key, T defaultValue) =>
            Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        /// <summary>Every change is already on disk; kept for the callers.</summary>
        public static void Save() { }

        /// <summary>Drops the cache so the file is read again (Host.Reset).</summary>
        internal static void Forget()
        {
            _values = null;
            _loadedFrom = null;
        }
    }
}
