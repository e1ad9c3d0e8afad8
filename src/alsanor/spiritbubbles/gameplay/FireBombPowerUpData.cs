/*
 * Fire bomb power-up data; the constructor builds a PowerUpData that points back to this object
 * and marks it with the FireBomb type.
 */
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireBombPowerUpData : IPowerUpData
    {
        public FireBombPowerUpData()
        {
            PowerUpData = new PowerUpData(this);
            PowerUpData.type = PowerUpType.FireBomb;
        }

        public PowerUpData PowerUpData { get; private set; }
    }
}
