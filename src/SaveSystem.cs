using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The key/value store behind SavingScript. Values live in memory and SaveToDisk writes them all
/// to one file under Application.persistentDataPath, which the first use in a run reads back.
/// </summary>
public static class SaveSystem
{
    static Dictionary<string, string> data;

    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    static Dictionary<string, string> Data
    {
        get
        {
            if (data == null)
            {
                data = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, string>();
            }
            return data;
        }
    }

    public static bool HasKey(string key)
    {
        return Data.ContainsKey(key);
    }

    public static void SetString(string key, string value)
    {
        Data[key] = value;
    }

    public static string GetString(string key)
    {
        string value;
        return Data.TryGetValue(key, out value) ? value : "";
    }

    public static void SetInt(string key, int value)
    {
        Data[key] = value.ToString(CultureInfo.InvariantCulture);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        string value;
        return Data.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        Data[key] = value.ToString("R", CultureInfo.InvariantCulture);
    }

    public static float GetFloat(string key)
    {
        string value;
        return Data.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0f;
    }

    public static void SaveToDisk()
    {
        File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }
}
