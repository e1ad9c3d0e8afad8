/*
 * Transformable config holding a trigger type and one sender and one receiver id.
 */
namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class LogicTriggerConfig : BaseTransformableConfig
    {
        public LogicTriggerType triggerType;
        public int senderRef = -1; // -1 = no sender
        public int receiverRef = -1; // -1 = no receiver
    }
}
