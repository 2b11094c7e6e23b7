// Stand-in for Unity's UnityEngine.PlayerPrefs (engine stand-in): int, float and string preferences kept
// in memory and written as JSON to PlayerPrefs.json in the data folder (on Save and at the end of a frame).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static bool dirty;

        static string FilePath
        {
            get { return Path.Combine(Application.DataRoot, "PlayerPrefs.json"); }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, JsonElement>();
                    try
                    {
                        if (File.Exists(FilePath))
                            values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? values;
                    }
                    catch (JsonException e)
                    {
                        Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message);
                    }
                }
                return values;
            }
        }

        // A null key is taken as the empty key, as the player's native store does with a null string.
        static void Set(string key, object value)
        {
            Values[key ?? ""] = JsonSerializer.SerializeToElement(value);
            dirty = true;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key ?? "", out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key ?? "", out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key ?? "", out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key ?? "");
        }

        public static void DeleteKey(string key)
        {
            dirty |= Values.Remove(key ?? "");
        }

        public static void DeleteAll()
        {
            Values.Clear();
            dirty = true;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            dirty = false;
        }

        internal static void Flush()
        {
            if (dirty)
                Save();
        }

        // Forgets the in-memory copy so the next access reads the file again (tests that change UNITY_DATA_DIR).
        public static void Reload()
        {
            values = null;
            dirty = false;
        }
    }
}
