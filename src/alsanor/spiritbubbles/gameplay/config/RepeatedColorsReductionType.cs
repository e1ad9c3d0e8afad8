/*
 * Two levels: Default at 0 and Strong at 1.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    public enum RepeatedColorsReductionType
    {
        Default,
        Strong
    }
}
