/*
 * Transformable logic config with a sender id, a height and left and right border values.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class ObjectiveBalloonTriggerLogicConfig : BaseTransformableConfig
    {
        public int senderRef = -1; // -1 = no sender
        public float height;
        public float leftBorder;
        public float rightBorder;
    }
}
