/*
 * Stand-in for the Unity engine, written from the scripts' calls: PlayerPrefs, kept in a text file
 * (one "key<TAB>i|s<TAB>value" line each) so that values survive from one run to the next, as on a
 * phone. The host and the tests choose the file with Open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path = "playerprefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(path))
                        foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                            values[f[0]] = f[1] == "i" ? int.Parse(f[2]) : (object)f[2];
                }
                return values;
            }
        }

        public static void Open(string file)
        {
            path = file;
            values = null;
        }

        public static IEnumerable<KeyValuePair<string, object>> All { get { return Values.OrderBy(p => p.Key); } }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>Also called by every change: the file is what a restart reads.</summary>
        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }
    }
}
