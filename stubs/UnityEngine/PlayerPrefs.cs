// Stand-in for Unity's PlayerPrefs, written for this project (not the maker's code).
// With path set, values come from that file ("key\ttype\tvalue" lines) and every change is written back.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static string path;
        static string loadedPath;
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static Dictionary<string, object> Values()
        {
            if (loadedPath != path)
            {
                loadedPath = path;
                values.Clear();
                if (path != null && File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3)
                        {
                            values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values().TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Values()[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        public static void Save()
        {
            // With no path, values live only in memory until the process ends, whereas Unity keeps
            // them on disk.
            if (path == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values())
            {
                lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t" + System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(path, lines);
        }
    }
}
