/*
 * Scene root for the city screen that turns its button presses into signals and runs the city
 * startup command. OnPostConstruct wires each button to a handler that dispatches the matching
 * signal on _citySignals.fromUI. It also listens on _citySignals.toUI to show or hide the world
 * button. Startup resolves CityStartupCommand from the injected factory and returns its coroutine
 * for the caller to wait on.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class CityRoot : SceneRoot
    {
        [SerializeField]
        public Camera uiCamera;
        [SerializeField]
        public Button settingsButton;
        [SerializeField]
        public Button worldButton;
        [SerializeField]
        public Button debugOptionsButton;
        [SerializeField]
        public Button shopButton;
        [SerializeField]
        public HelpshiftNotificationBadge notificationBadge;

        [Inject]
        public CommandFactory _commandFactory { private get; set; }
        
        /// <summary>
        /// Needs _commandFactory injected before it is called; the results parameters go straight
        /// to the command.
        /// </summary>
        public Coroutine Startup(GameplayResultsParameters gameplayResultsParameters)
        {
            return _commandFactory
                .Get<CityStartupCommand>()
                .ExecuteAsync(gameplayResultsParameters);
        }

        [Inject]
        public IHelpshiftService _helpshiftService { private get; set; }
        
        [Inject]
        public CitySignals _citySignals { private get; set; }

        /// <summary>
        /// Dereferences the injected _helpshiftService and _citySignals, so injection must be
        /// complete before this runs.
        /// </summary>
        public override void OnPostConstruct()
        {
            settingsButton.AddClickListener(HandleSettingsButtonPressed);
            debugOptionsButton.AddClickListener(HandleDebugOptionsPressed);
            worldButton.AddClickListener(HandleWorldButtonPressed);
            shopButton.AddClickListener(HandleShopButtonPressed);

            // The debug options button stays visible only in the CI environment.
            if (SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.CI)
            {
                debugOptionsButton.gameObject.SetActive(false);
            }

            notificationBadge.Setup(_helpshiftService);

            uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);

            _citySignals.toUI.setWorldHubButtonEnabledSignal.AddListener(HandleSetWorldHubButtonEnabled);
        }

        void HandleSettingsButtonPressed()
        {
            _citySignals.fromUI.settingsButtonPressedSignal.Dispatch();
        }

        void HandleDebugOptionsPressed()
        {
            _citySignals.fromUI.debugButtonPressedSignal.Dispatch();
        }

        void HandleWorldButtonPressed()
        {
            _citySignals.fromUI.worldButtonPressedSignal.Dispatch();
        }

        void HandleShopButtonPressed()
        {
            _citySignals.fromUI.shopButtonPressedSignal.Dispatch();
        }

        void HandleSetWorldHubButtonEnabled(bool isEnabled)
        {
            // Hides the whole button object rather than only disabling its interaction.
            worldButton.gameObject.SetActive(isEnabled);
        }
    }
}
