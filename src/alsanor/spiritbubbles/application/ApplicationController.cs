/*
 * Drives the application's scene transitions. On launch it fetches config, checks for a forced
 * update, loads user data and the command bucket, runs the readiness commands, and then loads the
 * City. After that it answers ApplicationSignals by loading Gameplay, City, WorldHub or the list
 * of screens. Each load is allowed only while ContextModel holds a valid context, which is cleared
 * first; contextFinishedLoading sets it again. Reset tears down tweens, services and roots, then
 * restarts from the Application scene.
 */
using DG.Tweening;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.listofscreens;
using alsanor.spiritbubbles.worldhub;

namespace alsanor.spiritbubbles.application {
    public class ApplicationController : BaseCommandController {
        [Inject]
        public ApplicationSignals _applicationSignals { private get; set; }

        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }

        [Inject]
        public ContextModel _contextModel { private get; set; }

        protected override void OnPostConstruct() {
            // Listeners are added here and removed in OnDeconstruct using the same method
            // references, so the two lists must stay matched.
            _applicationSignals.loadGameplaySignal.AddListener(LoadGameplay);
            _applicationSignals.loadCitySignal.AddListener(LoadCity);
            _applicationSignals.loadWorldHubSignal.AddListener(LoadWorldHub);
            _applicationSignals.loadListOfScreensSignal.AddListener(LoadListOfScreens);
            _applicationSignals.contextFinishedLoading.AddListener(HandleContextFinishedLoading);
        }

        protected override void OnDeconstruct() {
            _applicationSignals.loadGameplaySignal.RemoveListener(LoadGameplay);
            _applicationSignals.loadCitySignal.RemoveListener(LoadCity);
            _applicationSignals.loadWorldHubSignal.RemoveListener(LoadWorldHub);
            _applicationSignals.loadListOfScreensSignal.RemoveListener(LoadListOfScreens);
            _applicationSignals.contextFinishedLoading.RemoveListener(HandleContextFinishedLoading);
        }

        public void Launch() {
            _coroutineRunner.StartRoutine(LaunchRoutine());
        }

        private IEnumerator LaunchRoutine() {
            // The two awaited steps mean user data and the command bucket load only after the
            // config fetch and force-update check finish. The commands after them run
            // synchronously in this order.
            yield return _commandFactory.Get<ConfigServiceSwitchAndFetchCommand>().ExecuteAsync();
            yield return _commandFactory.Get<CheckForForceUpdateCommand>().ExecuteAsync();
            _commandFactory.Get<LoadUserDataCommand>().Execute();
            _commandFactory.Get<LoadCommandBucketCommand>().Execute();
            _commandFactory.Get<ApplicationReadyForTrackingCommand>().Execute();
            _commandFactory.Get<ApplicationReadyForPaymentsCommand>().Execute();
            _commandFactory.Get<UpdateDeviceBasedPlayerSpendingCommand>().Execute();
            // No gameplay results are passed, and isApplicationLaunch is true, which makes
            // LoadCityCommand call LoadingRoot.Hide once its loading screen is shown.
            yield return _commandFactory.Get<LoadCityCommand>().ExecuteAsync(null, true);
        }

        private void HandleContextFinishedLoading(string contextName) {
            _contextModel.HandleContextFinishedLoading(contextName);
        }

        private void LoadGameplay(GameplayStartParameters data) {
            // The context is cleared before the async load starts. For example, a second load
            // signal during the transition finds no valid context and only logs a warning, until
            // contextFinishedLoading stores a new name.
            if (_contextModel.IsCurrentContextValid()) {
                _contextModel.InvalidateCurrentContext();
                _commandFactory.Get<LoadGameplayCommand>().ExecuteAsync(data);
            }
            else {
                SBDebug.LogWarning("Trying to load Gameplay with invalid context");
            }
        }

        private void LoadCity(GameplayResultsParameters gameplayResultsParameters) {
            if (_contextModel.IsCurrentContextValid()) {
                _contextModel.InvalidateCurrentContext();
                _commandFactory.Get<LoadCityCommand>().ExecuteAsync(gameplayResultsParameters);
            }
            else {
                SBDebug.LogWarning("Trying to load City with invalid context");
            }
        }

        private void LoadWorldHub() {
            if (_contextModel.IsCurrentContextValid()) {
                _contextModel.InvalidateCurrentContext();
                _commandFactory.Get<LoadWorldHubCommand>().ExecuteAsync();
            }
            else {
                SBDebug.LogWarning("Trying to load WorldHub with invalid context");
            }
        }

        private void LoadListOfScreens() {
            // CI_LoadListOfScreens is marked [Conditional], so in builds without SPIRIT_BUBBLES_CI
            // this call is dropped and the signal does nothing.
            CI_LoadListOfScreens();
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_LoadListOfScreens() {
            if (_contextModel.IsCurrentContextValid()) {
                _contextModel.InvalidateCurrentContext();
                _commandFactory.Get<LoadListOfScreensCommand>().ExecuteAsync();
            }
            else {
                SBDebug.LogWarning("Trying to load ListOfScreens with invalid context");
            }
        }

        public static void SetTimeScaleToOne() {
            // Every Load command calls this before showing its loading screen, so a time scale
            // changed in the previous scene does not carry over.
            Time.timeScale = 1;
        }

        public static void Reset() {
            SBDebug.AddBreadcrumb("ApplicationController::Reset");
            // Static state survives the restart, so it is cleared here.
            ConfigService.ResetSuccessfulFetchTime();

            DOTween.KillAll();
            // Reset is static and has no injected members, so it finds the holder in the scene;
            // either service may still be null and is checked before use.
            var serviceHolder = ApplicationServicesHolder.FindInstance();
            if (serviceHolder != null) {
                ITrackingService trackingService = serviceHolder.TrackingService;
                if (trackingService != null)
                    trackingService.Reset();
                IPaymentService paymentService = serviceHolder.PaymentService;
                paymentService?.Reset();
            }
            LoadingRoot.ForceHide();
            // Every ApplicationRoot found is destroyed, not only the first.
            ApplicationRoot[] roots = Object.FindObjectsOfType<ApplicationRoot>();
            foreach (ApplicationRoot applicationRoot in roots)
                Object.Destroy(applicationRoot.gameObject);
            // Clearing firstContext lets the context created when the Application scene reloads
            // become the first context again.
            strange.extensions.context.impl.Context.firstContext = null;
            RestartApplication.Restart();
        }
    }
}
