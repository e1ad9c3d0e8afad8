/*
 * Scale factors passed as highlightScale to enlarge the highlight around level nodes and
 * buildings.
 */
namespace alsanor.spiritbubbles.application
{
    public class HighlightConstants {
        public static float LEVEL_NODE_SCALE = 1.9f;
        public static float BUILDING_SCALE = 1.3f;

    }
}
