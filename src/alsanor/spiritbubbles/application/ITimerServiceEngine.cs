/*
 * Declares an engine exposing a Signal that carries a DateTime, named as a per-second update.
 */
using System;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
    public interface ITimerServiceEngine : IBaseEngine {
        Signal<DateTime> perSecondUpdateSignal { get; }
    }
}
