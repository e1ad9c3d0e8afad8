/*
 * Firecracker power-up in two stages. Launch runs a tween sequence: the appearance shakes while
 * the X scale squashes to 0.5 over 0.9 s and returns to 1 in 0.1 s. At 1.0 s MakeExplosive turns
 * on physics, fires an impulse along the facing direction, and checks for overlapping grid
 * objects. After that, _speed eases from 5 to 25 over one second. The launch coroutine first waits
 * for _isExplosive, then each frame holds the speed and turns the firecracker to face its travel.
 * It stops when a collision sets _isCollided or Expire sets _isExpired. The explosion stage
 * freezes the body, hides the appearance and waits until the explosion particles are gone.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class FirecrackerBehaviour : PowerUpBehaviour
    {
        /// <summary>
        /// Serves as both the launch impulse and the starting value of _speed, which the launch
        /// tween then raises to 25.
        /// </summary>
        private const float INITIAL_FORCE_POWER = 5f;

        public Rigidbody2D rigidbody;
        public CircleCollider2D collider;

        public Transform appearance;
        public ParticleSystem launchParticleSystem;
        public ParticleSystem trailParticleSystem;
        public ParticleSystem explosionParticleSystem;

        /// <summary>
        /// Set when any contact passes TagsHelper's explosion-trigger test; it ends the flight
        /// loop.
        /// </summary>
        private bool _isCollided;
        /// <summary>
        /// True from MakeExplosive until ExplosionRoutine starts. It gates the start of the flight
        /// loop and the reports of lifting balloon entries.
        /// </summary>
        private bool _isExplosive;
        /// <summary>
        /// Target speed, driven by the launch tween and forced onto the body every frame of flight.
        /// </summary>
        private float _speed;
        /// <summary>
        /// Set by Expire; it ends both wait loops in the launch routine early.
        /// </summary>
        private bool _isExpired;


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
        /// Resets a reused instance: flags cleared, physics parked as a kinematic trigger,
        /// appearance shown and all particles stopped. _isExplosive is cleared later, when the
        /// launch routine starts.
        /// </summary>
        protected override void OnSpawnedFromPool()
        {
            _isCollided = false;
            _isExpired = false;

            // We will spawn collider after delay
            collider.isTrigger = true;

            // While kinematic, forces and gravity leave the body alone until MakeExplosive
            // switches it to dynamic.
            rigidbody.isKinematic = true;

            appearance.gameObject.SetActive(true);

            ResetParticleSystems();
        }
        #endregion

        #region Private methods
        private IEnumerator LaunchUntilCollisionRoutine()
        {
            _isCollided = false;
            _isExplosive = false;

            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.FIRECRACKER_START);

            _speed = INITIAL_FORCE_POWER;

            // Timeline: the launch particles and both Insert tweens start at 0; the squash ends at
            // 0.9 s and the scale restore at 1.0 s, when MakeExplosive runs; the speed ramp then
            // covers 1.0 s to 2.0 s. The routine does not wait on this sequence and polls
            // _isExplosive below instead.
            DOTween.Sequence()
                .AppendCallback(PlayLaunchParticles)
                .Insert(0f, appearance.DOShakeRotation(0.8f, 80f, 80, 90f))
                .Insert(0f, transform.DOScaleX(0.5f, 0.9f))
                .Append(transform.DOScaleX(1f, 0.1f))
                .AppendCallback(MakeExplosive)
                .Append(DOTween.To(() => _speed, x => _speed = x, 25f, 1.0f).SetEase(Ease.InSine))
                .SetId("Gameplay")
                .SetAutoKill(true)
                .WaitForCompletion();
                
            // Holds for about one second, until MakeExplosive runs. If the firecracker has
            // expired, this loop and the next one are both skipped.
            while (!_isExplosive && !_isExpired)
            {
                yield return null;
            }

            // Ends on the first frame after a collision or expiry; the caller then normally starts
            // the explosion.
            while (!_isCollided && !_isExpired)
            {
                // Keeps the direction but replaces the magnitude with _speed. For example, a
                // velocity of (3, 4) with _speed 10 becomes (6, 8). A zero velocity stays zero,
                // because its normalized value is zero.
                rigidbody.velocity = rigidbody.velocity.normalized * _speed;
                // Turns the firecracker so that its local X axis points along its travel.
                transform.right = rigidbody.velocity;
                yield return null;
            }
        }

        private IEnumerator ExplosionRoutine()
        {
            // Clearing the flag stops balloon entries from being reported once the explosion
            // starts.
            _isExplosive = false;

            // A kinematic body with zero velocity stays fixed at the explosion point while the
            // particles play.
            collider.isTrigger = false;
            rigidbody.isKinematic = true;
            rigidbody.velocity = Vector2.zero;

            trailParticleSystem.Stop();
            appearance.gameObject.SetActive(false);

            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.FIRECRACKER_EXPLOSION);

            PlayExplosionParticles();

            // With no argument, IsAlive also counts child particle systems, so the routine ends
            // only when every particle has died.
            while (explosionParticleSystem.IsAlive())
            {
                yield return null;
            }
        }

        private void PlayLaunchParticles()
        {
            launchParticleSystem.Play();
        }

        private void MakeExplosive()
        {
            // The direction is read from this transform. The shake rotates only appearance, so it
            // does not change the launch direction.
            Vector2 direction = ((Vector2)transform.right).normalized;

            _isExplosive = true;

            // First try to find and explode all the nearby bubbles
            collider.isTrigger = false;
            rigidbody.isKinematic = false;
            // The body's real speed after this impulse depends on its mass, but from the next
            // frame the flight loop sets the magnitude to _speed anyway.
            rigidbody.AddForce(direction * INITIAL_FORCE_POWER, ForceMode2D.Impulse);
            trailParticleSystem.Play();

            // Grid objects that already overlap the collider when physics turns on are checked
            // here, so the flight can end at once.
            ResolveImmediateCollision();
        }

        private void ResolveImmediateCollision()
        {
            // Queries only the GRID layer and uses collider.radius as is, with no transform scale
            // applied.
            var collidingColliders = Physics2D.OverlapCircleAll(collider.transform.position, collider.radius, LayerMask.GetMask(Layers.GRID));
            for (int i = 0, iMax = collidingColliders.Length; i < iMax; ++i)
            {
                CheckCollisionAgainstCollider(collidingColliders[i].gameObject);
            }
        }

        private void ResetParticleSystems()
        {
            launchParticleSystem.Stop();
            trailParticleSystem.Stop();
            explosionParticleSystem.Stop();
        }

        private void PlayExplosionParticles()
        {
            explosionParticleSystem.Play();
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            var colliderGameObject = collision.gameObject;
            CheckCollisionAgainstCollider(colliderGameObject);
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            var colliderGameObject = collision.gameObject;

            // Balloon entries count only while explosive. The balloon behaviour is reached through
            // the helper component on the balloon's collider object.
            if (_isExplosive && collision.gameObject.CompareTag(Tags.LIFTING_BALLOON))
            {
                var liftingBalloonColliderBehaviour = colliderGameObject.GetComponent<LiftingBalloonColliderBehaviour>();
                var liftingBalloonBehaviour = liftingBalloonColliderBehaviour.liftingBalloon;

                PowerUpEnteredLiftingBalloonSignal.Dispatch(liftingBalloonBehaviour);
            }
        }

        /// <summary>
        /// Any object whose tag TagsHelper accepts as an explosion trigger ends the flight; other
        /// objects are ignored.
        /// </summary>
        private void CheckCollisionAgainstCollider(GameObject otherObject)
        {
            if (TagsHelper.IsPowerUpExplosionTrigger(otherObject.tag))
            {
                _isCollided = true;
            }
        }
        #endregion
    }
}
