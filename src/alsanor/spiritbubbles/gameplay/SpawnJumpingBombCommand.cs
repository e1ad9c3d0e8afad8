/*
 * Spawns a jumping bomb on a bubble with no hinge-carrying neighbour. If none exists, the filter
 * falls back to the earlier candidates, and the pick is uniform.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
  public class SpawnJumpingBombCommand : SpawnPowerUpCommand
  {
    protected override PowerUpData CreatePowerUpData()
    {
      JumpingBombPowerUpData data = new JumpingBombPowerUpData();
      return data.PowerUpData;
    }

    protected override List<BaseSpawnPowerUpFilter> GetSpawningFilters()
    {
      List<BaseSpawnPowerUpFilter> filters = base.GetSpawningFilters();
      filters.Add(new FarFromHingesFilter());
      return filters;
    }
  }
}
