/*
 * Six directions numbered 0 to 5 in declared order; default is Right.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum TurbineRotationType
    {
        Right,
        TopRight,
        TopLeft,
        Left,
        BottomLeft,
        BottomRight
    }
}
