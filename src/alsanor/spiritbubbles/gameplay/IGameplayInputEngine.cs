/*
 * Publishes drag and tap signals; LockInput hands out a BlockGameplayInputToken that the caller
 * passes back to UnlockInput.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using Alsanor.Signals;
    using UnityEngine;
    using foundation;

    public interface IGameplayInputEngine : IBaseEngine
    {
        Signal<Vector2, GameplayInputEngine.DragInputState> DragSignal { get; }
        Signal<Vector2> TapSignal { get; }

        BlockGameplayInputToken LockInput();
        void UnlockInput(BlockGameplayInputToken token);
    }
}
