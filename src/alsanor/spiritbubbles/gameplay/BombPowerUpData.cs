/*
 * Bomb power-up data; the constructor creates a PowerUpData that refers back to this object and is
 * tagged with the Bomb type.
 */
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class BombPowerUpData : IPowerUpData
    {
        public BombPowerUpData()
        {
            PowerUpData = new PowerUpData(this);
            PowerUpData.type = PowerUpType.Bomb;
        }

        public PowerUpData PowerUpData { get; private set; }
    }
}
