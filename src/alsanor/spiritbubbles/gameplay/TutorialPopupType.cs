/*
 * Sixteen popup kinds numbered 0 to 15 in declared order; default is None, and inserting a member
 * shifts every later number.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum TutorialPopupType
    {
        None,
        MatchThree,
        BubbleBounce,
        ChainReaction,
        GoldenHinge,
        Collectible,
        Companion,
        ObjectiveBalloonBlock,
        ObjectiveBalloonBounce,
        ObjectiveFire,
        RemoveHingeBoost,
        FireballBoost,
        BombRushBoost,
        Hinge,
        PigeonHouseDestruction,
        PigeonHouseHinge
    }
}
