/*
 * Explicit values 0 to 4 fix each state's integer, and default(BubbleState) is Shot.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum BubbleState
    {
        Shot       = 0,
        Grid       = 1,
        Falling    = 2,
        Destroyed  = 3,
        Useless    = 4,
    }
}
