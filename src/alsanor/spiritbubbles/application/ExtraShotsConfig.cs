/*
 * Serializable extra-shot costs, with defaults of 100 and 125.
 */
using System;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class ExtraShotsConfig : IConfig
  {
    public int defaultCost = 100;
    public int randomCost = 125;
  }
}
