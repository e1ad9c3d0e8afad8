/*
 * Holds the shared parameterless signals for gameplay state changes and objective state changes.
 */
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplaySignals {
        // Game State Signals
        public readonly Signal gameplayStateChangedSignal = new Signal();
        public readonly Signal objectiveStateChangedSignal = new Signal();
    }
}
