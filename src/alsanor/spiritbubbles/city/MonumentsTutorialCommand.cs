/*
 * Introduces monuments using the building at node (1, 1, 10). With pinch zoom off, the camera
 * focuses on it, the raccoon explains the concept, and a funnel step is recorded once that speech
 * finishes. The building is then highlighted with a tap prompt and a hand, and the monument
 * selection flow runs for the node before zoom is restored.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class MonumentsTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        protected override IEnumerator Run()
        {
            NodePath focusedNodePath = new NodePath(1, 1, 10);

            _cityEngine.SetPinchZoomEnabled(false);

            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>()
                .ExecuteAsync(focusedNodePath);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_monument_concept, true);

            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.monument_info_continue);

            // The rect is read after the focus and the speech have finished, so it matches the
            // building's settled screen position.
            Rect monumentRect = _cityEngine.ScreenRectOfBuildingNode(focusedNodePath);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(monumentRect,
                    HighlightConstants.BUILDING_SCALE,
                    HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Raccoon,
                    LocaKeys.TUTORIAL_speech_monument_tap_incentive,
                    CharacterSpeechPanelLocation.Bottom)
                .SetupHand(new Vector2(0.5f,0.3f));

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            yield return _commandFactory.Get<SelectMonumentCommand>().ExecuteAsync(focusedNodePath);
            _cityEngine.SetPinchZoomEnabled(true);
        }
    }
}
