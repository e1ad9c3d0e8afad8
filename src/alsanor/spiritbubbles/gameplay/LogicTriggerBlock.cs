/*
 * Gates a logic sender behind an active flag. Start-type blocks begin active, and others activate
 * when their receiver fires. Trigger fires the sender once and deactivates the block.
 */
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class LogicTriggerBlock
    {
        private LogicSender _sender;
        private LogicReceiver _receiver;

        public LogicTriggerType TriggerType { get; private set; }

        public bool IsActive { get; private set; }

        public void Setup(LogicTriggerConfig config, LogicLineDeserializer deserializer)
        {
            TriggerType = config.triggerType;

            IsActive = TriggerType == LogicTriggerType.LevelStart || TriggerType == LogicTriggerType.LateLevelStart;

            _sender = deserializer.ResolveSenderLines(config.senderRef);
            // A negative receiverRef means no receiver, so a non-start block with that setting
            // never becomes active.
            if (config.receiverRef >= 0)
            {
                _receiver = deserializer.ResolveReceiverLines(config.receiverRef);
                _receiver.onTriggered.AddListener(HandleReceiverTriggered);
            }
        }

        public void Trigger()
        {
            if (IsActive)
            {
                _sender.Trigger();

                // Cleared after firing, so a second call does nothing until the receiver
                // reactivates the block.
                IsActive = false;
            }
        }

        private void HandleReceiverTriggered()
        {
            IsActive = true;
        }
    }
}
