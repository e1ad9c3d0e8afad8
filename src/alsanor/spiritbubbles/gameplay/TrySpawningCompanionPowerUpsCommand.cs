/*
 * Turns pending companion power-ups into spawned ones while the level is still. For each one, it
 * gets a spawn command for the companion's power-up type and runs it. On success it decrements the
 * pending count and plays a sound, repeating until the count is zero or a spawn fails. After a
 * failure the count is kept for a later call, such as the one made when scrolling stops.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class TrySpawningCompanionPowerUpsCommand : BaseCommand
    {
        [Inject]
        public CompanionModel _companionModel { private get; set; }

        [Inject]
        public ILevelScrollEngine _levelScrollEngine { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public TrySpawningCompanionPowerUpsCommand()
        {
        }

        public void Execute()
        {
            // Nothing spawns while the level scrolls; pending power-ups wait.
            if (_levelScrollEngine.IsMoving())
            {
                return;
            }

            while (_companionModel.unspawnedPowerUpsCount > 0)
            {
                var command = CreateCommandForType(_companionModel.powerUpType);
                command.Execute(true);

                if (command.HasSpawned)
                {
                    _companionModel.unspawnedPowerUpsCount--;
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.POWERUP_SPAWNING, true);
                }
                else
                {
                    // Stopping at the first failure keeps the loop finite; e.g. with 3 pending and
                    // room for only one, one spawns and 2 remain.
                    break;
                }
            }
        }

        private SpawnPowerUpCommand CreateCommandForType(config.PowerUpType powerUpType)
        {
            SpawnPowerUpCommand command;

            switch (powerUpType)
            {
                case config.PowerUpType.Firecracker:
                    command = _commandFactory.Get<SpawnFirecrackerCommand>();
                    break;
                case config.PowerUpType.Bomb:
                    command = _commandFactory.Get<SpawnBombCommand>();
                    break;
                case config.PowerUpType.JumpingBomb:
                    command = _commandFactory.Get<SpawnJumpingBombCommand>();
                    break;
                case config.PowerUpType.FireBomb:
                    command = _commandFactory.Get<SpawnFireBombCommand>();
                    break;
                // Unlisted types fall back to the firecracker spawner.
                default:
                    command = _commandFactory.Get<SpawnFirecrackerCommand>();
                    break;
            }

            return command;
        }
    }
}
