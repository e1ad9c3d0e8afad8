/*
 * Serializable list of integer relative probabilities, empty by default.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class FireworkProbabilitySet
  {
    public List<int> relativeProbabilities = new List<int>();
  }
}
