/*
 * Transformable spikes config; its shape defaults to Round, the first enum value.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class SpikesConfig : BaseTransformableConfig
    {
        public enum Type
        {
            Round,
            Rectangular
        }

        public Type type;
    }
}
