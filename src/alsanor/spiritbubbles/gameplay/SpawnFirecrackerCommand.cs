/*
 * Spawns a firecracker on a bubble that has free space toward the top-left or top-right. It
 * favours bubbles low in the sorted-by-height order and launches toward a free direction. The
 * FreeLaunchSpotFilter made in GetSpawningFilters is kept in a field so GetDirectionForSpawn can
 * ask it which directions were free. This works because the base class runs the filters before it
 * asks for the direction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class SpawnFirecrackerCommand : SpawnPowerUpCommand
  {
    private FreeLaunchSpotFilter _freeLaunchSpotFilter;

    protected override PowerUpData CreatePowerUpData()
    {
      FirecrackerPowerUpData data = new FirecrackerPowerUpData();
      return data.PowerUpData;
    }

    protected override List<BaseSpawnPowerUpFilter> GetSpawningFilters()
    {
      List<BaseSpawnPowerUpFilter> filters = base.GetSpawningFilters();
      filters.Add(_freeLaunchSpotFilter = new FreeLaunchSpotFilter(_bubblesEngine));
      return filters;
    }

    protected override PowerUpSpawningDirection GetDirectionForSpawn(BubbleData bubble)
    {
      // A coin flip sets the default, which survives only when both directions or neither is free.
      // Otherwise the single free direction wins. For example, if only TopRight is free, the first
      // block does nothing and the second sets TopRight.
      PowerUpSpawningDirection direction = Random.value < 0.5f ? PowerUpSpawningDirection.TopLeft : PowerUpSpawningDirection.TopRight;
      bool canSpawnTL = _freeLaunchSpotFilter.FoundBubbleWithFreeDirectionAt(bubble, PowerUpSpawningDirection.TopLeft);
      bool canSpawnTR = _freeLaunchSpotFilter.FoundBubbleWithFreeDirectionAt(bubble, PowerUpSpawningDirection.TopRight);
      bool canSpawnInBoth = canSpawnTL && canSpawnTR;
      if (!canSpawnInBoth)
      {
        if (canSpawnTL) direction = PowerUpSpawningDirection.TopLeft;
      }
      if (!canSpawnInBoth)
      {
        if (canSpawnTR) direction = PowerUpSpawningDirection.TopRight;
      }

      return direction;
    }

    protected override BubbleData SelectBubbleFromFilteredResult(List<BubbleData> bubbles)
    {
      // Sorts in place, smallest y first, so each band below covers a quarter of the height
      // ranking.
      SortBubblesByHeight(bubbles);

      // The bands are the first quarter with 40% chance, the second with 30%, the third with 20%
      // and the last with 10%. For example, 10 bubbles and a value of 0.5 give min 2 and max 5.
      float percentage = Random.value;
      int min, max;
      if (percentage < 0.4f)
      {
        min = 0;
        max = Mathf.FloorToInt(bubbles.Count * 0.25f);
      }
      else if (percentage < 0.7f)
      {
        min = Mathf.FloorToInt(bubbles.Count * 0.25f);
        max = Mathf.FloorToInt(bubbles.Count * 0.5f);
      }
      else if (percentage < 0.9f)
      {
        min = Mathf.FloorToInt(bubbles.Count * 0.50f);
        max = Mathf.FloorToInt(bubbles.Count * 0.75f);
      }
      else
      {
        min = Mathf.FloorToInt(bubbles.Count * 0.75f);
        max = bubbles.Count;
      }

      // The int overload of Random.Range excludes max and returns min when the two are equal. For
      // example, 3 bubbles in the first band give min 0 and max 0, so the index is 0.
      float pickedBubbleIndexValue = Random.Range(min, max);

      int index = Mathf.FloorToInt(pickedBubbleIndexValue); 
      return bubbles[index];  
    }
    
    private void SortBubblesByHeight(List<BubbleData> bubblesToChoseFrom)
    {
      // Each comparison asks the bubbles engine for both bubbles' positions and compares only
      // their y values.
      bubblesToChoseFrom.Sort((bubble1, bubble2) =>
                              {
                                float bubble1Height;
                                float bubble2Height;
                                Vector2 bubblePosition = _bubblesEngine.GetBubblePosition(bubble1);
                                bubble1Height = bubblePosition.y;
                                bubble2Height = _bubblesEngine.GetBubblePosition(bubble2).y;
                                return bubble1Height.CompareTo(bubble2Height);
                              });
    }
  }
}
