/*
 * Plays the tutorial that introduces construction sites and tiers. It refreshes the city from the
 * model, focuses on building node (1, 1, 9), highlights it and explains the concept in a speech.
 * It then focuses on level node (1, 1, 6) and highlights it with a hand. The level-selection flow
 * for that node is started but not waited for at once. Meanwhile the tutorial waits for the
 * start-level dialog to appear, talks about tiers and highlights the dialog's rewards panel. Only
 * after that does it wait for level selection to end and turn pinch zoom back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class ConstructionSitesAndMultipleTiersTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        /// <summary>
        /// TryShowingCityTutorialsCommand unlocks both features before this command's Run executes.
        /// </summary>
        public override List<string> FeatureUnlocks => new List<string>{UnlockableFeatures.CONSTRUCTION_SITES, UnlockableFeatures.TIERS};

        protected override IEnumerator Run()
        {
            // Refreshes the city view from the model before anything is focused or measured.
            _cityEngine.UpdateCity(_cityModel);
            _cityEngine.SetPinchZoomEnabled(false);

            NodePath focusedNodePath = new NodePath(1, 1, 9);

            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>()
                .ExecuteAsync(focusedNodePath);

            Rect constructionSiteRect = _cityEngine.ScreenRectOfBuildingNode(focusedNodePath);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(constructionSiteRect,
                    HighlightConstants.BUILDING_SCALE,
                    HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Raccoon,
                    LocaKeys.TUTORIAL_speech_restaurant_site_appears,
                    CharacterSpeechPanelLocation.Bottom);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // These funnel steps bracket the concept speech: one is recorded before it starts and
            // one after it finishes.
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.restaurant_info_tapped);
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_restaurant_concept, true);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.restaurant_info_continue);

            focusedNodePath = new NodePath(1, 1, 6);

            yield return _commandFactory.Get<FocusOnLevelNodeCommand>()
                .ExecuteAsync(focusedNodePath);

            Rect levelNodeRect = _cityEngine.ScreenRectOfLevelNode(focusedNodePath);
            highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(levelNodeRect,
                    HighlightConstants.LEVEL_NODE_SCALE,
                    HighlightShape.Circle)
                .SetupHandInCenter();

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level6_2_tapped);

            // This is kept as a Coroutine instead of being yielded here. The dialog wait, the
            // tiers speech and the rewards highlight therefore run while level selection is still
            // in progress, and the routine is yielded only at the end.
            Coroutine levelSelectedCommandRoutine = _commandFactory.Get<HandleLevelSelectedCommand>()
                .ExecuteAsync(focusedNodePath);
            var waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelDialogRoot>>();
            yield return waitForStartDialogLoading.ExecuteAsync();
            // The loaded dialog root supplies the canvas camera and rewards panel needed to turn
            // the panel's RectTransform into a screen rect.
            CityStartLevelDialogRoot startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_tiers_concept, true);

            Camera startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
            Rect rewardsPanelRect = (startLevelDialogRoot.rewardsPanel.transform as RectTransform).GetScreenRect(startLevelDialogCamera);

            highlightData = new HighlightAreaRoot.Data().
                SetupHighlightArea(rewardsPanelRect, 1.1f, HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_tiers_ui,
                    CharacterSpeechPanelLocation.Bottom);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level6_2_stage_info);
            yield return levelSelectedCommandRoutine;
            _cityEngine.SetPinchZoomEnabled(true);
        }
    }
}
