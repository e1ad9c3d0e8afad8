/*
 * Jumping bomb power-up. Launch applies an impulse of 50 along a preset direction, or a random
 * direction close to straight up, together with a spinning torque. Each jump moves the object to
 * the invulnerable projectiles layer and pulses its scale 1 → 3 → 1 over 0.35 s; the layer is
 * restored when the pulse ends. Hitting a bouncer-tagged object after landing starts another jump
 * along the current velocity. The launch coroutine ends on contact with an explosion trigger or a
 * cauldron, or on expiry. The explosion stage ends any jump pulse, hides and disables the bomb,
 * and waits for the explosion particles to finish.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

using Layer = Layers;

namespace alsanor.spiritbubbles.gameplay
{
    public class JumpingBombBehaviour : PowerUpBehaviour
    {
        private const float INITIAL_FORCE_POWER = 50f;
        private const float BOUNCER_JUMP_FORCE_POWER = 50f;

        private const float INVULNERABLE_TIME = 0.35f;

        public Rigidbody2D rigidbodyHere;
        public Collider2D colliderHere;

        public ParticleSystem leftTrailParticleSystem;
        public ParticleSystem rightTrailParticleSystem;
        public ParticleSystem explosionParticleSystem;

        public GameObject appearance;

        /// <summary>
        /// True for the 0.35 s of each jump pulse. It blocks further bounces and balloon reports
        /// during that time.
        /// </summary>
        private bool _waitForLanding;

        private bool _isExpired;

        /// <summary>
        /// Most recent jump pulse, kept so the explosion stage can end it.
        /// </summary>
        private Sequence _jumpSequence;

        /// <summary>
        /// Set by an explosion-trigger or cauldron contact; it ends the launch wait.
        /// </summary>
        private bool _isCollided;
        #region Public methods
        public Coroutine PlayLaunchUntilCollision()
        {
            return StartCoroutine(LaunchUntilCollisionRoutine());
        }

        public Coroutine PlayExplosion()
        {
            return StartCoroutine(ExplosionRoutine());
        }

        public void Expire()
        {
            _isExpired = true;
        }
        #endregion

        #region Implementation of BehaviourPoolMemberBehaviour
        /// <summary>
        /// Resets a reused instance: physics is kinematic, the collider stays off until launch, the
        /// appearance is visible and the scale is one.
        /// </summary>
        protected override void OnSpawnedFromPool()
        {
            rigidbodyHere.isKinematic = true;

            colliderHere.enabled = false;
            colliderHere.isTrigger = true;

            appearance.SetActive(true);

            // Resets the scale in case a previous life ended partway through a jump pulse.
            transform.localScale = Vector3.one;

            _isExpired = false;
            _isCollided = false;
        }
        #endregion

        #region Private methods
        private IEnumerator LaunchUntilCollisionRoutine()
        {
            Vector2 direction;

            // A zero initialJumpForceDirection means no direction was given, so a random one is
            // used.
            if (data.JumpingBombPowerUpData.initialJumpForceDirection != Vector2.zero)
            {
                direction = data.JumpingBombPowerUpData.initialJumpForceDirection;
            }
            else
            {
                // Near-vertical launch. For example, a random value of 0.15 gives (0.15, 1), which
                // is normalized and scaled to roughly (7.4, 49.4) when passed to Jump below.
                direction = Vector2.up + Random.Range(-0.2f, 0.2f) * Vector2.right;
            }

            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.JUMPING_BOMB_START);

            leftTrailParticleSystem.Play();
            rightTrailParticleSystem.Play();

            // Switches on solid collision and dynamic physics just before the first jump.
            colliderHere.enabled = true;
            colliderHere.isTrigger = false;
            rigidbodyHere.isKinematic = false;
            // A torque impulse of 20 keeps the bomb spinning through its flight.
            rigidbodyHere.AddTorque(20.0f, ForceMode2D.Impulse);

            Jump(INITIAL_FORCE_POWER * direction.normalized);

            // Any bounces that happen during this wait are started from OnCollisionEnter2D, not
            // from here.
            while (!_isExpired && !_isCollided)
            {
                yield return null;
            }
        }

        private IEnumerator ExplosionRoutine()
        {
            if (_jumpSequence != null)
            {
                // Killing with complete set to true ends the pulse at its final state, so the
                // scale returns to one.
                _jumpSequence.Kill(true);
            }

            appearance.SetActive(false);
            colliderHere.enabled = false;
            colliderHere.isTrigger = true;

            rigidbodyHere.isKinematic = true;

            explosionParticleSystem.Play();
            leftTrailParticleSystem.Stop();
            rightTrailParticleSystem.Stop();

            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.JUMPING_BOMB_EXPLOSION);

            // With no argument, IsAlive also counts child particle systems.
            while (explosionParticleSystem.IsAlive())
            {
                yield return null;
            }
        }

        private void Jump(Vector2 forceVector)
        {
            StartCoroutine(JumpRoutine(forceVector));
        }

        private IEnumerator JumpRoutine(Vector2 forceVector)
        {
            // The current layer is saved so it can be restored after the pulse ends.
            var layerBefore = gameObject.layer;
            var layer = LayerMask.NameToLayer(Layer.INVULNERABLE_PROJECTILES);
            gameObject.layer = layer;
            _waitForLanding = true;

            // Zeroing the velocity first means the new impulse sets the jump velocity instead of
            // adding to the old one.
            rigidbodyHere.velocity = Vector2.zero;
            rigidbodyHere.AddForce(forceVector, ForceMode2D.Impulse);

            // Two 0.175 s steps, so a jump pulse lasts 0.35 s in total.
            _jumpSequence = DOTween
            .Sequence()
            .SetId("Gameplay")
            .Append(transform.DOScale(Vector3.one * 3f, 0.175f))
            .Append(transform.DOScale(Vector3.one, 0.175f));

            yield return _jumpSequence.WaitForCompletion();

            // Only after the pulse does the bomb return to its old layer and become able to bounce
            // again.
            gameObject.layer = layerBefore;
            _waitForLanding = false;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            var colliderGameObject = collision.gameObject;

            // Explosion-trigger and cauldron contacts always end the launch, even in the middle of
            // a jump.
            if (TagsHelper.IsPowerUpExplosionTrigger(colliderGameObject.tag) || colliderGameObject.CompareTag(Tags.CAULDRON))
            {
                _isCollided = true;
            }
            else if (TagsHelper.IsJumpingBombBouncer(colliderGameObject.tag) && !_waitForLanding)
            {
                // Re-jumps with an impulse of 50 along the current direction of travel. The
                // _waitForLanding check stops several contacts within one pulse from chaining
                // jumps.
                Jump(INITIAL_FORCE_POWER * rigidbodyHere.velocity.normalized);
            }
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            var colliderGameObject = collision.gameObject;

            // A balloon entry is reported only between jumps.
            if (!_waitForLanding && collision.gameObject.CompareTag(Tags.LIFTING_BALLOON))
            {
                var liftingBalloonColliderBehaviour = colliderGameObject.GetComponent<LiftingBalloonColliderBehaviour>();
                var liftingBalloonBehaviour = liftingBalloonColliderBehaviour.liftingBalloon;

                PowerUpEnteredLiftingBalloonSignal.Dispatch(liftingBalloonBehaviour);
            }
        }
        #endregion
    }
}
