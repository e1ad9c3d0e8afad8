/*
 * Publishes update, unscaled update and late update signals with a float delta, plus an
 * application pause signal with a bool, and takes running and slow-motion toggles. PauseReason
 * numbers None to Tutorial as 0 to 4.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using UnityEngine;
    using Alsanor.Signals;
    using foundation;

    public enum PauseReason
    {
        None,
        Player,
        ChainReaction,
        GameLogic,
        Tutorial
    }

    public interface IUpdateEngine : IBaseEngine
    {
        void SetRunningState(bool runningState);

        void SetSlowMoState(bool sloMoState);

        Signal<float> UpdateSignal { get; }
        Signal<float> UnscaledUpdateSignal { get; }
        Signal<float> LateUpdateSignal { get; }
        Signal<bool> ApplicationPauseSignal { get; }
    }
}
