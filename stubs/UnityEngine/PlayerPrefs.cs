// Plain stand-in for Unity's PlayerPrefs: keys kept in the file Engine.PrefsPath (memory only when it is empty).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // File format, one key a line: type (i, f or s), key and value, tab-separated; \, tab and line breaks escaped.
        static Dictionary<string, object> keys;
        static string path;

        static PlayerPrefs()
        {
            Engine.Resetting += () => keys = null;
            // As Unity saves on quit; a file whose folder is gone by then is let be.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Save(); } catch (IOException) { } };
        }

        static Dictionary<string, object> Keys
        {
            get
            {
                if (keys != null) return keys;
                keys = new Dictionary<string, object>();
                path = Engine.PrefsPath;
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        string v = Regex.Unescape(p[2]);
                        keys[Regex.Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return keys;
            }
        }

        static T Get<T>(string key, T defaultValue) => Keys.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Keys[key] = value;
        public static void SetFloat(string key, float value) => Keys[key] = value;
        public static void SetString(string key, string value) => Keys[key] = value;
        public static void DeleteKey(string key) => Keys.Remove(key);

        static string Text(object v) => Convert.ToString(v, CultureInfo.InvariantCulture);
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        /// <summary>Writes the keys to the file they were loaded from (also done at process exit).</summary>
        public static void Save()
        {
            if (keys == null || string.IsNullOrEmpty(path)) return;
            File.WriteAllLines(path, keys.Select(k => (k.Value is int ? "i" : k.Value is float ? "f" : "s") + "\t" + Escape(k.Key) + "\t" + Escape(Text(k.Value))));
        }

        /// <summary>Stand-in's own, for the start program's prefs command: every key, sorted, with its value as text.</summary>
        public static IEnumerable<KeyValuePair<string, string>> AllForDisplay() =>
            Keys.OrderBy(k => k.Key, StringComparer.Ordinal).Select(k => new KeyValuePair<string, string>(k.Key, Text(k.Value))).ToList();
    }
}
