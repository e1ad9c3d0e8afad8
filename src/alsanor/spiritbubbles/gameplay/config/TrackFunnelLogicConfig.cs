/*
 * Transformable config naming a funnel step and a receiver id, -1 by default.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class TrackFunnelLogicConfig : BaseTransformableConfig
    {
        public FunnelStep funnelStep;
        public int receiverRef = -1;
    }
}
