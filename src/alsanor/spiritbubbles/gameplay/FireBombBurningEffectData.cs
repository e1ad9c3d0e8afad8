/*
 * Data for one burning effect, naming the bubble it burns on.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireBombBurningEffectData : BehaviourData<FireBombBurningEffectBehaviour>
    {
        public BubbleData bubbleData;
    }
}
