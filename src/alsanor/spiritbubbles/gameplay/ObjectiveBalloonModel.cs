/*
 * Holds the level's balloon data list, presized for one, and a highest-height value.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveBalloonModel
  {
    public List<ObjectiveBalloonData> balloons = new List<ObjectiveBalloonData>(1);
    public int currentHighestHeight;
  }
}
