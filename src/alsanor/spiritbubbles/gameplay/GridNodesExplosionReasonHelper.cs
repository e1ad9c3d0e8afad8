/*
 * Sorts explosion reasons into two groups: those that may grow the score combo and those that
 * count as continuing a chain for the current shot.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public static class GridNodesExplosionReasonHelper
    {
        public static bool IsValidReasonForIncrement(GridNodesExplosionReason explosionReason)
        {
            bool isValid = explosionReason == GridNodesExplosionReason.ShotToGrid
                           || explosionReason == GridNodesExplosionReason.GridOrFallingToGrid
                           || explosionReason == GridNodesExplosionReason.PowerUp;
            return isValid;
        }

        public static bool IsChainContinuingReason(GridNodesExplosionReason explosionReason)
        {
            // The default enum value, a shot bubble running out of lives and a shot hitting spikes
            // do not continue a chain. Every other reason does, including reasons that do not
            // qualify for a combo increment.
            bool isChainContinuing = explosionReason != default(GridNodesExplosionReason)
                                     && explosionReason != GridNodesExplosionReason.ShotBubbleRanOutOfLives
                                     && explosionReason != GridNodesExplosionReason.ShotToSpikes;
            return isChainContinuing;
        }
    }
}
