/*
 * Runs the restaurant tutorial as a coroutine. With pinch zoom off, the camera focuses on building
 * node (1, 1, 9), that building's screen rect is highlighted with a raccoon speech and a centered
 * hand, and then the restaurant selection flow runs. When the autoOpenLevels feature flag is set,
 * the tutorial then focuses on level node (1, 1, 10) and starts its level-selection flow.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class BuildRestaurantTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }

        [Inject]
        public FeatureFlags _featureFlags { private get; set; }

        protected override IEnumerator Run()
        {
            NodePath focusedNodePath = new NodePath(1, 1, 9);

            // Zoom stays off while the building is focused and highlighted, so the camera holds
            // still and the measured rect stays valid.
            _cityEngine.SetPinchZoomEnabled(false);

            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>()
                .ExecuteAsync(focusedNodePath);

            // The rect is read only after the focus command has finished, so it matches the
            // building's settled on-screen position.
            Rect constructionSiteRect = _cityEngine.ScreenRectOfBuildingNode(focusedNodePath);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                    .SetupHighlightArea(constructionSiteRect,
                        HighlightConstants.BUILDING_SCALE,
                        HighlightShape.RoundRect)
                    .SetupCharacter(CharacterType.Raccoon,
                        LocaKeys.TUTORIAL_speech_restaurant_ready,
                        CharacterSpeechPanelLocation.Bottom)
                    .SetupHandInCenter();

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            yield return _commandFactory.Get<SelectRestaurantCommand>().ExecuteAsync(focusedNodePath);
            // Zoom comes back only after the selection command has returned, before the optional
            // level step.
            _cityEngine.SetPinchZoomEnabled(true);

            if (_featureFlags.autoOpenLevels)
            {
                yield return OpenLevel10();
            }
        }

        private IEnumerator OpenLevel10()
        {
            NodePath level10Path = new NodePath(1, 1, 10);
            yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(level10Path, 1f);
            yield return _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(level10Path);
        }
    }
}
