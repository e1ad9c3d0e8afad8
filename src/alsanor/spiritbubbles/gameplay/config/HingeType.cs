/*
 * None is -1, so default(HingeType) is Normal, not None.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum HingeType
    {
        None = -1,
        Normal = 0,
        Golden = 1,
        Helicopter = 2,
        GoldenHelicopter = 3
    }
}
