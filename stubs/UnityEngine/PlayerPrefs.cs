// Part of the stand-in for the Unity engine: PlayerPrefs, kept in a JSON file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Values are held in memory (loaded lazily) and written by Save, on pause, on quit and at process exit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static bool dirty, hooked;

        public static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string[]>();
                try { if (File.Exists(FilePath)) values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? values; }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                if (!hooked) { hooked = true; AppDomain.CurrentDomain.ProcessExit += (s, a) => Save(); }
                return values;
            }
        }

        static void Set(string key, string type, string value) { Values[key] = new[] { type, value }; dirty = true; }
        static string Get(string key, string type) => Values.TryGetValue(key, out var v) && v.Length == 2 && v[0] == type ? v[1] : null;

        public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s", value ?? "");
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, "i"); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") => Get(key, "s") ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); dirty = true; Save(); }

        public static void Save()
        {
            if (values == null || !dirty) return;
            try
            {
                var tmp = FilePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(values));
                File.Move(tmp, FilePath, true);
                dirty = false;
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs not saved: " + e.Message); }
        }
    }
}
