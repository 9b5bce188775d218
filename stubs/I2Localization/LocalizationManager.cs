// Stand-in for the I2 Localization plug-in: looks terms up in the plain terms file shipped with the game (Settings/Localization.txt); the language is English.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    /// <summary>
    /// Terms come from Settings/Localization.txt beside the program, read once on first use. Each
    /// line is <c>term = text</c>; the term is everything before the first '=', both sides are
    /// trimmed, a text in double quotes keeps its inner spaces, and lines starting with '#' are
    /// comments. A term the file lacks translates to the term itself.
    /// </summary>
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        /// <summary>Where the terms file is read from.</summary>
        public static string TermsFile => Path.Combine(AppContext.BaseDirectory, "Settings", "Localization.txt");

        public static string CurrentLanguage => "English";

        public static string GetTranslation(string Term)
        {
            if (Term == null) return null;
            if (terms == null) terms = Load(TermsFile);
            return terms.TryGetValue(Term, out string text) ? text : Term;
        }

        static Dictionary<string, string> Load(string path)
        {
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.Ordinal);
            if (!File.Exists(path)) return result;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                string term = line.Substring(0, eq).Trim();
                string text = line.Substring(eq + 1).Trim();
                if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') text = text.Substring(1, text.Length - 2);
                result[term] = text;
            }
            return result;
        }
    }
}
