/*
 * Shows or hides a button, plays its activation animation as a Coroutine, and raises a
 * ButtonSignal to request activation.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public interface IBombRushButtonEngine : IBaseEngine
    {
        void Show();
        void Hide();
        Coroutine PlayActivationAnimation();
        ButtonSignal RequestActivationSignal { get; }
    }
}
