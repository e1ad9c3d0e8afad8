/*
 * Firecracker launch: waits for its flight to collide, explodes the grid nodes in range at that
 * moment, and then waits for the explosion animation.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay.Launch
{
  public class LaunchFirecrackerPowerUpCommand : BaseLaunchPowerUpCommand
  {
    protected override IEnumerator LaunchRoutine()
    {
      yield return _powerUpsEngine.FirecrackerSubEngine.PlayLaunchUntilCollision(PowerUpData.FirecrackerPowerUpData);

      ExplodeGridNodesInRange();

      yield return _powerUpsEngine.FirecrackerSubEngine.PlayExplosion(PowerUpData.FirecrackerPowerUpData);
    }
  }
}
