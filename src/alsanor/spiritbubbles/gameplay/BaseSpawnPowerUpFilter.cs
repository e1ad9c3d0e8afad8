/*
 * Base for the spawn-candidate filters. Execute keeps, in input order, every bubble for which the
 * subclass's Filter returns true.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
  public abstract class BaseSpawnPowerUpFilter
  {
    private bool _isPreventingEmptyResult = true;

    protected bool IsPreventingEmptyResult
    {
      set { _isPreventingEmptyResult = value; }
    }

    public List<BubbleData> GetFilterResult(List<BubbleData> bubbles)
    {
      return Execute(bubbles);
    }

    protected abstract bool Filter(BubbleData bubbleData);

    protected virtual List<BubbleData> Execute(List<BubbleData> bubbles)
    {
      List<BubbleData> filteredResult = new List<BubbleData>(bubbles.Count);
      foreach ( BubbleData bubbleData in bubbles )
      {
        if (Filter(bubbleData))
        {
          filteredResult.Add(bubbleData);
        }
      }

      // By default an empty outcome is replaced by the input list itself, so a filter that matches
      // nothing leaves the candidates unchanged. NoPowerUpFilter is the only filter here that
      // turns this off.
      if (_isPreventingEmptyResult && filteredResult.Count == 0)
      {
        filteredResult = bubbles;
      }

      return filteredResult;
    }
  }
}
