/*
 * Sits on the flame's trigger collider. Bubbles and iron bubbles that enter it are sent through
 * the engine's signal, and objective balloons that enter or leave are reported to the owning
 * turbine. SetTurbineEngine must run before any bubble enters.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class TurbineFlameTrigger : MonoBehaviour
  {
    public TurbineBehaviour turbine;

    private TurbineEngine _turbineEngine;

    public void OnTriggerEnter2D (Collider2D collision)
    {
      if (collision.CompareTag(Tags.BUBBLE)) {
        var bubble = collision.GetComponent<BubbleBehaviour>();
        _turbineEngine.OnBubblePassedTurbineSignal.Dispatch(bubble.data);
      }
      if (collision.CompareTag(Tags.IRON_BUBBLE)) {
        var ironBubble = collision.GetComponent<IronBubbleBehaviour>();
        _turbineEngine.OnBubblePassedTurbineSignal.Dispatch(ironBubble.data);
      }
      if (collision.CompareTag(Tags.OBJECTIVE_BALLOON)) {
        turbine.OnObjectiveBalloonEnteredFlame(collision.attachedRigidbody);
      }
    }

    public void OnTriggerExit2D (Collider2D collision)
    {
      // Exit clears the stored balloon whichever balloon leaves.
      if (collision.CompareTag(Tags.OBJECTIVE_BALLOON)) {
        turbine.OnObjectiveBalloonExitedFlame();
      }
    }

    public void SetTurbineEngine (TurbineEngine turbineEngine)
    {
      _turbineEngine = turbineEngine;
    }
  }
}
