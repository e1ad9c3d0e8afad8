/*
 * None is -1, so an unset field holds 0, LevelStart, rather than None.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum LogicTriggerType
    {
        None = -1,
        LevelStart = 0,
        ShotFinished = 1,
        LateLevelStart = 2,
        ScrollComplete = 3
    }
}
