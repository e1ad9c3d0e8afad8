/*
 * Iron aliases Metal (1) and Static aliases Generic (0), so each pair is one value.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum ShotBubbleObstacleType
    {
        Generic,
        Metal,
        Iron = Metal,
        Static = Generic
    }
}
