/*
 * Spawns a fire bomb next to another-colored hinge, or else next to another color. A bubble that
 * passes the hinge filter also passes the color filter, so the color filter matters only when the
 * hinge filter fell back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class SpawnFireBombCommand : SpawnPowerUpCommand
  {
    protected override PowerUpData CreatePowerUpData()
    {
      FireBombPowerUpData data = new FireBombPowerUpData();
      return data.PowerUpData;
    }

    protected override List<BaseSpawnPowerUpFilter> GetSpawningFilters()
    {
      List<BaseSpawnPowerUpFilter> filters = base.GetSpawningFilters();
      filters.Add(new AdjacentToHingeOfOtherColorFilter());
      filters.Add(new AdjacentToOtherColorFilter());
      return filters;
    }
  }
}
