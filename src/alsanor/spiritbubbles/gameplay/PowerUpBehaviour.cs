/*
 * Shared base for pooled power-up views bound to PowerUpData. Spawn attaches the power-up to a
 * bubble with a 0.3 s tween chosen by spawn origin. It raises PowerUpSpawnedOnBubbleSignal from a
 * tween callback, which PowerUpsEngine relays as data. When the pool spawns an instance, OnSpawned
 * fills the typed subclass views and then lets the subclass reset itself. Subclasses report
 * lifting balloon entries through the second signal.
 */
using UnityEngine;
using DG.Tweening;

using Alsanor.Signals;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public abstract class PowerUpBehaviour : DataBehaviour<PowerUpData>, INotifiablePooledBehaviour
    {
        #region Private constants
        private const float SPAWN_DURATION = 0.3f;
        #endregion

        #region Private fields
        /// <summary>
        /// Bubble given to the latest Spawn call; it is passed to the spawned-on-bubble signal.
        /// </summary>
        private BubbleBehaviour _targetBubble;

        /// <summary>
        /// Latest spawn tween, kept so it can be completed early.
        /// </summary>
        private Sequence _spawnTween;
        #endregion

        #region Public signals
        public Signal<BubbleBehaviour> PowerUpSpawnedOnBubbleSignal = new Signal<BubbleBehaviour>();
        public Signal<LiftingBalloonBehaviour> PowerUpEnteredLiftingBalloonSignal = new Signal<LiftingBalloonBehaviour>();
        #endregion

        #region Public properties
        /// <summary>
        /// Typed views filled in OnSpawned. Only the view matching the runtime type is non-null,
        /// which lets engines reach subclass methods without casting.
        /// </summary>
        [HideInInspector]
        public BombBehaviour BombBehaviour { get; private set; }
        [HideInInspector]
        public FirecrackerBehaviour FirecrackerBehaviour { get; private set; }
        [HideInInspector]
        public JumpingBombBehaviour JumpingBombBehaviour { get; private set; }
        [HideInInspector]
        public FireBombBehaviour FireBombBehaviour { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Parents the power-up to the bubble and animates it to the bubble's centre, turned to
        /// face location.direction. Origins other than Position and Foreground only reparent, with
        /// no tween and no signal.
        /// </summary>
        public void Spawn(BubbleBehaviour bubbleBehaviour, PowerUpSpawningLocationVO location, PowerUpSpawningOrigin origin)
        {
            _targetBubble = bubbleBehaviour;
            transform.SetParent(bubbleBehaviour.transform);

            if (origin == PowerUpSpawningOrigin.Position)
            {
                // Starts at the launch point in world space and eases its local position to zero,
                // the bubble's centre, over 0.3 s. The signal fires at 0.3 s.
                transform.position = location.launchPosition;

                _spawnTween = DOTween.Sequence()
                .Insert(0f, transform.DOLocalMove(Vector3.zero, SPAWN_DURATION).SetEase(Ease.InSine))
                .Insert(0f, transform.DORotate(new Vector3(0, 0, location.direction.ToAngle()), SPAWN_DURATION))
                .InsertCallback(SPAWN_DURATION, PowerUpSpawnedOnBubble)
                .SetAutoKill(true)
                .SetId("Gameplay");
            }
            else if (origin == PowerUpSpawningOrigin.Foreground)
            {
                // Starts already on the bubble and scales from 3 down to its current size with an
                // overshoot. The signal fires earlier, at 0.3 × 2/3 = 0.2 s.
                transform.position = bubbleBehaviour.transform.position;

                _spawnTween = DOTween.Sequence()
                .Insert(0f, transform.DOScale(3f, SPAWN_DURATION).From().SetEase(Ease.OutBack))
                .Insert(0f, transform.DOLocalMove(Vector3.zero, SPAWN_DURATION))
                .Insert(0f, transform.DORotate(new Vector3(0, 0, location.direction.ToAngle()), SPAWN_DURATION))
                .InsertCallback(SPAWN_DURATION * 2/3f, PowerUpSpawnedOnBubble)
                .SetAutoKill(true)
                .SetId("Gameplay");
            }
        }
        #endregion

        #region Implementation of INotifiablePooledBehaviour
        /// <summary>
        /// The pool must call this before the typed views are used; each spawn refreshes them and
        /// then the subclass reset runs.
        /// </summary>
        public void OnSpawned()
        {
            BombBehaviour = this as BombBehaviour;
            FirecrackerBehaviour = this as FirecrackerBehaviour;
            JumpingBombBehaviour = this as JumpingBombBehaviour;
            FireBombBehaviour = this as FireBombBehaviour;

            OnSpawnedFromPool();
        }
        #endregion

        #region Implementation of BehaviourPoolMemberBehaviour
        /// <summary>
        /// Subclasses reset their per-life state here.
        /// </summary>
        protected abstract void OnSpawnedFromPool();
        #endregion

        #region Private methods
        private void PowerUpSpawnedOnBubble()
        {
            PowerUpSpawnedOnBubbleSignal.Dispatch(_targetBubble);
        }

        /// <summary>
        /// Completing with callbacks runs the tween to its end and fires the spawned-on-bubble
        /// callback if it has not fired yet.
        /// </summary>
        public void CancelSpawnAnimation()
        {
            if (_spawnTween != null)
            {
                _spawnTween.Complete(true);
            }
        }
        #endregion

    }
}
