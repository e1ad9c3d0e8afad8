/*
 * Power-up data for the jumping bomb, built like the firecracker's with a shared PowerUpData of
 * type JumpingBomb, plus an initialJumpForceDirection that stays at zero until it is set.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class JumpingBombPowerUpData : IPowerUpData
    {
        public PowerUpData PowerUpData { get; private set; }
        public Vector2 initialJumpForceDirection;

        public JumpingBombPowerUpData()
        {
            PowerUpData powerUpData = new PowerUpData(this);
            powerUpData.type = config.PowerUpType.JumpingBomb;
            PowerUpData = powerUpData;
        }
    }
}
