/*
 * Bomb launch: plays the pre-explosion effect, explodes grid nodes in range once it completes,
 * then waits for the explosion effect before the base class removes the bomb.
 */
using System.Collections;

namespace alsanor.spiritbubbles.gameplay.Launch
{
    public class LaunchBombPowerUpCommand : BaseLaunchPowerUpCommand
    {
        protected override IEnumerator LaunchRoutine()
        {
            yield return this._powerUpsEngine.BombSubEngine.PlayPreExplosion(PowerUpData.BombPowerUpData);
            ExplodeGridNodesInRange();
            yield return this._powerUpsEngine.BombSubEngine.PlayExplosion(PowerUpData.BombPowerUpData);
        }
    }
}
