/*
 * Turns city UI button signals into actions. Settings, debug and shop open modal dialogs in
 * coroutines, the world button dispatches a hub load, and the back button asks whether to quit.
 * Listeners and the back-button registration are added in OnPostConstruct and removed in
 * OnDeconstruct, so they exist only while the controller lives.
 */
using System.Collections;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class CityUIController : BaseCommandController, IBackButtonHandler
    {
        [Inject]
        public CitySignals _citySignals { private get; set; }
        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }
        [Inject]
        public ApplicationSignals _applicationSignals { private get; set; }

        protected override void OnPostConstruct()
        {
            _citySignals.fromUI.settingsButtonPressedSignal.AddListener(HandleSettingsButtonPressed);
            _citySignals.fromUI.debugButtonPressedSignal.AddListener(HandleDebugButtonPressed);
            _citySignals.fromUI.worldButtonPressedSignal.AddListener(HandleWorldButtonPressed);
            _citySignals.fromUI.shopButtonPressedSignal.AddListener(HandleShopButtonPressed);
            // Registered here and popped in OnDeconstruct; OnBackButton is the callback it
            // receives.
            BackButtonHandler.PushBackButtonHandler(this);
        }

        protected override void OnDeconstruct()
        {
            _citySignals.fromUI.settingsButtonPressedSignal.RemoveListener(HandleSettingsButtonPressed);
            _citySignals.fromUI.debugButtonPressedSignal.RemoveListener(HandleDebugButtonPressed);
            _citySignals.fromUI.worldButtonPressedSignal.RemoveListener(HandleWorldButtonPressed);
            _citySignals.fromUI.shopButtonPressedSignal.RemoveListener(HandleShopButtonPressed);
            BackButtonHandler.PopBackButtonHandler(this);
        }

        void HandleSettingsButtonPressed()
        {
            // The dialog runs in a coroutine held by the runner, so the handler returns at once.
            _coroutineRunner.StartRoutine(ShowSettingsRoutine());
        }

        IEnumerator ShowSettingsRoutine()
        {
            yield return _commandFactory.Get<ShowModalDialogCommand<MapSettingsDialogRoot>>().ExecuteAsync();
        }

        void HandleDebugButtonPressed()
        {
            _coroutineRunner.StartRoutine(ShowDebugOptions());
        }

        IEnumerator ShowDebugOptions()
        {
            yield return _commandFactory.Get<ShowModalDialogCommand<DebugOptionsRoot>>().ExecuteAsync();
        }

        void HandleWorldButtonPressed()
        {
            // Only dispatches the signal; loading the world hub is left to its listeners.
            _applicationSignals.loadWorldHubSignal.Dispatch();
        }

        /// <summary>
        /// A back press opens the quit dialog rather than quitting directly.
        /// </summary>
        public void OnBackButton()
        {
            _coroutineRunner.StartRoutine(QuitDialogRoutine());
        }

        IEnumerator QuitDialogRoutine()
        {
            ShowModalDialogCommand<QuitDialogRoot, QuitDialogRoot.UserAction> dialogCommand = _commandFactory.Get<ShowModalDialogCommand<QuitDialogRoot, QuitDialogRoot.UserAction>>();
            yield return dialogCommand.ExecuteAsync();
            // Read only after the dialog coroutine finishes; any action other than Quit leaves the
            // game running.
            QuitDialogRoot.UserAction action = dialogCommand.UserAction;
            if (action == QuitDialogRoot.UserAction.Quit)
            {
                _commandFactory.Get<QuitGameCommand>().Execute();
            }
        }

        public void HandleShopButtonPressed()
        {
            _coroutineRunner.StartCoroutine(ShowShopRoutine());
        }

        IEnumerator ShowShopRoutine()
        {
            // The tracking data marks the shop flow as opened from the city.
            PaymentFlowTrackingData flowTrackingData = new PaymentFlowTrackingData("city", string.Empty, 0);
            yield return _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData);
        }
    }
}
