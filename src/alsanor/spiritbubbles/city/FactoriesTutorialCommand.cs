/*
 * Guides the player to the factory at building node (1, 1, 11). With pinch zoom off, the camera
 * focuses on it, the raccoon explains factories, and the node is highlighted with a tap prompt and
 * a centered hand. After the highlight finishes, the factory selection flow runs for that node as
 * a Building selection, and pinch zoom is re-enabled once it returns.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class FactoriesTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        protected override IEnumerator Run()
        {
            NodePath focusedNodePath = new NodePath(1, 1, 11);

            _cityEngine.SetPinchZoomEnabled(false);

            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>()
                .ExecuteAsync(focusedNodePath);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_factory_concept, true);

            // The rect is measured only after focusing and the speech have finished, so it matches
            // where the camera left the building.
            Rect factoryRect = _cityEngine.ScreenRectOfBuildingNode(focusedNodePath);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(factoryRect,
                    HighlightConstants.BUILDING_SCALE,
                    HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Raccoon,
                    LocaKeys.TUTORIAL_speech_factory_tap_incentive,
                    CharacterSpeechPanelLocation.Bottom)
                .SetupHandInCenter();

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            yield return _commandFactory.Get<SelectFactoryCommand>().ExecuteAsync(focusedNodePath, BuildingSelectionType.Building);
            _cityEngine.SetPinchZoomEnabled(true);
        }
    }
}
