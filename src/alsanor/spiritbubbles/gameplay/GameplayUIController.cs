/*
 * Opens the gameplay pause dialog when the UI's pause button signal fires, subscribing after
 * construction and unsubscribing on teardown. The dialog command runs on the shared coroutine
 * runner. It is skipped while the loading root is shown or loaded, or while any modal dialog is
 * already on the stack.
 */
using System.Collections;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayUIController : BaseCommandController {
        [Inject] public GameplayUISignals _gameplayUISignals { private get; set; }
        [Inject] public CoroutineRunner _coroutineRunner { private get; set; }
        [Inject] public ModalDialogModel _modalDialogModel { private get; set; }

        protected override void OnPostConstruct() {
            _gameplayUISignals.fromUI.pauseButtonPressed.AddListener(HandlePauseButtonPressed);
        }

        protected override void OnDeconstruct() {
            _gameplayUISignals.fromUI.pauseButtonPressed.RemoveListener(HandlePauseButtonPressed);
        }
 
        private void HandlePauseButtonPressed() {
            _coroutineRunner.StartRoutine(PauseDialogCoroutine());
        }
 
        private IEnumerator PauseDialogCoroutine() {
            // Both checks happen when the coroutine starts, so presses while any dialog is on the
            // stack do nothing.
            if (!alsanor.spiritbubbles.application.LoadingRoot.IsBeingDisplayedOrLoaded()
                && _modalDialogModel.dialogStack.Count == 0) {
                yield return _commandFactory.Get<ShowGameplayPauseDialogCommand>().ExecuteAsync();
            }
        }
    }
}
