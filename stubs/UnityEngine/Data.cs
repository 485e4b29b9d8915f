// Stand-in for UnityEngine's PlayerPrefs (string values kept in the file at Host.PrefsPath) and
// JsonUtility (the public fields of an object, through System.Text.Json).
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ??= File.Exists(Host.PrefsPath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PrefsPath))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save() => File.WriteAllText(Host.PrefsPath, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            var fields = new Dictionary<string, object>();
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                fields[f.Name] = f.GetValue(obj);
            return JsonSerializer.Serialize(fields, options);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            foreach (FieldInfo f in objectToOverwrite.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (doc.RootElement.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(objectToOverwrite, value.Deserialize(f.FieldType, options));
        }
    }
}
