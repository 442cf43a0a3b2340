// Stand-in for Lean Localization (Lean.Localization.LeanLocalization): the current language and
// its phrases. The phrases are the game's data, read (lazily, with System.Text.Json) from
// <Application.dataPath>/Resources/Localization.json, shaped
//   { "English": { "PLAYER": "Player", "BEST": "BEST" }, "Chinese": { ... } }.
// Host.Reset() forgets the phrases read (they are read again when next asked) and puts
// CurrentLanguage back to English.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Lean.Localization
{
    public static class LeanLocalization
    {
        private static Dictionary<string, Dictionary<string, string>> _phrases;

        static LeanLocalization()
        {
            Host.OnReset += () => { _phrases = null; CurrentLanguage = "English"; };
        }

        public static string CurrentLanguage { get; set; } = "English";

        // The phrase for `key` in the current language, or null if there is none.
        public static string GetTranslationText(string key)
        {
            if (_phrases == null) _phrases = Load();
            string text = null;
            if (key != null && CurrentLanguage != null
                && _phrases.TryGetValue(CurrentLanguage, out Dictionary<string, string> language))
                language.TryGetValue(key, out text);
            return text;
        }

        private static Dictionary<string, Dictionary<string, string>> Load()
        {
            string path = Path.Combine(Application.dataPath, "Resources", "Localization.json");
            if (!File.Exists(path))
            {
                Debug.LogWarning("[LeanLocalization] no phrases at " + path);
                return new Dictionary<string, Dictionary<string, string>>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path))
                   ?? new Dictionary<string, Dictionary<string, string>>();
        }
    }
}
