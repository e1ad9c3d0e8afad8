/*
 * Static tables of the supported languages, their culture names and the Unity system languages
 * that map to them, read by LocalizationService.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles {

    public static class LocalizationConstants {
        /// <summary>
        /// LocalizationService stores these as ints in PlayerPrefs, with 0 (Invalid) meaning no
        /// preference, so changing values alters saved choices.
        /// </summary>
        public enum Language {
            Invalid = 0,
            English = 22,
            Italian = 23
        }

        public static Language DEFAULT_LANGUAGE = Language.English;

        public static List<Language> supportedLanguages = new List<Language> {
            LocalizationConstants.Language.English, LocalizationConstants.Language.Italian
        };

        /// <summary>
        /// Every language passed to LoadLanguage needs an entry here, or the dictionary lookup
        /// throws.
        /// </summary>
        public static Dictionary<Language, string> cultureNameForLanguage = new Dictionary<Language, string> {
            { Language.English, "en-US"},
            { Language.Italian, "it-IT"}
        };

        public static Dictionary<UnityEngine.SystemLanguage, Language> languageForSystemLanguage = new Dictionary<UnityEngine.SystemLanguage, Language> {
            { UnityEngine.SystemLanguage.English, LocalizationConstants.Language.English },
            { UnityEngine.SystemLanguage.Italian, LocalizationConstants.Language.Italian },
        };

        public static string LanguageKeyToFullName(Language language) {
            return language.ToString();
        }


    }
}
