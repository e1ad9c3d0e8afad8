/*
 * Referencing config with a rotation type and defaults of 3.5 for duration, 400 for force and -1
 * for cloggingBubble.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class TurbineConfig : BaseReferencingConfig
    {
        public TurbineRotationType type;
        public float duration = 3.5f;
        public float force = 400f;
        public int cloggingBubble = -1;
    }
}
