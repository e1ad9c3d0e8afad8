/*
 * Forwards every 2D trigger entry on this object to the assigned cauldron's collision handling.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class CauldronTrapBehaviour : MonoBehaviour
    {
        public CauldronBehaviour cauldron;

        void OnTriggerEnter2D(Collider2D otherCollider)
        {
            cauldron.HandleCollision(otherCollider);
        }
    }
}
