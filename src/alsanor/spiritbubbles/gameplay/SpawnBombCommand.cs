/*
 * Spawns a bomb. After the base filters, it narrows candidates to bubbles beside another-colored
 * hinge, with no neighbouring power-up, and near a power-up of another color. It then picks a
 * bubble with weight rising steeply with its neighbour count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class SpawnBombCommand : SpawnPowerUpCommand
  {
    protected override PowerUpData CreatePowerUpData()
    {
      BombPowerUpData data = new BombPowerUpData();
      return data.PowerUpData;
    }

    protected override List<BaseSpawnPowerUpFilter> GetSpawningFilters()
    {
      List<BaseSpawnPowerUpFilter> filters = base.GetSpawningFilters();
      filters.Add(new AdjacentToHingeOfOtherColorFilter());
      filters.Add(new NotAdjacentToPowerUpFilter());
      filters.Add(new CloseToPowerUpOnOtherColorFilter(2));
      return filters;
    }

    protected override BubbleData SelectBubbleFromFilteredResult(List<BubbleData> bubbles)
    {
      // The weight is the neighbour count squared. For example, a bubble with 6 adjacent nodes
      // weighs 36 and one with 3 weighs 9.
      return bubbles.WeightedRandomElement(bubble => Mathf.Pow(bubble.GridNodeData.adjacentNodes.Count, 2f));
    }
  }
}
