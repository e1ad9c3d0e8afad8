/*
 * Walks the player from the map into the first level. With pinch zoom off, the camera focuses on
 * level node (1, 1, 1), the raccoon gives a greeting and the node is highlighted. Level selection
 * is then started without waiting for it, and the tutorial waits for the start-level dialog to
 * appear and highlights its play button. After that highlight it plays the big-button click and
 * records a funnel step. It then builds gameplay parameters for tier 1 of that node and dispatches
 * the signal that loads gameplay.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class LaunchLevelFromMapTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public ApplicationSignals _applicationSignals { private get; set; }

        protected override IEnumerator Run()
        {
            NodePath firstNodePath = new NodePath(1, 1, 1);

            _cityEngine.SetPinchZoomEnabled(false);

            yield return _commandFactory.Get<FocusOnLevelNodeCommand>()
                .ExecuteAsync(firstNodePath);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_welcome_intro, true);

            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.pockets_greetings_continue);

            Rect levelNodeRect = _cityEngine.ScreenRectOfLevelNode(firstNodePath);
            HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(levelNodeRect,
                    HighlightConstants.LEVEL_NODE_SCALE,
                    HighlightShape.Circle)
                .SetupCharacter(CharacterType.Raccoon,
                    LocaKeys.TUTORIAL_speech_welcome_tap_level,
                    CharacterSpeechPanelLocation.Top)
                .SetupHandInCenter();

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // This is not yielded: the tutorial moves on as soon as the start-level dialog has
            // appeared, without waiting for level selection to finish.
            _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(firstNodePath);
            var waitForStartDialogLoading = _commandFactory.Get<WaitForAnimatedSceneToAppearCommand<CityStartLevelDialogRoot>>();
            yield return waitForStartDialogLoading.ExecuteAsync();
            CityStartLevelDialogRoot startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;
            Camera startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
            // The play button's RectTransform is converted with the dialog canvas's world camera,
            // so the highlight lines up with the button as that camera renders it.
            Rect playButtonRect = (startLevelDialogRoot.playButton.transform as RectTransform).GetScreenRect(startLevelDialogCamera);

            highlightData = new HighlightAreaRoot.Data().
                SetupHighlightArea(playButtonRect, 1.6f,
                    HighlightShape.Circle)
                .SetupHandInCenter();

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);
            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.level1_tapped_play);

            TierPath firstTierPath = new TierPath(firstNodePath, 1);
            GameplayStartParameters gameplayStartParameters = _commandFactory
                .Get<CreateGameplayParametersCommand>().Execute(firstTierPath);

            _applicationSignals.loadGameplaySignal.Dispatch(gameplayStartParameters);
        }
    }
}
