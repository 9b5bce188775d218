// Stand-in for Unity's input settings: reads the virtual buttons and axes from the game's Settings/InputManager.txt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class InputSettings
    {
        static Dictionary<string, string[][]> map;

        // Each line: NAME = KEYS for a button, NAME = NEGATIVE KEYS | POSITIVE KEYS for an axis.
        static Dictionary<string, string[][]> Map
        {
            get
            {
                return map ?? (map = SettingsFile.Read("InputManager.txt").ToDictionary(
                    e => e.Key, e => e.Value.Split('|').Select(s => s.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray()));
            }
        }

        static IEnumerable<KeyCode> Parse(string[] names) => names.Select(n => Enum.Parse<KeyCode>(n, true));

        internal static IEnumerable<KeyCode> Keys(string button)
            => Map.TryGetValue(button, out string[][] v) ? Parse(v[v.Length - 1]) : Enumerable.Empty<KeyCode>();

        internal static float Axis(string axis, HashSet<KeyCode> held)
        {
            if (!Map.TryGetValue(axis, out string[][] v) || v.Length < 2) return 0f;
            return (Parse(v[1]).Any(held.Contains) ? 1f : 0f) - (Parse(v[0]).Any(held.Contains) ? 1f : 0f);
        }
    }
}
