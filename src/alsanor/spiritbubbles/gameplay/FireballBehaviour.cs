/*
 * Launches and animates a fireball. The coroutine pushes the rigidbody in the direction of the
 * given angle and plays the ball and trail particles. For three seconds it turns the trail and the
 * ball container to follow the velocity, while the root stays unrotated. It then stops the speed
 * behaviour, dispatches fireballExplosionSignal and plays the explosion. It ends only when all
 * three particle systems have finished, so a caller can yield the returned Coroutine until the
 * whole effect is over.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireballBehaviour : MonoBehaviour
    {
        private const float FLY_TIME = 3f;

        public ParticleSystem ballParticleSystem;
        public ParticleSystem trailParticleSystem;
        public ParticleSystem explosionParticleSystem;
        public Transform ballRotationContainer;
        public Rigidbody2D rigidBody2D;
        public ColliderEventsReporter colliderEventsReporter;
        public MaintainSpeedBehaviour maintainSpeedBehaviour;

        public readonly Signal fireballExplosionSignal = new Signal();

        public Coroutine Launch(float angle)
        {
            return StartCoroutine(FireballRoutine(angle));
        }

        private IEnumerator FireballRoutine(float angle)
        {
            maintainSpeedBehaviour.Invalidate();
            // An angle of 0 gives (0, 1), straight up, and 90 gives (-1, 0), to the left, so
            // positive angles turn counterclockwise from up.
            Vector2 direction = new Vector2(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
            rigidBody2D.AddForce(350f * direction, ForceMode2D.Impulse);
            bool isFlying = true;
            float time = 0f;

            ballParticleSystem.Play(true);
            trailParticleSystem.Play(true);

            while (isFlying)
            {
                Vector2 upwards = Vector2.right;
                Vector2 dir = rigidBody2D.velocity.normalized;
                // Signed angle from the velocity direction to the positive x axis; a velocity
                // pointing straight up gives -90.
                float deltaAngle = Mathf.DeltaAngle((Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg), (Mathf.Atan2(upwards.y, upwards.x) * Mathf.Rad2Deg));
                trailParticleSystem.startRotation = deltaAngle * Mathf.Deg2Rad;
                ballRotationContainer.right = dir;
                // Resets the root each frame, so only ballRotationContainer follows the velocity.
                transform.rotation = Quaternion.identity;

                // Uses scaled time, so a time scale of zero holds the three-second flight open.
                time += Time.deltaTime;

                if (time >= FLY_TIME)
                {
                    isFlying = false;
                }

                yield return true;
            }

            maintainSpeedBehaviour.Stop();
            fireballExplosionSignal.Dispatch();

            ballParticleSystem.Stop(true);
            trailParticleSystem.Stop(true);

            explosionParticleSystem.Play(true);

            yield return new WaitForParticleSystem(ballParticleSystem, true);
            yield return new WaitForParticleSystem(trailParticleSystem, true);
            yield return new WaitForParticleSystem(explosionParticleSystem, true);
        }
    }
}
