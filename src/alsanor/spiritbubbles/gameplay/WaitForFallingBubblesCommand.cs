/*
 * Completes once no bubbles are falling. It finishes on its first frame if the gameplay state is
 * not dirty and no bubbles are falling. Otherwise it waits for a gameplay state change that finds
 * none falling.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class WaitForFallingBubblesCommand : AsyncCommand
    {
        [Inject] public GameplayStateModel _gameplayStateModel { private get; set; }
        [Inject] public GameplaySignals _gameplaySignals { private get; set; }

        private bool _canContinue;

        protected override IEnumerator Run()
        {
            _gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);

            // A dirty model makes the command wait for the next state-change signal, even when no
            // bubbles are falling right now.
            if (!_gameplayStateModel.isDirty && _gameplayStateModel.fallingBubbles.Count == 0)
                _canContinue = true;

            while (!_canContinue)
                yield return null;

            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
        }

        private void HandleGameplayStateChanged()
        {
            if (_gameplayStateModel.fallingBubbles.Count == 0)
            {
                _canContinue = true;
            }
        }
    }
}
