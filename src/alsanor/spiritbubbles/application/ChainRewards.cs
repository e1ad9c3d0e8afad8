/*
 * Serializable reward values for a chain: two score amounts and a shard minimum and maximum.
 */
using System;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class ChainRewards
  {
    public int bubbleExplodedScore;
    public int bubbleDroppedScore;
    public int shardsMin;
    public int shardsMax;
  }
}
