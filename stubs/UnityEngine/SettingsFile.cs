// Stand-in for the settings assets a Unity build ships: reads the game's plain Settings/*.txt files.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class SettingsFile
    {
        // Settings/NAME beside the program: one `key = value` a line, '#' starts a comment, both sides
        // are trimmed and a value in double quotes keeps its inner spaces. No file gives no entries.
        internal static Dictionary<string, string> Read(string name)
        {
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.Ordinal);
            string path = Path.Combine(AppContext.BaseDirectory, "Settings", name);
            if (!File.Exists(path)) return result;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                string value = line.Substring(eq + 1).Trim();
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"') value = value.Substring(1, value.Length - 2);
                result[line.Substring(0, eq).Trim()] = value;
            }
            return result;
        }
    }
}
