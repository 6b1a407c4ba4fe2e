// Stand-in for the Unity engine: the key/value store, kept in a plain text file (FilePath) that Save writes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // File format: one entry a line, "<type>\t<key>\t<value>", type i (int), f (float) or s (string);
        // backslash, tab, CR and LF in keys and values are written as \\ \t \r \n.
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        static string filePath = "PlayerPrefs.prefs";

        static PlayerPrefs() => Reload();

        // Stand-in only: where the store lives; setting it loads that file (missing file = empty store).
        public static string FilePath
        {
            get => filePath;
            set { filePath = value; Reload(); }
        }

        public static void SetInt(string key, int value) => store[key] = value;
        public static void SetFloat(string key, float value) => store[key] = value;
        public static void SetString(string key, string value) => store[key] = value ?? "";

        // A missing key or a value of another type gives the default.
        public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => store.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => store.ContainsKey(key);
        public static void DeleteKey(string key) => store.Remove(key);
        public static void DeleteAll() => store.Clear();

        public static void Save()
        {
            var text = new StringBuilder();
            var keys = new List<string>(store.Keys);
            keys.Sort(System.StringComparer.Ordinal);
            foreach (string key in keys)
            {
                object v = store[key];
                string type = v is int ? "i" : v is float ? "f" : "s";
                string value = v is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                             : v is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)v;
                text.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, text.ToString());
        }

        // Called on FilePath change and by EngineHost.Reset: unsaved changes are dropped.
        internal static void Reload()
        {
            store.Clear();
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return;
            foreach (string line in File.ReadAllText(filePath).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) store[key] = i;
                        break;
                    case "f":
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) store[key] = f;
                        break;
                    case "s":
                        store[key] = value;
                        break;
                }
            }
        }

        static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder(s.Length);
            for (int k = 0; k < s.Length; k++)
            {
                char c = s[k];
                if (c != '\\' || k + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++k];
                sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
            }
            return sb.ToString();
        }
    }
}
