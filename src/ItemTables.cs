using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// The game's item tables (products, factories, decoratives, in-store decoratives, sellers,
/// customer types), read once from GameItems.json beside the assembly. Prices sent by the server's
/// welcome answer overwrite the table prices afterwards (Factory, Decoratives, InGameDecoratives).
/// </summary>
internal static class ItemTables
{
    public const string FileName = "GameItems.json";
    private static JsonElement root;
    private static bool loaded;

    public static JsonElement Root
    {
        get
        {
            if (!loaded)
            {
                string path = Path.Combine(AppContext.BaseDirectory, FileName);
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("Item tables not found", path);
                }
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    root = doc.RootElement.Clone();
                }
                loaded = true;
            }
            return root;
        }
    }

    public static JsonElement.ArrayEnumerator List(string name)
    {
        return Root.GetProperty(name).EnumerateArray();
    }

    public static int Int(JsonElement e, string name, int fallback = 0)
    {
        JsonElement v;
        return e.TryGetProperty(name, out v) ? v.GetInt32() : fallback;
    }

    public static string Str(JsonElement e, string name)
    {
        JsonElement v;
        return e.TryGetProperty(name, out v) ? v.GetString() : null;
    }

    public static int[] Ints(JsonElement e, string name)
    {
        JsonElement v;
        if (!e.TryGetProperty(name, out v))
        {
            return new int[0];
        }
        int[] result = new int[v.GetArrayLength()];
        int i = 0;
        foreach (JsonElement x in v.EnumerateArray())
        {
            result[i++] = x.GetInt32();
        }
        return result;
    }

    /// <summary>
    /// Reads an enum member named in the table; false when the enum has no such member.
    /// </summary>
    public static bool TryEnum<T>(JsonElement e, string name, out T value) where T : struct
    {
        string s = Str(e, name);
        return Enum.TryParse<T>(s, out value) && Enum.IsDefined(typeof(T), value);
    }

    /// <summary>
    /// Parses a comma-separated list of whole numbers as the server's price settings send them
    /// ("100,150,200"); returns null for an empty or unreadable text.
    /// </summary>
    public static int[] ParseCsv(string csv)
    {
        if (string.IsNullOrEmpty(csv))
        {
            return null;
        }
        string[] parts = csv.Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
        int[] result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            float f;
            if (!float.TryParse(parts[i].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
            {
                return null;
            }
            result[i] = (int)f;
        }
        return result.Length == 0 ? null : result;
    }
}
