/*
 * Serializable scoring tables; only the firework probability map starts non-null, and the other
 * fields stay null unless loaded.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class ScoringConfig : IConfig
  {
    public Dictionary<string, FireworkProbabilitySet> fireworkProbabilities =
      new Dictionary<string, FireworkProbabilitySet>();
    public List<ChainRewards> chainRewards;
    public List<float> comboMultipliers;
    public FireworkRewards fireworkRewards;
  }
}
