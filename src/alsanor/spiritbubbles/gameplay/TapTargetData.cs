/*
 * Tap target record: where the target appears and the hinge data it carries.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class TapTargetData : BehaviourData<TapTargetBehaviour>
    {
        public Vector2 position;
        public HingeData hingeData;
    }
}
