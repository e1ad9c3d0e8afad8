/*
 * Serializable lives refill cost, zero unless the loaded config sets it.
 */
using System;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class LivesShopConfig : IConfig
  {
    public int refillCost;
  }
}
