/*
 * Holds the running score along with chain and combo indices into the scoring config's reward and
 * multiplier lists. Setup must run before any current-reward property or increment is used,
 * because they all read the config. Both increments stop at the last list entry, and both resets
 * return the index to 0.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    [System.Serializable]
    public class ScoreModel
    {
        private application.ScoringConfig _config;

        private int _chainIndex;
        private int _comboIndex;
        /// <summary>
        /// Set when a scored explosion continues a chain; it is read and cleared when the next shot
        /// is scored.
        /// </summary>
        public bool didLastShotCauseExplosions;
        public int score;

        public int ChainIndex { get { return _chainIndex; } }
        public application.ChainRewards CurrentChainRewards { get { return _config.chainRewards[_chainIndex]; } }

        public int ComboIndex { get { return _comboIndex; } }
        public float CurrentComboMultiplier { get { return _config.comboMultipliers[_comboIndex]; } }

        public application.FireworkRewards FireworkRewards { get { return _config.fireworkRewards; } }

        public void Setup(application.ScoringConfig config)
        {
            _config = config;
        }

        public int IncrementChain()
        {
            // The index stops at the last entry. For example, with three chain rewards it goes 0,
            // 1, 2, 2.
            if (_chainIndex < _config.chainRewards.Count - 1)
            {
                _chainIndex++;
            }

            return _chainIndex;
        }

        public void ResetChain()
        {
            _chainIndex = 0;
        }

        public int IncrementCombo()
        {
            if (_comboIndex < _config.comboMultipliers.Count - 1)
            {
                _comboIndex++;
            }

            return _comboIndex;
        }

        public void ResetCombo()
        {
            _comboIndex = 0;
        }
    }
}
