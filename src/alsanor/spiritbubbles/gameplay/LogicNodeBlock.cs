/*
 * Acts as an AND gate over logic receivers. Setup subscribes to each referenced receiver and
 * resolves one sender, and every receiver dispatch rechecks whether all receivers have triggered.
 * The first time they all have, the node latches and triggers its sender, so later dispatches do
 * nothing.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class LogicNodeBlock
    {
        private string _infoText;
        private List<LogicReceiver> _inReceivers;
        private LogicSender _sender;
        private bool _wasTriggered;

        public void Setup(LogicNodeConfig config, LogicLineDeserializer deserializer)
        {
            _infoText = config.infoText;

            _inReceivers = new List<LogicReceiver>();

            foreach (int receiverId in config.receiverRefs)
            {
                LogicReceiver receiverBlock = deserializer.ResolveReceiverLines(receiverId);
                receiverBlock.onTriggered.AddListener(LineWasTriggered);

                _inReceivers.Add(receiverBlock);
            }

            _sender = deserializer.ResolveSenderLines(config.senderRef);
        }

        private void LineWasTriggered()
        {
            CheckIfTriggered();
        }

        private void CheckIfTriggered()
        {
            if (_wasTriggered)
            {
                return;
            }

            bool wasTriggered = true;
            // Example: with receivers A and B, A firing finds B untriggered and stops; B firing
            // then finds both set and triggers.
            foreach (LogicReceiver receiver in _inReceivers)
            {
                if (!receiver.WasTriggered())
                {
                    wasTriggered = false;
                    break;
                }
            }

            if (wasTriggered)
            {
                Trigger();
            }
        }

        private void Trigger()
        {
            _wasTriggered = true;
            _sender.Trigger();
        }
    }
}
