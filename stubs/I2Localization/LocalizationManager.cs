// Stand-in for the I2 Localization plug-in: looks terms up in the plain terms file shipped with the game (Settings/Localization.txt); the language is English.
using System.Collections.Generic;

namespace I2.Loc
{
    /// <summary>
    /// Terms come from Settings/Localization.txt beside the program (<c>term = text</c> lines), read
    /// once on first use. A term the file lacks translates to the term itself.
    /// </summary>
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        public static string CurrentLanguage => "English";

        public static string GetTranslation(string Term)
        {
            if (Term == null) return null;
            if (terms == null) terms = UnityEngine.SettingsFile.Read("Localization.txt");
            return terms.TryGetValue(Term, out string text) ? text : Term;
        }
    }
}
