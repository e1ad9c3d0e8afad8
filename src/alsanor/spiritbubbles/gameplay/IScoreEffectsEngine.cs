/*
 * Shows earned score from an EarnedScoreVO; ScoreEarningReason is Explosion (0) or Drop (1).
 */
namespace alsanor.spiritbubbles.gameplay
{
    using UnityEngine;

    public enum ScoreEarningReason
    {
        Explosion,
        Drop
    }

    public interface IScoreEffectsEngine
    {
        void ShowEarnedScore(
            ScoreEffectsEngine.EarnedScoreVO earnedScoreVO);
    }
}
