/*
 * Keeps bubbles that the bubbles engine reports as having free space toward the top-left or
 * top-right. It also records which direction each bubble passed in. FoundBubbleWithFreeDirectionAt
 * is meaningful only after GetFilterResult has run on this same instance. The two lists are never
 * cleared, so an instance keeps the results of every run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class FreeLaunchSpotFilter : BaseSpawnPowerUpFilter
  {
    private readonly IBubblesEngine _bubblesEngine;
    private readonly List<BubbleData> _validBubblesTL = new List<BubbleData>();
    private readonly List<BubbleData> _validBubblesTR = new List<BubbleData>();

    public FreeLaunchSpotFilter(IBubblesEngine bubblesEngine)
    {
      _bubblesEngine = bubblesEngine;
    }

    /// <summary>
    /// Returns false for any direction other than TopLeft and TopRight. It also returns false for a
    /// bubble that was never checked, for example one that came back only through the base class's
    /// empty-result fallback.
    /// </summary>
    public bool FoundBubbleWithFreeDirectionAt(BubbleData bubble, PowerUpSpawningDirection direction)
    {
      bool result = false;
      switch (direction)
      {
          case PowerUpSpawningDirection.TopLeft:
            result = _validBubblesTL.Contains(bubble);
            break;
          case PowerUpSpawningDirection.TopRight:
            result = _validBubblesTR.Contains(bubble);
            break;
      }

      return result;
    }

    protected override bool Filter(BubbleData bubbleData)
    {
      bool result = false;
      if (_bubblesEngine.CheckFreeSpace(bubbleData, PowerUpSpawningDirection.TopLeft))
      {
        _validBubblesTL.Add(bubbleData);
        result = true;
      }

      // Checked even when TopLeft already passed, so both lists are complete for later direction
      // choice.
      if ( _bubblesEngine.CheckFreeSpace(bubbleData, PowerUpSpawningDirection.TopRight) )
      {
        _validBubblesTR.Add(bubbleData);
        result = true;
      }

      return result;
    }
  }
}
