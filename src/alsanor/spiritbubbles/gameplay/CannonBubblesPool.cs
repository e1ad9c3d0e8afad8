/*
 * Pool of cannon bubble components. The cannon engine spawns its loaded and queued bubbles from it
 * and despawns them here.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonBubblesPool : BehaviourPool<CannonBubbleBehaviour>
    {
    }
}
