/*
 * Turns the power-ups carried by a batch of dropped grid nodes into running launch routines.
 * Execute wraps the whole batch in one begin/end gameplay state change and passes each node
 * holding a bubble with a power-up to ActivatePowerUp. That method picks a launch command from the
 * command factory by power-up type, detaches the power-up from the bubble and starts the launch as
 * a coroutine, so Execute returns before any launch finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class ActivatePowerUpsCommand : BaseNoAllocCommand
    {
        [Inject] public CoroutineRunner _coroutineRunner { private get; set; }
        [Inject] public CommandFactory _commandFactory { private get; set; }
        [Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
        [Inject] public GameplayStateModel _gameplayStateModel { private get; set; }

        public void Execute(IEnumerable<GridNodeData> droppedNodes, Vector2 forceDirection)
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            foreach (var gridNode in droppedNodes)
            {
                // Empty nodes and plain bubbles are skipped; an empty sequence only produces the
                // begin/end pair.
                if (gridNode.BubbleData == null || gridNode.BubbleData.powerUp == null)
                {
                    continue;
                }
                ActivatePowerUp(gridNode.BubbleData, forceDirection);
            }
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void ActivatePowerUp(BubbleData bubble, Vector2 forceDirection)
        {
            var powerUp = bubble.powerUp;
            Launch.BaseLaunchPowerUpCommand launchCommand = null;
            if (powerUp.JumpingBombPowerUpData != null)
            {
                // The drop direction is written before the type switch, so a jumping bomb's first
                // jump follows the force that dropped it.
                powerUp.JumpingBombPowerUpData.initialJumpForceDirection = forceDirection;
            }
            switch (powerUp.type)
            {
                case PowerUpType.Bomb:
                    launchCommand = _commandFactory.Get<Launch.LaunchBombPowerUpCommand>();
                    break;
                case PowerUpType.Firecracker:
                    launchCommand = _commandFactory.Get<Launch.LaunchFirecrackerPowerUpCommand>();
                    break;
                case PowerUpType.JumpingBomb:
                    launchCommand = _commandFactory.Get<Launch.LaunchJumpingBombPowerUpCommand>();
                    break;
                case PowerUpType.FireBomb:
                    launchCommand = _commandFactory.Get<Launch.LaunchFireBombPowerUpCommand>();
                    break;
                case PowerUpType.None:
                default:
                    SBDebug.LogError("Unsupported power up type", powerUp.type.ToString());
                    break;
            }
            // Cleared for every type, including unsupported ones, so a later pass over this node
            // skips it at the null check.
            bubble.powerUp = null;
            if (launchCommand != null)
            {
                _coroutineRunner.StartRoutine(launchCommand.Execute(powerUp));
            }
            _gameplayStateModel.isDirty = true;
        }
    }
}
