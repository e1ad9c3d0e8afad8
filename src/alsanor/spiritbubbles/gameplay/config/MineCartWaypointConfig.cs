/*
 * Transformable waypoint config that carries only an integer index.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class MineCartWaypointConfig : BaseTransformableConfig
    {
        public int index;
    }
}
