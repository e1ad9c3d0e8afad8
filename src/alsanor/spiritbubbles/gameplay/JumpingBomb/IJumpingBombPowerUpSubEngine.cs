/*
 * Has the same shape as the firecracker sub-engine: a Coroutine launch until collision, a
 * Coroutine explosion and an expire call, all keyed by JumpingBombPowerUpData.
 */
namespace alsanor.spiritbubbles.gameplay.JumpingBomb
{
    using foundation;
    using UnityEngine;

    public interface IJumpingBombPowerUpSubEngine : IBaseEngine
    {
        Coroutine PlayLaunchUntilCollision(JumpingBombPowerUpData jumpingBombPowerUpData);
        Coroutine PlayExplosion(JumpingBombPowerUpData jumpingBombPowerUpData);
        void ExpireJumpingBomb(JumpingBombPowerUpData jumpingBombPowerUpData);
    }
}
