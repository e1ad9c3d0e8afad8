using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay.config
{
    // Configures a logic node
    [System.Serializable]
    public class LogicNodeConfig : BaseTransformableConfig
    {
        // a (german) text that can be displayed in info signs placed on the node
        public string infoText;

        // nullable: the ids of the receiver that this shape is connected to
        public List<int> receiverRefs;

        // -1 = no sender
        public int senderRef = -1; // the id of the sender that this shape is connected to
    }
}
