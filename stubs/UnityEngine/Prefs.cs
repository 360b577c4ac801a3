// Stand-in for Unity's PlayerPrefs and JsonUtility (not the real engine): prefs in a JSON file (in memory for tests), JSON of serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file; // null: in memory only
        static readonly JsonSerializerOptions readable = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // file mode: the file named by PLAYERPREFS (default playerprefs.json), read now and written by Save
        internal static void Reset(bool inMemory)
        {
            values = new Dictionary<string, object>();
            file = null;
            if (inMemory) return;
            string name = Environment.GetEnvironmentVariable("PLAYERPREFS");
            file = string.IsNullOrEmpty(name) ? "playerprefs.json" : name;
            if (!File.Exists(file)) return;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind == JsonValueKind.String) values[p.Name] = p.Value.GetString();
                    else if (p.Value.ValueKind != JsonValueKind.Number) continue;
                    else if (p.Value.TryGetInt32(out int i) && p.Value.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0) values[p.Name] = i;
                    else values[p.Name] = (float)p.Value.GetDouble();
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                Debug.LogWarning("PlayerPrefs file " + file + " is not valid JSON; starting empty");
            }
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        // a missing key, or one of another type, gives the default
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); }

        // Every key with its value (int, float or string), by key; for the host's listing.
        public static IEnumerable<KeyValuePair<string, object>> Entries => values.OrderBy(p => p.Key, StringComparer.Ordinal).ToArray();

        public static void Save()
        {
            // In memory mode Save writes nothing, unlike Unity, whose Save writes the prefs to
            // disk.
            if (file == null) return;
            var json = new StringBuilder("{\n");
            int n = 0;
            foreach (var p in Entries)
            {
                json.Append("  ").Append(JsonSerializer.Serialize(p.Key, readable)).Append(": ");
                if (p.Value is float f)
                {
                    string s = float.IsFinite(f) ? f.ToString("R", CultureInfo.InvariantCulture) : "0";
                    json.Append(s.IndexOfAny(new[] { '.', 'E' }) < 0 ? s + ".0" : s);
                }
                else if (p.Value is int i) json.Append(i.ToString(CultureInfo.InvariantCulture));
                else json.Append(JsonSerializer.Serialize((string)p.Value, readable));
                json.Append(++n < values.Count ? ",\n" : "\n");
            }
            json.Append("}\n");
            string tmp = file + ".tmp";
            File.WriteAllText(tmp, json.ToString());
            File.Move(tmp, file, true);
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        // null for null or "" (as the game relies on); invalid JSON throws ArgumentException
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            JsonNode node;
            try { node = JsonNode.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            return (T)FromNode(node, typeof(T));
        }

        static JsonNode ToNode(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                // A UnityEngine.Object reference is written as null in this stub, unlike Unity,
                // which writes an object holding its instance ID.
                case Object _: return null;
                case IList list:
                    var a = new JsonArray();
                    foreach (var x in list) a.Add(ToNode(x));
                    return a;
            }
            if (v.GetType().IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
            var o = new JsonObject();
            foreach (var f in Serial.Fields(v.GetType())) o[f.Name] = ToNode(f.GetValue(v));
            return o;
        }

        static object FromNode(JsonNode node, Type t)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return node.GetValue<string>();
            if (t == typeof(bool)) return node.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (long)node.GetValue<double>());
            if (t.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), t, CultureInfo.InvariantCulture);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = node.AsArray().Select(x => FromNode(x, e)).ToArray();
                if (!t.IsArray) { var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); return l; }
                var arr = Array.CreateInstance(e, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (typeof(Object).IsAssignableFrom(t)) return null;
            object obj = Activator.CreateInstance(t, true);
            var o = node.AsObject();
            foreach (var f in Serial.Fields(t))
                if (o.TryGetPropertyValue(f.Name, out var n)) f.SetValue(obj, FromNode(n, f.FieldType));
            return obj;
        }
    }
}
