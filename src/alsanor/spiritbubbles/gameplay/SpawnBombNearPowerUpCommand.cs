/*
 * Spawns a bomb on a bubble with no adjacent power-up but one within two grid steps. The tighter
 * step keeps bubbles whose nearby power-up search counts exactly one. If any step empties the
 * list, it falls back to its input.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
  public class SpawnBombNearPowerUpCommand : SpawnPowerUpCommand
  {
    protected override PowerUpData CreatePowerUpData()
    {
      BombPowerUpData data = new BombPowerUpData();
      return data.PowerUpData;
    }

    protected override List<BaseSpawnPowerUpFilter> GetSpawningFilters()
    {
      List<BaseSpawnPowerUpFilter> filters = base.GetSpawningFilters();
      filters.Add(new NotAdjacentToPowerUpFilter());
      filters.Add(new CloseToMaxAmountOfPowerUpsFilter(1, 2));
      filters.Add(new CloseToPowerUpFilter(2));
      return filters;
    }
  }
}
