/*
 * Tells the power-up engine to expire each listed power-up, sending firecracker data to the
 * firecracker sub-engine and jumping bomb data to the jumping bomb sub-engine; an entry with both
 * goes only to the firecracker one, and an entry with neither is ignored.
 */
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class ExpirePowerUpsCommand : BaseCommand
    {
        [Inject] public IPowerUpsEngine _powerUpsEngine { private get; set; }

        public void Execute(List<PowerUpData> powerUps)
        {
            foreach (PowerUpData powerUp in powerUps)
            {
                if (powerUp.FirecrackerPowerUpData != null)
                {
                    _powerUpsEngine.FirecrackerSubEngine.ExpireFirecracker(powerUp.FirecrackerPowerUpData);
                }
                else if (powerUp.JumpingBombPowerUpData != null)
                {
                    _powerUpsEngine.JumpingBombSubEngine.ExpireJumpingBomb(powerUp.JumpingBombPowerUpData);
                }
            }
        }
    }
}
