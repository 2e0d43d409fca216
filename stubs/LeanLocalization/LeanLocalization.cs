// Stand-in for Lean.Localization (Lean Localization): phrases per language, read from the data files that ship
// with the game (<Resources>/Localization/<Language>.txt, one `Name = text` a line). The chosen language is kept in
// PlayerPrefs as the LeanLocalization component keeps it (Save Load: When Changed).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Lean.Localization
{
    public static class LeanLocalization
    {
        private static readonly Dictionary<string, Dictionary<string, string>> s_Phrases = new Dictionary<string, Dictionary<string, string>>();

        private const string SaveKey = "LeanLocalization.CurrentLanguage";

        private static string s_CurrentLanguage;

        internal static string CurrentLanguage => s_CurrentLanguage ??= PlayerPrefs.GetString(SaveKey, "English");

        // Raised when the language changes: the localized components translate themselves again.
        internal static event Action OnLocalizationChanged;

        // The phrase `name` in the current language; when it has none, the fallback, or defaultText when the fallback is empty.
        // Tokens ({{TokenName}}) stay as they are: no token is set.
        public static string GetTranslationText(string name, string fallback = null, string defaultText = null, bool replaceTokens = true)
        {
            if (name != null && Phrases(CurrentLanguage).TryGetValue(name, out string text)) return text;
            return string.IsNullOrEmpty(fallback) && defaultText != null ? defaultText : fallback;
        }

        public static void SetCurrentLanguageAll(string newLanguage)
        {
            if (newLanguage == CurrentLanguage) return;
            s_CurrentLanguage = newLanguage;
            PlayerPrefs.SetString(SaveKey, newLanguage);
            OnLocalizationChanged?.Invoke();
        }

        private static Dictionary<string, string> Phrases(string language)
        {
            if (s_Phrases.TryGetValue(language, out Dictionary<string, string> phrases)) return phrases;
            phrases = new Dictionary<string, string>();
            string file = Path.Combine(Resources.Root, "Localization", language + ".txt");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                    int equals = line.IndexOf('=');
                    if (equals < 0) continue;
                    // "Name = text": the one space after '=' separates; a text may start with more (a phrase that follows a number).
                    string text = line.Substring(equals + 1).TrimEnd();
                    phrases[line.Substring(0, equals).Trim()] = (text.StartsWith(" ") ? text.Substring(1) : text).Replace("\\n", "\n");
                }
            }
            return s_Phrases[language] = phrases;
        }

        internal static void Clear()
        {
            s_Phrases.Clear();
            s_CurrentLanguage = null;
            OnLocalizationChanged = null;
        }
    }
}
