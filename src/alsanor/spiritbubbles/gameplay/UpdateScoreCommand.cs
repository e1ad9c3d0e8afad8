/*
 * Scores a batch of exploded or dropped grid nodes. It records whether an explosion continues the
 * shot's chain, then works out a per-node score from the current chain reward and combo
 * multiplier, or from the firework reward for a lone firework bubble. It sums that score over
 * nodes holding a bubble and rounds to tens. The result is added to the model, sent to the UI and
 * shown as a popup. Above the cheer threshold, both characters cheer and a celebration voice
 * plays.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class UpdateScoreCommand : BaseNoAllocCommand
    {
        private const int RACCOON_CHEER_SCORE_TRESHOLD = 500;

        [Inject]
        public ScoreModel _scoreModel { private get; set; }

        [Inject]
        public IScoreEffectsEngine _scoreEffectsEngine { private get; set; }

        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        [Inject]
        public ICompanionEngine _companionEngine { private get; set; }

        [Inject]
        public GameplayUISignals _gameplayUISignals { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        /// <summary>
        /// An empty node list does nothing, not even the explosion-history update.
        /// </summary>
        public void Execute(List<GridNodeData> gridNodes, ScoreEarningReason scoreEarningReason, GridNodesExplosionReason explosionReason = GridNodesExplosionReason.FallingBubbleExpired)
        {
            if (gridNodes.Count > 0)
            {
                UpdateExplosionsHistory(scoreEarningReason, explosionReason);

                int scorePerNode = GetScorePerNode(scoreEarningReason, gridNodes);
                int scoreEarned = CalculateScoreEarned(gridNodes, scorePerNode);

                if (scoreEarned > 0)
                {
                    _scoreModel.score += scoreEarned;
                    _gameplayUISignals.toUI.updateScore.Dispatch(_scoreModel.score);

                    ShowScoreEffect(scoreEarned, scoreEarningReason, explosionReason, gridNodes);
                }

                // The threshold compares only this batch's rounded score, not the running total.
                if (scoreEarned > RACCOON_CHEER_SCORE_TRESHOLD)
                {
                    _cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Cheer);
                    _companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Cheer);
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Voice.RACCOON_CELEBRATION, true);
                }
            }
        }

        private void UpdateExplosionsHistory(ScoreEarningReason reason, GridNodesExplosionReason explosionReason)
        {
            // Only explosions can mark the shot as having caused explosions; drops never set the
            // flag.
            if (reason == ScoreEarningReason.Explosion)
            {
                bool isChainContinued = GridNodesExplosionReasonHelper.IsChainContinuingReason(explosionReason);
                if (isChainContinued)
                {
                    _scoreModel.didLastShotCauseExplosions = true;
                }
            }
        }

        private int GetScorePerNode(ScoreEarningReason reason, List<GridNodeData> gridNodes)
        {
            if (reason == ScoreEarningReason.Explosion)
            {
                // A single firework bubble earns a fixed score that ignores both chain and combo.
                bool isFireworkExplosion = gridNodes.Count == 1
                                           && gridNodes[0].BubbleData != null
                                           && gridNodes[0].BubbleData.isFireworkBubble;
                if (isFireworkExplosion)
                {
                    return _scoreModel.FireworkRewards.fireworkExplodedBubbleScore;
                }

                // The product is truncated toward zero. For example, 15 × 1.5 = 22.5 gives 22 per
                // node.
                return (int)(_scoreModel.CurrentChainRewards.bubbleExplodedScore * _scoreModel.CurrentComboMultiplier);
            }
            else if (reason == ScoreEarningReason.Drop)
            {
                return (int)(_scoreModel.CurrentChainRewards.bubbleDroppedScore * _scoreModel.CurrentComboMultiplier);
            }
            else
            {
                // Any earning reason other than Explosion or Drop throws.
                throw new UnityException("Unknown explosion reason: " + reason);
            }
        }

        private static int CalculateScoreEarned(List<GridNodeData> gridNodes, int scorePerNode)
        {
            int scoreEarned = 0;

            foreach (GridNodeData gridNode in gridNodes)
            {
                // Nodes without bubble data add nothing to the sum.
                if (gridNode.BubbleData != null)
                {
                    scoreEarned += scorePerNode;
                }
            }

            return RoundScoreToNiceValue(scoreEarned);
        }

        private static int RoundScoreToNiceValue(int score)
        {
            // Rounds half up to a multiple of ten, with a minimum of 10. For example, 44 becomes
            // 40, 45 becomes 50, and 0 or 3 become 10. A batch with no bubbles therefore still
            // earns 10.
            int remainder = score % 10;
            int roundedScore = score - remainder;

            if (roundedScore == 0 || remainder >= 5)
            {
                roundedScore += 10;
            }

            return roundedScore;
        }

        private void ShowScoreEffect(int scoreEarned, ScoreEarningReason scoreEarningReason, GridNodesExplosionReason explosionReason, List<GridNodeData> gridNodes)
        {
            var scoreEffectVO = new ScoreEffectsEngine.EarnedScoreVO();
            scoreEffectVO.score = scoreEarned;
            scoreEffectVO.scoreEarningReason = scoreEarningReason;
            scoreEffectVO.explosionReason = explosionReason;
            scoreEffectVO.gridNodes = gridNodes;

            _scoreEffectsEngine.ShowEarnedScore(scoreEffectVO);
        }
    }
}
