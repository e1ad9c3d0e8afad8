/*
 * Connects the TextMeshPro localizer base class to LocalizationService: text and culture come from
 * the service, and Refresh is registered on languageChangedSignal so text updates when the
 * language changes.
 */
using System.Globalization;
using TMPro;
using UnityEngine;

namespace alsanor.spiritbubbles {
    public class SBTextLocalizer : ATextMeshProLocalizer {

        private LocalizationService LocalizationService {
            get {
                // Reading Instance creates and initializes the service on first use, loading its
                // dictionaries.
                return alsanor.spiritbubbles.LocalizationService.Instance;
            }
        }

        public override CultureInfo CultureInfo {
            get {
                return alsanor.spiritbubbles.LocalizationService.GetCurrentCulture();
            }
        }

        protected override string GetText(string key) {
            if (LocalizationService == null) {
                return string.Empty;
            }

            string text = LocalizationService.Localize(key);
            return text;
        }

        protected override void AddLanguageChangedListener() {
            // The signal is static, so the listener stays registered until removed.
            alsanor.spiritbubbles.LocalizationService.languageChangedSignal.AddListener(Refresh);
        }

        protected override void RemoveLanguageChangedListener() {
            alsanor.spiritbubbles.LocalizationService.languageChangedSignal.RemoveListener(Refresh);
        }
    }
}
