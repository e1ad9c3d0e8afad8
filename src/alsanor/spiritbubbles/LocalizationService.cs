/*
 * Loads per-language localization dictionaries from Resources and resolves keys against them. The
 * lazily created singleton first loads the default language and keeps those dictionaries as the
 * fallback, then loads the player's saved language or a supported system language. Lookups try the
 * current dictionaries, then the fallback, then return the key itself. Each load sets the static
 * culture used for number formatting and dispatches languageChangedSignal.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles {

    public class LocalizationService {

        public static Signal languageChangedSignal = new Signal();

        public LocalizationConstants.Language PreferredLanguage {
            get {
                // An unset key returns 0, which is Language.Invalid.
                return (LocalizationConstants.Language)PlayerPrefs.GetInt(PREFERRED_LANGUAGE_KEY, 0);
            }
            set {
                PlayerPrefs.SetInt(PREFERRED_LANGUAGE_KEY, (int)value);
                // Setting saves the choice and switches dictionaries at once.
                LoadLanguage(value);
            }
        }

        private const string PREFERRED_LANGUAGE_KEY = "PREFERRED_LANGUAGE_KEY";

        private static LocalizationService _instance;
        private static CultureInfo _currentCulture;

        private LocalizationConstants.Language _loadedLanguage;
        private LocalizationDictionary[] _loadedDictionaries = new LocalizationDictionary[0];
        private LocalizationDictionary[] _loadedFallbackDictionaries = new LocalizationDictionary[0];

        public static LocalizationService Instance {
            get {
                // Initialize runs once, on first access, and may dispatch languageChangedSignal up
                // to twice.
                if (_instance == null) {
                    _instance = new LocalizationService();
                    _instance.Initialize();
                }
                return _instance;
            }
        }

        private void Initialize() {
            LoadFallbackLanguage();
            LoadMainLanguage();
        }

        private void LoadFallbackLanguage() {
            LocalizationConstants.Language defaultLanguage = LocalizationConstants.DEFAULT_LANGUAGE;
            LoadLanguage(defaultLanguage);
            // Must precede LoadMainLanguage, which overwrites _loadedDictionaries; the fallback
            // keeps the default language's array.
            _loadedFallbackDictionaries = _loadedDictionaries;
        }

        private void LoadMainLanguage() {
            LocalizationConstants.Language preferredLanguage = PreferredLanguage;
            if (preferredLanguage != LocalizationConstants.Language.Invalid) {
                LoadLanguage(preferredLanguage);
                return;
            }


            LocalizationConstants.Language systemLanguage = GetSystemLanguage();
            // When the system language equals the default, the dictionaries loaded as fallback
            // stay current and no reload is needed.
            if (systemLanguage != LocalizationConstants.Language.Invalid &&
                systemLanguage != LocalizationConstants.DEFAULT_LANGUAGE) {
                LoadLanguage(systemLanguage);
            }
        }

        public void LoadLanguage(LocalizationConstants.Language language) {
            // Loads every LocalizationDictionary asset under Resources/Localization/<enum name>,
            // e.g. Localization/Italian.
            _loadedDictionaries = Resources.LoadAll<LocalizationDictionary>("Localization/" + language.ToString());
            _loadedLanguage = language;
            _currentCulture = new CultureInfo(LocalizationConstants.cultureNameForLanguage[language]);
            languageChangedSignal.Dispatch();
        }

        public LocalizationConstants.Language GetSystemLanguage() {
            SystemLanguage sl = Application.systemLanguage;

            // Example: SystemLanguage.Italian maps to Italian, which is supported, so it is
            // returned; an unmapped language such as German returns Invalid.
            if (LocalizationConstants.languageForSystemLanguage.ContainsKey(sl)) {
                LocalizationConstants.Language l = LocalizationConstants.languageForSystemLanguage[sl];

                if (LocalizationConstants.supportedLanguages.Contains(l)) {
                    return l;
                }
            }

            return LocalizationConstants.Language.Invalid;
        }

        public string Localize(string key) {

            // Dictionaries are tried in load order; the first non-null translation wins.
            foreach (LocalizationDictionary d in _loadedDictionaries) {
                string s = d.Localize(key);
                if (s != null) {
                    return s;
                }
            }

            foreach (LocalizationDictionary d in _loadedFallbackDictionaries) {
                string s = d.Localize(key);
                if (s != null) {
                    SBDebug.LogWarning("Loca key fallback to en", "[" + key + "]. Language: " + _loadedLanguage.ToString());
                    return s;
                }
            }

            SBDebug.LogWarning("Loca key not found", "[" + key + "].");

            // Returning the key itself means a missing entry shows the raw key.
            return key;
        }

        public static string Format(string key, params object[] parameters) {
            string value = Instance.Localize(key);
            return string.Format(value, parameters);
        }

        public static string FormatNumber(int number) {
            // Example: 1234567 becomes "1,234,567" for en-US and "1.234.567" for it-IT.
            // _currentCulture is only set by LoadLanguage, and this static method does not touch
            // Instance.
            return number.ToString("N0", _currentCulture);
        }

        private CultureInfo GetCurrentCultureInternal() {
            return _currentCulture;
        }

        public static CultureInfo GetCurrentCulture() {
            return Instance.GetCurrentCultureInternal();
        }

        public static LocalizationConstants.Language GetCurrentLanguage() {
            return Instance._loadedLanguage;
        }
    }
}
