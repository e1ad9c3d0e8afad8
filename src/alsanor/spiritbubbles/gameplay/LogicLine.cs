/*
 * Models one connection between a sender and a receiver that latches on its first trigger.
 */
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class LogicLine
    {
        private bool _isTriggered;
        private bool _isDisabled;

        public Signal onTriggered = new Signal();

        public void Trigger()
        {
            if (_isDisabled)
            {
                return;
            }

            bool hasBeenTriggeredBefore = _isTriggered;
            _isTriggered = true;
            // Dispatches only the first time. A disabled line ignores Trigger but keeps its
            // earlier triggered state.
            if (!hasBeenTriggeredBefore)
            {
                onTriggered.Dispatch();
            }
        }


        public bool IsTriggered()
        {
            return _isTriggered;
        }

        public void Disable()
        {
            _isDisabled = true;
        }
    }
}
