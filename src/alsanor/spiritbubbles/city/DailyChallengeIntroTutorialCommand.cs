/*
 * Introduces the daily challenge, whose feature the runner unlocks before Run starts. The panel's
 * screen rect in the resource bar is captured first. Then the daily challenge model and panel are
 * refreshed and the city is redrawn from its model. After a concept speech, the panel is
 * highlighted with a raccoon prompt. Once that highlight finishes, the panel's
 * detailsButtonPressedSignal is dispatched directly from code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class DailyChallengeIntroTutorialCommand : BaseTutorialCommand
    {
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public AuxEnginesHolder _auxScenesHolder { private get; set; }

        public override List<string> FeatureUnlocks => new List<string> { UnlockableFeatures.DAILY_CHALLENGE };

        protected override IEnumerator Run()
        {
            IResourceBarEngine resourceBarEngine = _auxScenesHolder.resourceBarEngine;
            Camera resourceBarCamera = resourceBarEngine.GetCamera();
            // The rect is in the resource bar camera's screen space, taken through the panel's
            // RectTransform.
            Rect dailyChallengePanelRect = (resourceBarEngine.GetDailyChallengePanel().transform as RectTransform).GetScreenRect(resourceBarCamera);

            _commandFactory.Get<RefreshDailyChallengeModelCommand>().Execute();
            resourceBarEngine.RefreshDailyChallengePanel();

            _cityEngine.UpdateCity(_cityModel);

            yield return _commandFactory.Get<ShowCharacterSpeechCommand>()
                .ExecuteAsync(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_daily_challenge_intro_concept, true);

            HighlightAreaRoot.Data highlightPanelData = new HighlightAreaRoot.Data()
                .SetupHighlightArea(dailyChallengePanelRect, 1.4f, HighlightShape.RoundRect)
                .SetupCharacter(CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_daily_challenge_intro_click_here,
                    CharacterSpeechPanelLocation.Middle);

            yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightPanelData);

            resourceBarEngine.GetDailyChallengePanel().detailsButtonPressedSignal.Dispatch();
        }
    }
}
