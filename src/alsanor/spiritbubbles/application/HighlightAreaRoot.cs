/*
 * Drives a tutorial overlay that highlights a screen rectangle and shows a guiding hand and a
 * character speech bubble. Callers build a Data with its chained Setup methods. Configure then
 * passes the area to HighlightPanel and the speaker to HighlightCharacterSpeechPanel, and picks
 * the tap mode. Completion comes from the base class: both the whole-screen button and the
 * inherited continue button mark the root as completed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class HighlightAreaRoot : NonModalTutorialSceneRoot {

        public Button wholeScreenButton;
        public HighlightPanel highlightPanel;
        public HighlightHandPanel highlightHandPanel;
        public HighlightCharacterSpeechPanel highlightCharacterSpeechPanel;
        public Camera uiCamera;

        /// <summary>
        /// The base call registers the continue button and this line adds the whole-screen button,
        /// so a click on either one completes the step.
        /// </summary>
        public override void OnPostConstruct() {
            base.OnPostConstruct();
            this.wholeScreenButton.AddClickListener(this.HandleContinueButtonClicked);
        }

        /// <summary>
        /// The camera depth is set to the same value as the canvas sorting order, so this camera
        /// draws after any camera of lower depth.
        /// </summary>
        public override void SetZIndex(int zIndex) {
            base.SetZIndex(zIndex);
            this.uiCamera.depth = zIndex;
        }

        public void Configure(Data data) {

            this.highlightPanel.Configure(
                data.screenHighlightArea,
                data.highlightScale,
                data.highlightShape);
            this.highlightCharacterSpeechPanel.Configure(
                data.character,
                data.speechKey,
                data.speechLocation);

            this.ConfigureTapArea(data);
        }

        /// <summary>
        /// TapAnywhere turns on the full-screen button and hides the hand. TapInHighlight turns
        /// that button off and animates the hand over the highlighted area. Any other value throws.
        /// </summary>
        private void ConfigureTapArea(Data data) {
            switch (data.highlightInteractivity) {
                case HighlightInteractivity.TapAnywhere: {
                        this.wholeScreenButton.gameObject.SetActive(true);
                        this.highlightHandPanel.Hide();
                        break;
                    }
                case HighlightInteractivity.TapInHighlight: {
                        this.wholeScreenButton.gameObject.SetActive(false);
                        this.highlightHandPanel.Show(
                        data.screenHighlightArea,
                        data.handRelativePosition,
                        data.handRotation);
                        break;
                    }
                default:
                    throw new UnityException("Unsupported interactivity type: " + data.highlightInteractivity);
            }
        }

        /// <summary>
        /// A plain settings holder. Fields that no Setup call touches keep their C# defaults;
        /// highlightInteractivity stays at the enum default unless SetupHand is called.
        /// </summary>
        public class Data {

            public Rect screenHighlightArea;
            public float highlightScale;
            public HighlightShape highlightShape;
            public HighlightInteractivity highlightInteractivity;
            public Vector2 handRelativePosition;
            public float handRotation;
            public CharacterType character;
            public string speechKey;
            public CharacterSpeechPanelLocation speechLocation;

            public Data SetupHighlightArea( Rect screenHighlightArea, float highlightScale, HighlightShape highlightShape) {
                this.screenHighlightArea = screenHighlightArea;
                this.highlightScale = highlightScale;
                this.highlightShape = highlightShape;
                return this;
            }

            public Data SetupCharacter( CharacterType character, string speechKey, CharacterSpeechPanelLocation speechLocation) {
                this.character = character;
                this.speechKey = speechKey;
                this.speechLocation = speechLocation;
                return this;
            }

            /// <summary>
            /// Also switches the mode to TapInHighlight. The position is a fraction of the
            /// highlight container's size, so (0.5, 0.5) is its centre.
            /// </summary>
            public Data SetupHand( Vector2 handRelativePosition, float handRotation = 0.0f) {
                this.highlightInteractivity = HighlightInteractivity.TapInHighlight;
                this.handRelativePosition = handRelativePosition;
                this.handRotation = handRotation;
                return this;
            }

            public Data SetupHandInCenter( float handRotation = 0.0f ) {
                return this.SetupHand( new Vector2( 0.5f, 0.5f ), handRotation);
            }
        }
    }
}
