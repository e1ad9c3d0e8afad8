/*
 * Routes firecracker requests from power-up data to the behaviour linked to that data. Each method
 * looks up the linked PowerUpBehaviour, takes its FirecrackerBehaviour view, and calls the
 * matching launch, explosion or expiry method. The returned coroutines run on the behaviour
 * itself, so waiting on them waits on the firecracker's own routines.
 */
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay.Firecracker
{
    public class FirecrackerPowerUpSubEngine : BaseEngine, IFirecrackerPowerUpSubEngine
    {
        #region implementation of IFirecrackerPowerUpSubEngine
        public Coroutine PlayLaunchUntilCollision(FirecrackerPowerUpData firecrackerPowerUpData)
        {
            var firecrackerBehaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData).FirecrackerBehaviour;
            return firecrackerBehaviour.PlayLaunchUntilCollision();
        }

        public Coroutine PlayExplosion(FirecrackerPowerUpData firecrackerPowerUpData)
        {
            var firecrackerBehaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData).FirecrackerBehaviour;
            return firecrackerBehaviour.PlayExplosion();
        }

        /// <summary>
        /// Expire only sets a flag; the behaviour's wait loops see it on their next frame and end.
        /// </summary>
        public void ExpireFirecracker (FirecrackerPowerUpData firecrackerPowerUpData)
        {
            var firecrackerBehaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData).FirecrackerBehaviour;
            firecrackerBehaviour.Expire();
        }
        #endregion
    }
}
