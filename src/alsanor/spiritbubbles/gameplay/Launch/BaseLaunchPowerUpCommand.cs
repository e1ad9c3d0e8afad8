/*
 * Shared flow for launching a single power-up as a coroutine. Execute stores the power-up, marks
 * it active and detaches it from its bubble. It then waits for the subclass's LaunchRoutine to
 * finish, and only after that removes the power-up from the power-up engine and the level's list
 * inside one begin/end gameplay state change. Subclasses call ExplodeGridNodesInRange during their
 * routine to blow up nearby grid nodes.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay.Launch
{
    public abstract class BaseLaunchPowerUpCommand : BaseAsyncCommand
    {
        [Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { protected get; set; }
        [Inject] public LevelModel _levelModel { private get; set; }
        [Inject] public GameplayStateModel _gameplayStateModel { private get; set; }
        [Inject] public IPowerUpsEngine _powerUpsEngine { protected get; set; }
        [Inject] public IGridNodeEngine _gridNodeEngine { protected get; set; }

        private const float EXPLOSION_RADIUS = 1.75f;

        /// <summary>
        /// Set at the start of Execute; ExplodeGridNodesInRange and LaunchRoutine read it, so they
        /// rely on Execute having run first.
        /// </summary>
        protected PowerUpData PowerUpData { get; private set; }

        public IEnumerator Execute(PowerUpData powerUpData)
        {
            this.PowerUpData = powerUpData;
            this.PowerUpData.state = PowerUpState.Active;
            this._powerUpsEngine.DetachPowerUpFromBubble(this.PowerUpData);
            yield return this._coroutineRunner.StartRoutine(this.LaunchRoutine());
            this._gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            this._powerUpsEngine.RemovePowerUp(this.PowerUpData);
            this._levelModel.powerUpDataList.Remove(this.PowerUpData);
            this._gameplayStateModel.isDirty = true;
            this._gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        protected void ExplodeGridNodesInRange()
        {
            Vector2 powerUpPosition = this._powerUpsEngine.GetPowerUpPosition(this.PowerUpData);
            // Collects nodes within 1.75 units of wherever the engine reports the power-up at the
            // moment of this call.
            var gridNodesInRange = this._gridNodeEngine.FindGridNodesInArea(new CircularAreaVO
            {
                center = powerUpPosition,
                radius = EXPLOSION_RADIUS
            });
            this._gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
                new ExplodeGridNodesEffectData(gridNodesInRange, powerUpPosition, GridNodesExplosionReason.PowerUp));
        }
    
        protected abstract IEnumerator LaunchRoutine();
    }
}
