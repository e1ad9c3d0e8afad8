/*
 * Base for localizing a TextMeshPro label: subclasses supply the text lookup and the
 * language-change subscription, while enabling subscribes and refreshes at once, and disabling
 * unsubscribes.
 */
using System.Globalization;
using TMPro;
using UnityEngine;

namespace alsanor.spiritbubbles {

    // Shows the localized text for its key on the TextMeshPro text beside it, again whenever the language changes.
    public abstract class ATextMeshProLocalizer : MonoBehaviour {

        public string key;

        private TMP_Text _text;

        public abstract CultureInfo CultureInfo { get; }

        protected abstract string GetText(string key);

        protected abstract void AddLanguageChangedListener();

        protected abstract void RemoveLanguageChangedListener();

        protected virtual void OnEnable() {
            AddLanguageChangedListener();
            Refresh();
        }

        protected virtual void OnDisable() {
            RemoveLanguageChangedListener();
        }

        public void Refresh() {
            // An empty key leaves the label's current text untouched; the TMP_Text is looked up on
            // first use and cached, and if there is none, Refresh does nothing.
            if (string.IsNullOrEmpty(key)) {
                return;
            }
            if (_text == null) {
                _text = GetComponent<TMP_Text>();
            }
            if (_text != null) {
                _text.text = GetText(key);
            }
        }
    }
}
