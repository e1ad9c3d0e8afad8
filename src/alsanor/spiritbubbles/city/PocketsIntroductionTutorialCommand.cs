/*
 * Runs a scripted tutorial at the level node (1, 1, 11). It locks pinch zoom, focuses the camera
 * on the node, plays three speech lines, then highlights the node and starts level selection. Once
 * the start level dialog appears, the play button is highlighted. After that highlight completes,
 * the command plays a click sound, records a funnel step and loads gameplay for the node's first
 * tier. Each step waits on the previous one through yield, except the level selection, which is
 * started but not awaited.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    public class PocketsIntroductionTutorialCommand : BaseTutorialCommand
    {
        public PocketsIntroductionTutorialCommand()
        {

        }

        [Inject]
        public ICityEngine _cityEngine { private get; set; }
        [Inject]
        public application.ApplicationSignals _applicationSignals { private get; set; }

        protected override IEnumerator Run()
        {
            var focusedNodePath = new NodePath(1, 1, 11);

            _cityEngine.SetPinchZoomEnabled(false);
            yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

            yield return _commandFactory.Get<application.ShowCharacterSpeechCommand>()
                .ExecuteAsync(application.CharacterType.Pelican, LocaKeys.TUTORIAL_speech_pockets_intro_replica_1, false);

            yield return _commandFactory.Get<application.ShowCharacterSpeechCommand>()
                .ExecuteAsync(application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_pockets_intro_replica_2, true);

            yield return _commandFactory.Get<application.ShowCharacterSpeechCommand>()
                .ExecuteAsync(application.CharacterType.Pelican, LocaKeys.TUTORIAL_speech_pockets_intro_replica_3, false);


            // The node's screen rect is measured only after the focus has finished, so it matches
            // where the camera now shows the node.
            var levelNodeRect = _cityEngine.ScreenRectOfLevelNode(focusedNodePath);

            var highlightData = new alsanor.spiritbubbles.application.HighlightAreaRoot.Data()
            .SetupHighlightArea(levelNodeRect, alsanor.spiritbubbles.application.HighlightConstants.LEVEL_NODE_SCALE, application.HighlightShape.Circle)
            .SetupCharacter(alsanor.spiritbubbles.application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_pockets_intro_tap_incentive, alsanor.spiritbubbles.application.CharacterSpeechPanelLocation.Top)
            .SetupHandInCenter(0f);

            yield return _commandFactory.Get<application.HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // Not yielded: the command keeps running while this routine goes on to wait for the
            // start level dialog to appear.
            _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(focusedNodePath);

            var waitForStartDialogLoading = _commandFactory.Get<application.WaitForAnimatedSceneToAppearCommand<CityStartLevelDialogRoot>>();
            yield return waitForStartDialogLoading.ExecuteAsync();

            CityStartLevelDialogRoot startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;

            var startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
            // The play button rect is taken with the dialog canvas's world camera, so it is in
            // screen coordinates for the highlight.
            var playButtonRect = (startLevelDialogRoot.playButton.transform as RectTransform).GetScreenRect(startLevelDialogCamera);

            highlightData = new application.HighlightAreaRoot.Data()
                .SetupHighlightArea(playButtonRect, 1.6f, application.HighlightShape.Circle)
                .SetupHandInCenter(0f);

            yield return _commandFactory.Get<application.HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            _commandFactory.Get<application.PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);


            _commandFactory.Get<application.TrackFunnelCommand>().Execute(FunnelStep.level11_tapped_play);


            // Tier 1 of the focused node is turned into gameplay parameters and sent on
            // loadGameplaySignal, so the tutorial starts the level itself once the play button
            // highlight completes.
            var firstTierPath = new TierPath(focusedNodePath,  1);
            var gameplayStartParameters = _commandFactory.Get<CreateGameplayParametersCommand>().Execute(firstTierPath);
            _applicationSignals.loadGameplaySignal.Dispatch(gameplayStartParameters);
        }
    }
}
