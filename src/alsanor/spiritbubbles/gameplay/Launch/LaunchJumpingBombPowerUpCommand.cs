/*
 * Jumping bomb launch: waits for its flight to collide, explodes the grid nodes in range at that
 * moment, and then waits for the explosion animation.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay.Launch
{
  public class LaunchJumpingBombPowerUpCommand : BaseLaunchPowerUpCommand
  {
    protected override IEnumerator LaunchRoutine()
    {
      yield return _powerUpsEngine.JumpingBombSubEngine.PlayLaunchUntilCollision(PowerUpData.JumpingBombPowerUpData);

      ExplodeGridNodesInRange();

      yield return _powerUpsEngine.JumpingBombSubEngine.PlayExplosion(PowerUpData.JumpingBombPowerUpData);
    }
  }
}
