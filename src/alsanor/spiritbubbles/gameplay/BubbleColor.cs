/*
 * Explicit values 0 to 6 keep each color's integer fixed even if the lines are reordered.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum BubbleColor
    {
        Blue      = 0,
        Green     = 1,
        Orange    = 2,
        Pink      = 3,
        Purple    = 4,
        Red       = 5,
        Yellow    = 6,
    }
}
