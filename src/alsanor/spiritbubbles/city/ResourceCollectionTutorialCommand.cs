/*
 * Runs the resource tutorial around the level node (1, 1, 7) and unlocks the RESOURCES feature.
 * With pinch zoom locked, it focuses the node, highlights the resource bar from the auxiliary
 * engines and explains collection in speech. It then highlights the level node, starts level
 * selection, and waits for the start level dialog so it can highlight that dialog's rewards list.
 * Funnel steps are tracked along the way. The routine ends only after the earlier level selection
 * command finishes, and then pinch zoom is enabled again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    public class ResourceCollectionTutorialCommand : BaseTutorialCommand
    {
        public ResourceCollectionTutorialCommand()
        {

        }

        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public application.AuxEnginesHolder _auxScenesHolder { private get; set; }

        /// <summary>
        /// A new one-element list is built on every read, so changing a returned list does not
        /// affect later reads.
        /// </summary>
        public override List<string> FeatureUnlocks
        {
            get
            {
                List<string> featureUnlocks = new List<string>();
                featureUnlocks.Add(application.UnlockableFeatures.RESOURCES);
                return featureUnlocks;
            }
        }

        protected override IEnumerator Run()
        {
            var focusedNodePath = new NodePath(1, 1, 7);
            _cityEngine.SetPinchZoomEnabled(false);
            yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);
            application.IResourceBarEngine resourceBarEngine = _auxScenesHolder.resourceBarEngine;

            var resourceBarCamera = resourceBarEngine.GetCamera();
            // The panel rect is measured with the resource bar engine's own camera rather than the
            // city's, giving screen coordinates that match what that camera draws.
            var resourcePanelRect = (resourceBarEngine.GetResourceBarPanel().transform as RectTransform).GetScreenRect(resourceBarCamera);
            
            var highlightData = new alsanor.spiritbubbles.application.HighlightAreaRoot.Data()
            .SetupHighlightArea(resourcePanelRect, 1.1f, application.HighlightShape.RoundRect)
            .SetupCharacter(alsanor.spiritbubbles.application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_resources_collected_ui, alsanor.spiritbubbles.application.CharacterSpeechPanelLocation.Top);

            yield return _commandFactory.Get<application.HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            yield return _commandFactory.Get<application.ShowCharacterSpeechCommand>()
                .ExecuteAsync(application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_resources_collection_concept, true);

            //TRAKING
            _commandFactory.Get<application.TrackFunnelCommand>().Execute(FunnelStep.safe_tomatos_continue);

            // Read after the focus has completed, so the highlight sits on the node where the
            // camera now shows it.
            var levelNodeRect = _cityEngine.ScreenRectOfLevelNode(focusedNodePath);

            highlightData = new alsanor.spiritbubbles.application.HighlightAreaRoot.Data()
                .SetupHighlightArea(levelNodeRect, alsanor.spiritbubbles.application.HighlightConstants.LEVEL_NODE_SCALE, application.HighlightShape.Circle)
                .SetupHandInCenter(0f);

            yield return _commandFactory.Get<application.HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            //We dont wait for completion because the command waits until we have a choice for a level, and because of the infinite loop it will not be "completed" unless the player selects a level or goes back
            var levelSelectedCommandRoutine = _commandFactory.Get<HandleLevelSelectedCommand>().ExecuteAsync(focusedNodePath);
            
            var waitForStartDialogLoading = _commandFactory.Get<application.WaitForAnimatedSceneToAppearCommand<CityStartLevelDialogRoot>>();
            yield return waitForStartDialogLoading.ExecuteAsync();

			CityStartLevelDialogRoot startLevelDialogRoot = waitForStartDialogLoading.LoadedSceneRoot;

            //TRAKING
            _commandFactory.Get<application.TrackFunnelCommand>().Execute(FunnelStep.food_info_continue);

            var startLevelDialogCamera = startLevelDialogRoot.canvas.worldCamera;
            // The rewards list rect uses the dialog canvas's world camera, giving screen
            // coordinates for the highlight.
            var rewardsPanelRect = (startLevelDialogRoot.resourceRewardsList.transform as RectTransform).GetScreenRect(startLevelDialogCamera);

            highlightData = new application.HighlightAreaRoot.Data()
                .SetupHighlightArea(rewardsPanelRect, 1.7f, application.HighlightShape.RoundRect)
                .SetupCharacter(application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_resources_to_collect_ui, alsanor.spiritbubbles.application.CharacterSpeechPanelLocation.Middle);

            yield return _commandFactory.Get<application.HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // Waiting here keeps the tutorial and the zoom lock active until the level selection
            // command started above has completed.
            yield return levelSelectedCommandRoutine;
            _cityEngine.SetPinchZoomEnabled(true);
        }
    }
}
