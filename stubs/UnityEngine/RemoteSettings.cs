// Stand-in for UnityEngine.RemoteSettings: values come from LoadJson (stand-in only).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        private static readonly Dictionary<string, JsonElement> _values = new Dictionary<string, JsonElement>();

        public static event Action Updated;

        public static int GetCount() => _values.Count;
        public static bool GetBool(string pKey, bool pDefault = false) =>
            _values.TryGetValue(pKey, out JsonElement e) && (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) ? e.GetBoolean() : pDefault;
        public static int GetInt(string pKey, int pDefault = 0) =>
            _values.TryGetValue(pKey, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : pDefault;
        public static string GetString(string pKey, string pDefault = "") =>
            _values.TryGetValue(pKey, out JsonElement e) ? (e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText()) : pDefault;

        // Stand-in only: stores a flat JSON object's values and raises Updated.
        public static void LoadJson(string pJson)
        {
            using (JsonDocument doc = JsonDocument.Parse(pJson))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject()) _values[p.Name] = p.Value.Clone();
            }
            Updated?.Invoke();
        }

        internal static void Reset()
        {
            _values.Clear();
            Updated = null;
        }
    }
}
