/*
 * Data for one objective balloon, linked to its behaviour, with a reached-the-top flag.
 */
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveBalloonData : BehaviourData<ObjectiveBalloonBehaviour>
  {
    public Boolean hasReachedTheTop;
  }
}
