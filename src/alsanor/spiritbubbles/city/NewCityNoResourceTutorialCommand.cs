/*
 * Introduces the second city and points the player to the resource bar. With pinch zoom off, the
 * camera focuses on level node (2, 1, 1) and the raccoon introduces the city. The resource bar
 * panel is then highlighted with a speech panel placed at the top. Zoom is enabled again once that
 * highlight finishes.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class NewCityNoResourceTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public AuxEnginesHolder _auxScenesHolder { private get; set; }

        protected override IEnumerator Run()
        {
            NodePath focusedNodePath = new NodePath(2, 1, 1);

            _cityEngine.SetPinchZoomEnabled(false);

            yield return _commandFactory.Get<FocusOnLevelNodeCommand>()
                .ExecuteAsync(focusedNodePath);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_new_city_intro, true);

            IResourceBarEngine resourceBarEngine = _auxScenesHolder.resourceBarEngine;
            Camera resourceBarCamera = resourceBarEngine.GetCamera();
            // The rect is converted with the resource bar's own camera, because that panel is
            // rendered by that camera and not by the city view.
            Rect resourcePanelRect = (resourceBarEngine.GetResourceBarPanel().transform as RectTransform).GetScreenRect(resourceBarCamera);

            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(resourcePanelRect, 1.1f, HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_new_city_no_resources,
                    CharacterSpeechPanelLocation.Top);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _cityEngine.SetPinchZoomEnabled(true);
        }
    }
}
