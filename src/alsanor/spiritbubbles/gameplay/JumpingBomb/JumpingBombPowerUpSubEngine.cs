/*
 * Routes jumping bomb requests from power-up data to the linked JumpingBombBehaviour. Launch and
 * explosion are each wrapped in a coroutine on this engine that yields on the behaviour's own
 * coroutine. The Coroutine returned to callers therefore completes when the behaviour's routine
 * does. The behaviour's routine runs on the behaviour, so stopping the engine's wrapper leaves it
 * running. Expiry goes straight to the behaviour and sets a flag that ends its launch wait.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay.JumpingBomb
{
    public class JumpingBombPowerUpSubEngine : BaseEngine, IJumpingBombPowerUpSubEngine
    {
        #region implementation of IJumpingBombPowerUpSubEngine
        public Coroutine PlayLaunchUntilCollision(JumpingBombPowerUpData jumpingBombPowerUpData)
        {
            return StartCoroutine(LaunchUntilCollisionRoutine(jumpingBombPowerUpData));
        }

        public Coroutine PlayExplosion(JumpingBombPowerUpData jumpingBombPowerUpData)
        {
            return StartCoroutine(ExplosionRoutine(jumpingBombPowerUpData));
        }

        public void ExpireJumpingBomb(JumpingBombPowerUpData jumpingBombPowerUpData)
        {
            // Expire only sets the behaviour's flag; the launch routine notices it on its next
            // frame.
            var jumpingBombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(jumpingBombPowerUpData.PowerUpData).JumpingBombBehaviour;
            jumpingBombBehaviour.Expire();
        }
        #endregion

        #region
        private IEnumerator LaunchUntilCollisionRoutine(JumpingBombPowerUpData jumpingBombPowerUpData)
        {
            // The behaviour is looked up when the routine starts, and StartCoroutine runs that
            // first step immediately.
            JumpingBombBehaviour jumpingBombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(jumpingBombPowerUpData.PowerUpData).JumpingBombBehaviour;
            yield return jumpingBombBehaviour.PlayLaunchUntilCollision();
        }

        private IEnumerator ExplosionRoutine(JumpingBombPowerUpData jumpingBombPowerUpData)
        {
            JumpingBombBehaviour jumpingBombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(jumpingBombPowerUpData.PowerUpData).JumpingBombBehaviour;
            yield return jumpingBombBehaviour.PlayExplosion();
        } 
        #endregion
    }
}
