/*
 * Trigger sensor on a balloon. When a bubble or iron bubble enters, it dispatches the matching
 * balloon signal with the bubble's data and the balloon's data.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay 
{
  public class PassedBubblesSensorBehaviour : MonoBehaviour
  {
    public ObjectiveBalloonBehaviour objectiveBalloon;
    
    public void OnTriggerEnter2D(Collider2D collision)
    {
      if (collision.CompareTag(Tags.BUBBLE))
      {
        var bubbleBehaviour = collision.GetComponent<BubbleBehaviour>();
        objectiveBalloon.bubbleEntersBottomSensorSignal.Dispatch(bubbleBehaviour.data, objectiveBalloon.data);
      }
      
      // The two tag checks are independent, but a GameObject has one tag, so at most one signal
      // fires per contact.
      if (collision.CompareTag(Tags.IRON_BUBBLE))
      {
        var ironBubbleBehaviour = collision.GetComponent<IronBubbleBehaviour>();
        objectiveBalloon.ironBubbleEnterBottomSensorSignal.Dispatch(ironBubbleBehaviour.data, objectiveBalloon.data);
      }
    }
  }
}
