/*
 * Spawns a PowerUpData at a PowerUpSpawningLocationVO, detaches it from its bubble, reads its
 * position or removes it. Four getters give the bomb, firecracker, jumping bomb and fire bomb
 * sub-engines, and two signals carry an entered balloon or the bubble a power-up spawned on.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using Alsanor.Signals;
    using UnityEngine;
    using Bomb;
    using Firecracker;
    using JumpingBomb;
    using FireBomb;
    using foundation;

    public enum PowerUpSpawningDirection
    {
        None, TopLeft, TopRight
    }

    public enum PowerUpSpawningOrigin
    {
        /// <summary>
        /// Character and Camera alias Position (1) and Foreground (2), so each pair compares equal
        /// and a switch may list only one name of each.
        /// </summary>
        None, Position, Foreground, Character = Position, Camera = Foreground
    }

    public enum PowerUpState
    {
        OnBubble,
        Active
    }

    public interface IPowerUpsEngine : IBaseEngine
    {
        void SpawnPowerUp(PowerUpData powerUp, PowerUpSpawningLocationVO bubble);
        void DetachPowerUpFromBubble(PowerUpData powerUpData);
        Vector2 GetPowerUpPosition(PowerUpData powerUpData);
        void RemovePowerUp(PowerUpData powerUp);

        IBombPowerUpSubEngine BombSubEngine { get; }
        IFirecrackerPowerUpSubEngine FirecrackerSubEngine { get; }
        IJumpingBombPowerUpSubEngine JumpingBombSubEngine { get; }
        IFireBombPowerUpSubEngine FireBombSubEngine { get; }

        Signal<LiftingBalloonData> PowerUpEnteredLiftingBalloonSignal { get; }
        Signal<BubbleData> PowerUpSpawnedOnBubble { get; }
    }
}
