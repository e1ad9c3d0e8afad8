/*
 * Places and fills the tutorial speech bubble. CharacterType.None hides it; any other type moves
 * the bubble onto an anchor chosen by location and sets the localized name and speech texts. The
 * name comes from the character descriptions config and the speech from the key passed in.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public class HighlightCharacterSpeechPanel : MonoBehaviour {

        public RectTransform speechPanel;
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI speechLabel;

        public CharacterDescriptionsConfig characterDescriptionsConfig;

        /// <summary>
        /// Holds one anchor per speech panel location, in the enum's order.
        /// </summary>
        public List<RectTransform> anchors;

        public void Configure(CharacterType characterType, string characterSpeechKey, CharacterSpeechPanelLocation panelLocation ) {
            if (characterType == CharacterType.None) {
                Hide();
            } else {
                Show( characterType, characterSpeechKey, panelLocation );
            }
        }

        private void Hide() {
            this.speechPanel.gameObject.SetActive(false);
        }

        private void Show(CharacterType characterType, string characterSpeechKey, CharacterSpeechPanelLocation panelLocation) {
            SetupPosition(panelLocation);
            SetupTexts( characterType, characterSpeechKey );
        }

        /// <summary>
        /// The integer value of the location enum indexes anchors. An index past the end of the
        /// list logs a warning, and the bubble keeps its previous position.
        /// </summary>
        private void SetupPosition(CharacterSpeechPanelLocation panelLocation) {
            int locationIndex = (int)panelLocation;
            RectTransform anchorTransform = null;
            if ( locationIndex < this.anchors.Count ) {
                anchorTransform = this.anchors[locationIndex];
            }else {
                SBDebug.LogWarning( "Container not found for location: " + panelLocation );
            }

            if ( anchorTransform != null ) {
                this.speechPanel.transform.position = anchorTransform.transform.position;
            }
        }

        /// <summary>
        /// When no description exists for the character, the name label is cleared, but the speech
        /// text is still set from the key.
        /// </summary>
        private void SetupTexts(CharacterType characterType, string characterSpeechKey) {
            CharacterDescriptionsConfigEntry entry = this.characterDescriptionsConfig.GetDescriptionForType(characterType);
            if (entry != null) {
                this.nameLabel.text = L.Format(entry.nameKey);
            }else {
                this.nameLabel.text = string.Empty;
                SBDebug.LogWarning("Character description not found for character: " + characterType);
            }
               
            this.speechLabel.text = L.Format(characterSpeechKey);
        }
    }
}
