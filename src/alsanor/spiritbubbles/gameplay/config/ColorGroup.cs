/*
 * Five groups numbered 0 to 4, matching their suffixes; default is Group_0.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum ColorGroup
    {
        Group_0,
        Group_1,
        Group_2,
        Group_3,
        Group_4
    }
}
