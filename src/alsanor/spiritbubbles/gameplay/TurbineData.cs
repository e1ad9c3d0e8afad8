/*
 * Plain record of one turbine: rotation type, fire duration and force, and its two linked bubbles.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class TurbineData : foundation.BehaviourData<TurbineBehaviour>
  {
    public config.TurbineRotationType turbineType;
    public float duration;
    public float force;

    public BubbleData connectedBubble;
    public BubbleData cloggingBubble;
  }
}
