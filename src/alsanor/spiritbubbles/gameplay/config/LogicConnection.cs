using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay.config
{
    /// Configures a connection sender, this object will send signals to receivers on specific events
    [System.Serializable]
    public class LogicConnectionSenderConfig : BaseTransformableConfig
    {
        public string name;

        // the ids of the receivers to whom this sender will send events
        public List<int> receiverRefs = new List<int>();
    }

    /// Configures a connection receiver, this object will receive signals from senders
    [System.Serializable]
    public class LogicConnectionReceiverConfig : BaseTransformableConfig
    {
        /// <summary>
        /// A receiver carries only a name on top of id and transform.
        /// </summary>
        public string name;
    }
}
