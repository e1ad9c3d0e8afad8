/*
 * Runs a funnel tracking command with the configured step whenever its logic receiver dispatches.
 * Because the receiver latches, its lines can cause this only once.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class TrackFunnelLogicBlock
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        private LogicReceiver _receiver;
        private FunnelStep _funnelStep;

        public void Setup(TrackFunnelLogicConfig config, LogicLineDeserializer deserializer)
        {
            _funnelStep = config.funnelStep;

            // The receiver must exist in the level config; otherwise ResolveReceiverLines throws
            // KeyNotFoundException.
            _receiver = deserializer.ResolveReceiverLines(config.receiverRef);
            _receiver.onTriggered.AddListener(HandleReceiverTriggered);
        }

        private void HandleReceiverTriggered()
        {
            _commandFactory.Get<TrackFunnelCommand>().Execute(_funnelStep);
        }
    }
}
