/*
 * Fans one trigger out to every outbound line; each line dispatches only its first time and skips
 * the call when disabled.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class LogicSender
    {
        private List<LogicLine> _outboundLines;

        public LogicSender(List<LogicLine> outboundLines)
        {
            _outboundLines = outboundLines;
        }

        public void Trigger()
        {
            foreach (LogicLine outboundLine in _outboundLines)
            {
                outboundLine.Trigger();
            }
        }
    }
}
