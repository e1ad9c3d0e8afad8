/*
 * Plays a firecracker's launch until collision and its explosion as Coroutines, and ends it with
 * ExpireFirecracker, all keyed by the same FirecrackerPowerUpData.
 */
namespace alsanor.spiritbubbles.gameplay.Firecracker
{
    using foundation;
    using UnityEngine;

    public interface IFirecrackerPowerUpSubEngine : IBaseEngine
    {
        Coroutine PlayLaunchUntilCollision(FirecrackerPowerUpData firecrackerPowerUpData);
        Coroutine PlayExplosion(FirecrackerPowerUpData firecrackerPowerUpData);
        void ExpireFirecracker(FirecrackerPowerUpData firecrackerPowerUpData);
    }
}
