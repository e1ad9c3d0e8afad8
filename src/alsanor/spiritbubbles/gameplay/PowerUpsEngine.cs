/*
 * Maps power-up data to pooled behaviours. Spawning picks the pool for the data's type, links the
 * data to the behaviour, and hands the behaviour to its bubble's spawn animation. It also
 * subscribes to the behaviour's signals, which are then re-raised here carrying data objects
 * instead of behaviours. Removing a power-up unlinks it, unsubscribes and returns it to the same
 * type's pool. The four type-specific sub-engines are exposed through interfaces so callers can
 * drive launches, explosions and effects by data.
 */
using UnityEngine;

using Alsanor.Signals;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.gameplay.Bomb;
using alsanor.spiritbubbles.gameplay.Firecracker;
using alsanor.spiritbubbles.gameplay.FireBomb;
using alsanor.spiritbubbles.gameplay.JumpingBomb;

namespace alsanor.spiritbubbles.gameplay
{
    public class PowerUpsEngine : BaseEngine, IPowerUpsEngine
    {
        private const float DEFAULT_EXPLOSION_RADIUS_IN_BUBBLE_RADIUSES = 3.5f;

        public BubbleBehaviour bubblePrefabForGettingRadius;

        [Header("Prefab pools")]
        public PowerUpsPool bombPool;
        public PowerUpsPool fireCrackerPool;
        public PowerUpsPool jumpingBombPool;
        public PowerUpsPool fireBombPool;

        [Space]
        public BombPowerUpSubEngine bombSubEngine;
        public FirecrackerPowerUpSubEngine firecrackerSubEngine;
        public JumpingBombPowerUpSubEngine jumpingBombSubEngine;
        public FireBombPowerUpSubEngine fireBombSubEngine;

        /// <summary>
        /// Both signals are created once here, so listeners can subscribe before any power-up
        /// exists.
        /// </summary>
        public PowerUpsEngine()
        {
            PowerUpEnteredLiftingBalloonSignal = new Signal<LiftingBalloonData>();
            PowerUpSpawnedOnBubble = new Signal<BubbleData>();
        }

        /// <summary>
        /// Any type other than the four handled here throws a UnityException naming that type.
        /// </summary>
        private PowerUpsPool PoolForType(PowerUpType type)
        {
            switch (type)
            {
                case PowerUpType.Bomb:  return bombPool;
                case PowerUpType.Firecracker: return fireCrackerPool;
                case PowerUpType.JumpingBomb: return jumpingBombPool;
                case PowerUpType.FireBomb: return fireBombPool;
                default: throw new UnityException("Unsupported power-up type " + type);
            }
        }

        /// <summary>
        /// Spawning and removing must use the same powerUp.type, because that type selects the pool
        /// in both directions.
        /// </summary>
        public void SpawnPowerUp(PowerUpData powerUp, PowerUpSpawningLocationVO location)
        {
            PowerUpBehaviour powerUpBehaviour = PoolForType(powerUp.type).Spawn();
            // The link lets the sub-engines and the later calls here find the behaviour from its
            // data.
            AttachBehaviourToData<PowerUpBehaviour, PowerUpData>(powerUp, powerUpBehaviour);

            // location.bubble is bubble data; its behaviour becomes the parent.
            var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(location.bubble);
            powerUpBehaviour.Spawn(bubbleBehaviour, location, location.origin);

            AttachBehaviourToData<PowerUpBehaviour, PowerUpData>(powerUp, powerUpBehaviour);
            // Listeners attach right after the spawn tween is created. The tween's signal callback
            // fires at 0.2 s or 0.3 s, so the listeners are in place by then.
            AddSignalListeners(powerUpBehaviour);
        }

        public void DetachPowerUpFromBubble(PowerUpData powerUpData)
        {
            var powerUpBehaviour = GetBehaviourFromData<PowerUpBehaviour>(powerUpData);
            // Keeps the power-up at its current world position but moves it off the bubble and
            // under this engine.
            powerUpBehaviour.transform.SetParent(transform, true);
            powerUpBehaviour.CancelSpawnAnimation();
        }

        public Vector2 GetPowerUpPosition(PowerUpData powerUpData)
        {
            var powerUpBehaviour = GetBehaviourFromData<PowerUpBehaviour>(powerUpData);
            return powerUpBehaviour.transform.position;
        }

        /// <summary>
        /// Reverse of SpawnPowerUp; listeners are removed so a pooled instance reused later does
        /// not also report to this engine's old handlers.
        /// </summary>
        public void RemovePowerUp(PowerUpData powerUp)
        {
            var powerUpBehaviour = DetachDataBehaviour<PowerUpData, PowerUpBehaviour>(powerUp);
            RemoveSignalListeners(powerUpBehaviour);
            PoolForType(powerUp.type).Despawn(powerUpBehaviour);
        }

        #region Implementation of IPowerUpsEngine

        public IBombPowerUpSubEngine BombSubEngine { get { return bombSubEngine; } }
        public IFirecrackerPowerUpSubEngine FirecrackerSubEngine { get { return firecrackerSubEngine; } }
        public IJumpingBombPowerUpSubEngine JumpingBombSubEngine { get { return jumpingBombSubEngine; } }
        public IFireBombPowerUpSubEngine FireBombSubEngine { get { return fireBombSubEngine; } }

        #region PowerUpEnteredLiftingBalloon
        /// <summary>
        /// Relays balloon entries from every live power-up as LiftingBalloonData.
        /// </summary>
        public Signal<LiftingBalloonData> PowerUpEnteredLiftingBalloonSignal
        {
            private set;
            get;
        }

        #endregion

        #region PowerUpSpawnedOnBubble
        /// <summary>
        /// Relays spawn-animation arrivals from every live power-up as BubbleData.
        /// </summary>
        public Signal<BubbleData> PowerUpSpawnedOnBubble
        {
            private set;
            get;
        }
        #endregion
        #endregion
        #region Private methods

        private void AddSignalListeners(PowerUpBehaviour powerUpBehaviour)
        {
            powerUpBehaviour.PowerUpSpawnedOnBubbleSignal.AddListener(HandlePowerUpSpawnedOnBubble);
            powerUpBehaviour.PowerUpEnteredLiftingBalloonSignal.AddListener(HandlePowerupEnteredLiftingBalloon);
        }

        private void RemoveSignalListeners(PowerUpBehaviour powerUpBehaviour)
        {
            powerUpBehaviour.PowerUpSpawnedOnBubbleSignal.RemoveListener(HandlePowerUpSpawnedOnBubble);
            powerUpBehaviour.PowerUpEnteredLiftingBalloonSignal.RemoveListener(HandlePowerupEnteredLiftingBalloon);
        }

        /// <summary>
        /// Converts the behaviour into its data before re-raising, so the engine's listeners see
        /// data only.
        /// </summary>
        private void HandlePowerupEnteredLiftingBalloon(LiftingBalloonBehaviour liftingBalloonBehaviour)
        {
            PowerUpEnteredLiftingBalloonSignal.Dispatch(liftingBalloonBehaviour.data);
        }

        /// <summary>
        /// Converts the bubble behaviour into its data before re-raising.
        /// </summary>
        private void HandlePowerUpSpawnedOnBubble(BubbleBehaviour bubbleBehaviour)
        {
            PowerUpSpawnedOnBubble.Dispatch(bubbleBehaviour.data);
        }
        #endregion
    }
}
