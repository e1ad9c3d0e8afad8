/*
 * Serializable score value for bubbles exploded by fireworks.
 */
using System;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class FireworkRewards
  {
    public int fireworkExplodedBubbleScore;
  }
}
