/*
 * Scene component for one bubble shown in the cannon. It is bound to its CannonBubbleData and
 * forwards color changes to its appearance component.
 */
using Alsanor.Foundation.Json;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonBubbleBehaviour : DataBehaviour<CannonBubbleData>
    {
        public BubbleAppearanceBehaviour appearance;
        
        public void SetColor(BubbleColor color)
        {
            appearance.Setup(color);
        }
    }
}
