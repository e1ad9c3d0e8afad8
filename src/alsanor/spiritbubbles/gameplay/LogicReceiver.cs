/*
 * Gathers the inbound logic lines of one receiver into a single signal. Any line firing marks the
 * receiver triggered and dispatches onTriggered, once. The line list is shared with the
 * deserializer, and the listeners are added in the constructor.
 */
using System.Collections.Generic;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class LogicReceiver
    {
        public Signal onTriggered = new Signal();

        private List<LogicLine> _inboundLines;
        private bool _wasTriggered;

        public LogicReceiver(List<LogicLine> inboundLines)
        {
            _inboundLines = inboundLines;

            foreach (LogicLine inboundLine in _inboundLines)
            {
                inboundLine.onTriggered.AddListener(LineWasTriggered);
            }
        }

        public bool WasTriggered()
        {
            return _wasTriggered;
        }

        public bool IsEmpty()
        {
            return _inboundLines.Count == 0;
        }

        /// <summary>
        /// A receiver with no lines can never fire from them, so this is its only way to trigger.
        /// Each call on an empty receiver dispatches again.
        /// </summary>
        public void TriggerIfEmpty()
        {
            if (IsEmpty())
            {
                Trigger();
            }
        }

        private void LineWasTriggered()
        {
            if (!_wasTriggered)
            {
                Trigger();
            }
        }

        private void Trigger()
        {
            _wasTriggered = true;
            onTriggered.Dispatch();
        }
    }
}
