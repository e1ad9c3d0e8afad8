/*
 * Runs the trader tutorial at the building node (1, 1, 19). With pinch zoom locked, it focuses the
 * building, plays a concept speech and highlights the building with a hand and a tap prompt. It
 * then runs SelectTraderCommand for that node. Pinch zoom is enabled again only after the trader
 * selection command completes.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    public class TradersTutorialCommand : BaseTutorialCommand
    {
        public TradersTutorialCommand()
        {

        }

        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        protected override IEnumerator Run()
        {
            var focusedNodePath = new NodePath(1, 1, 19);

            _cityEngine.SetPinchZoomEnabled(false);
            yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(focusedNodePath, 0.7f);

            yield return _commandFactory.Get<application.ShowCharacterSpeechCommand>()
                .ExecuteAsync(application.CharacterType.Crocodile, LocaKeys.TUTORIAL_speech_trader_concept, true);


            // The building rect is read after the focus has finished, so the highlight matches the
            // building's on-screen position.
            var traderRect = _cityEngine.ScreenRectOfBuildingNode(focusedNodePath);

            var highlightData = new alsanor.spiritbubbles.application.HighlightAreaRoot.Data()
            .SetupHighlightArea(traderRect, alsanor.spiritbubbles.application.HighlightConstants.BUILDING_SCALE, application.HighlightShape.RoundRect)
            .SetupCharacter(alsanor.spiritbubbles.application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_trader_tap_incentive, alsanor.spiritbubbles.application.CharacterSpeechPanelLocation.Bottom)
            .SetupHandInCenter(0f);

            yield return _commandFactory.Get<application.HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            // Pinch zoom stays locked through the whole trader selection, because re-enabling it
            // waits for this command to complete.
            yield return _commandFactory.Get<SelectTraderCommand>().ExecuteAsync(focusedNodePath);

            _cityEngine.SetPinchZoomEnabled(true);
        }
    }
}
