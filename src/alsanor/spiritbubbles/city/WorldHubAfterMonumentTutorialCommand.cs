/*
 * Runs the tutorial shown after a city's last monument. With pinch zoom locked, it plays a speech
 * line, enables the world hub button through a city UI signal and highlights that button. Once the
 * highlight completes, it plays a click sound and dispatches the signal that loads the world hub.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class WorldHubAfterMonumentTutorialCommand : BaseTutorialCommand
    {
        public WorldHubAfterMonumentTutorialCommand()
        {

        }

        [Inject]
        public CitySignals _citySignals { private get; set; }
        [Inject]
        public application.ApplicationSignals _applicationSignals { private get; set; }
        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        protected override IEnumerator Run()
        {
            _cityEngine.SetPinchZoomEnabled(false);

            yield return _commandFactory.Get<application.ShowCharacterSpeechCommand>()
                .ExecuteAsync(application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_worldhub_last_monument_built, true);

            // The button is enabled before its rect is measured and highlighted, so the highlight
            // points at an enabled button.
            _citySignals.toUI.setWorldHubButtonEnabledSignal.Dispatch(true);
            var cityRoot = SceneRoot.GetInstance<CityRoot>();
            var worldHubButtonRectTransform = SceneRoot.GetInstance<CityRoot>().worldButton.transform as RectTransform;
            // The rect is measured with the city root's UI camera to get screen coordinates for
            // the highlight.
            var worldHubButtonRect = worldHubButtonRectTransform.GetScreenRect(cityRoot.uiCamera);

            var highlightData = new alsanor.spiritbubbles.application.HighlightAreaRoot.Data()
            .SetupHighlightArea(worldHubButtonRect, 1.1f, application.HighlightShape.Circle)
            .SetupCharacter(alsanor.spiritbubbles.application.CharacterType.Raccoon, LocaKeys.TUTORIAL_speech_worldhub_button_incentive, alsanor.spiritbubbles.application.CharacterSpeechPanelLocation.Middle)
            .SetupHandInCenter(0f);

            yield return _commandFactory.Get<application.HighlightScreenRectCommand>().ExecuteAsync(highlightData);

            _commandFactory.Get<application.PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);

            _applicationSignals.loadWorldHubSignal.Dispatch();

        }
    }
}
