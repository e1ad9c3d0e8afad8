/*
 * Holds the common runtime data of a power-up and drives its expiry. PowerUpData wraps a concrete
 * power-up data object, exposes it through the matching typed property, and starts the power-up on
 * a bubble with a six-second timer. PowerUpsController listens to the power-ups engine for balloon
 * hits and spawns. On each update it counts down the timers of the active power-ups in the
 * gameplay state model and hands all of those that reached zero to an expiry command, inside a
 * single state-change bracket.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class PowerUpData : BehaviourData<PowerUpBehaviour>
    {
        private const float DEFAULT_EXPIRATION_TIME = 6f;

        public BombPowerUpData BombPowerUpData { get; private set; }
        public FirecrackerPowerUpData FirecrackerPowerUpData { get; private set; }
        public JumpingBombPowerUpData JumpingBombPowerUpData { get; private set; }
        public FireBombPowerUpData FireBombPowerUpData { get; private set; }
        
        public PowerUpType type;
        public PowerUpState state;
        public float expirationTimer;

        /// <summary>
        /// Each as cast gives null when the argument is not of that type, so only the matching
        /// typed properties are set, and callers can test them for null to tell which kind this is.
        /// </summary>
        public PowerUpData(IPowerUpData powerUpData)
        {
            BombPowerUpData = powerUpData as BombPowerUpData;
            FirecrackerPowerUpData = powerUpData as FirecrackerPowerUpData;
            JumpingBombPowerUpData = powerUpData as JumpingBombPowerUpData;
            FireBombPowerUpData = powerUpData as FireBombPowerUpData;
            state = PowerUpState.OnBubble;
            expirationTimer = DEFAULT_EXPIRATION_TIME;
        }
    }
    
    public static class PowerUpSpawningDirectionExtensions
    {
        /// <summary>
        /// TopLeft maps to 60 and TopRight to 120; None and any other value give 0.
        /// </summary>
        public static float ToAngle(this PowerUpSpawningDirection direction)
        {
            switch (direction)
            {
                case PowerUpSpawningDirection.None:
                    return 0;
                case PowerUpSpawningDirection.TopLeft:
                    return 60;
                case PowerUpSpawningDirection.TopRight:
                    return 120;
                default:
                    return 0;
            }
        }
    }
    
    public class PowerUpSpawningLocationVO
    {
        public BubbleData bubble;
        public PowerUpSpawningDirection direction;
        public PowerUpSpawningOrigin origin;
        public UnityEngine.Vector3 launchPosition;
    }
    
    public class PowerUpsController : BaseCommandController
    {
        /// <summary>
        /// Reused each frame instead of allocating a new list; its contents are valid only until
        /// the next update.
        /// </summary>
        private readonly List<PowerUpData> _expiredPowerUps = new List<PowerUpData>();

        [Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
        [Inject] public IPowerUpsEngine _powerUpsEngine { private get; set; }
        [Inject] public IUpdateEngine _updateEngine { private get; set; }
        [Inject] public IOverlayEffectsEngine _overlayEffectsEngine { private get; set; }
        [Inject] public IBubblesEngine _bubblesEngine { private get; set; }
        [Inject] public GameplayStateModel _gameplayStateModel { private get; set; }

        protected override void OnPostConstruct()
        {
            _powerUpsEngine.PowerUpEnteredLiftingBalloonSignal.AddListener(HandlePowerUpEnteredLiftingBalloon);
            _powerUpsEngine.PowerUpSpawnedOnBubble.AddListener(HandlePowerUpSpawnedOnBubble);
            _updateEngine.UpdateSignal.AddListener(HandleUpdate);
        }

        /// <summary>
        /// Removes exactly the three listeners that OnPostConstruct added.
        /// </summary>
        protected override void OnDeconstruct()
        {
            _powerUpsEngine.PowerUpEnteredLiftingBalloonSignal.RemoveListener(HandlePowerUpEnteredLiftingBalloon);
            _powerUpsEngine.PowerUpSpawnedOnBubble.RemoveListener(HandlePowerUpSpawnedOnBubble);
            _updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
        }

        private void HandlePowerUpEnteredLiftingBalloon(LiftingBalloonData liftingBalloon)
        {
            _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
        }

        private void HandlePowerUpSpawnedOnBubble(BubbleData bubbleData)
        {
            _overlayEffectsEngine.SpawnPowerUp(_bubblesEngine.GetBubblePosition(bubbleData));
        }

        private void HandleUpdate(float dt)
        {
            _expiredPowerUps.Clear();
            for (int i = 0; i < _gameplayStateModel.activePowerUps.Count; i++)
            {
                PowerUpData powerUpData = _gameplayStateModel.activePowerUps[i];
                // Counts down by the frame time; with the default 6 s timer and a dt of 0.016, the
                // power-up expires after about 375 updates. A timer landing exactly on 0 also
                // counts as expired.
                powerUpData.expirationTimer -= dt;
                if (powerUpData.expirationTimer <= 0)
                {
                    _expiredPowerUps.Add(powerUpData);
                }
            }
            
            // Expiry runs after the loop, so nothing the command does to activePowerUps can
            // disturb the indexed iteration; the Begin and End commands bracket all of this
            // frame's expirations as a single state change.
            if (_expiredPowerUps.Count > 0)
            {
                _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
                GetCommand<ExpirePowerUpsCommand>().Execute(_expiredPowerUps);
                _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
            }
        }
    }
}
