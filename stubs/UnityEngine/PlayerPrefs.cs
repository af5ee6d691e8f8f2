// Stand-in for UnityEngine.PlayerPrefs: in memory, kept in persistentDataPath/playerprefs.txt when that is set.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        private static string FilePath => Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        /// <summary>
        /// Ints and strings share one table here, so GetInt parses a numeric string set by
        /// SetString; the engine keeps the types apart.
        /// </summary>
        public static int GetInt(string pKey, int pDefault = 0) => _values.TryGetValue(pKey, out string v) && int.TryParse(v, out int i) ? i : pDefault;
        public static string GetString(string pKey, string pDefault = "") => _values.TryGetValue(pKey, out string v) ? v : pDefault;
        public static void SetInt(string pKey, int pValue) => Set(pKey, pValue.ToString());
        public static void SetString(string pKey, string pValue) => Set(pKey, pValue ?? "");

        public static void DeleteAll()
        {
            _values.Clear();
            Save();
        }

        private static void Set(string pKey, string pValue)
        {
            // Each change is written to the file at once, while the engine writes only on Save or
            // quit.
            _values[pKey] = pValue;
            Save();
        }

        // One key=value a line; backslash, newline and '=' in keys are escaped.
        public static void Save()
        {
            if (FilePath == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in _values) lines.Add(Escape(kv.Key).Replace("=", "\\e") + "=" + Escape(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }

        internal static void Load()
        {
            _values.Clear();
            if (FilePath == null || !File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) _values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
            }
        }

        private static string Escape(string pS) => pS.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string pS)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < pS.Length; i++)
            {
                if (pS[i] != '\\' || i + 1 == pS.Length) { sb.Append(pS[i]); continue; }
                char c = pS[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
            }
            return sb.ToString();
        }
    }
}
