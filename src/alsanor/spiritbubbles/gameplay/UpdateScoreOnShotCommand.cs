using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class UpdateScoreOnShotCommand : BaseNoAllocCommand
    {
        [Inject]
        public ScoreModel _scoreModel { private get; set; }

        [Inject]
        public GameplayUISignals _gameplayUISignals { private get; set; }

        /// <summary>
        /// Runs once per shot. The combo resets, and the chain advances if the previous shot
        /// exploded something or resets if it didn't. Then the flag is cleared for this shot.
        /// </summary>
        public void Execute(bool isFirework)
        {
            //fireworks don't do chain or combo. Simply ignore.
            if (isFirework == false)
            {
                int oldComboIndex = _scoreModel.ComboIndex;
                // Captured before any change so UpdateUI signals only real changes.
                int oldChainIndex = _scoreModel.ChainIndex;

                _scoreModel.ResetCombo();
                IncrementOrResetChain();
                // Must come after IncrementOrResetChain, which reads this flag.
                ResetExplosionsHistory();

                UpdateUI(oldComboIndex, oldChainIndex, _scoreModel.ComboIndex, _scoreModel.ChainIndex);
            }
        }

        private void IncrementOrResetChain()
        {
            if (_scoreModel.didLastShotCauseExplosions)
            {
                //on successful shots by the player we increment the chain value,
                //IF something exploded, which this flag tells us
                //(e.g. a shot that just hits a wall shouldn't add a chain index)
                _scoreModel.IncrementChain();
            } else
            {
                //if there wasn't any explosion until n-shot, we personally believe he or she doesn't
                //deserve a "chain reward", so we reset
                _scoreModel.ResetChain();
            }
        }

        private void ResetExplosionsHistory()
        {
            _scoreModel.didLastShotCauseExplosions = false;
        }

        private void UpdateUI(int oldComboIndex, int oldChainIndex, int newComboIndex, int newChainIndex)
        {
            if (newComboIndex != oldComboIndex)
            {
                _gameplayUISignals.toUI.updateScoreCombo.Dispatch(_scoreModel.CurrentComboMultiplier);
            }

            // At the cap, IncrementChain leaves the index unchanged, so nothing is sent.
            if (newChainIndex != oldChainIndex)
            {
                _gameplayUISignals.toUI.updateScoreChain.Dispatch(_scoreModel.ChainIndex);
            }
        }
    }
}
