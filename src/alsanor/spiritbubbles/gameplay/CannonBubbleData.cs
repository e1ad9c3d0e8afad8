/*
 * Per-bubble cannon state: its color and whether it has been shot.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public class CannonBubbleData : foundation.BehaviourData<CannonBubbleBehaviour>
    {
        public BubbleColor color;
        public bool isShot;
    }
}
