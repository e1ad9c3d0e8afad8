/*
 * Power-up data for the firecracker: its constructor creates the shared PowerUpData, which points
 * back to this object, and marks it with the Firecracker type.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class FirecrackerPowerUpData : IPowerUpData
    {
        public PowerUpData PowerUpData { get; private set; }

        public FirecrackerPowerUpData()
        {
            PowerUpData powerUpData = new PowerUpData(this);
            powerUpData.type = config.PowerUpType.Firecracker;
            PowerUpData = powerUpData;
        }
    }
}
