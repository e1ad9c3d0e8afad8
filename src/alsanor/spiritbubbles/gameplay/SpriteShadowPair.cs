/*
 * Places a shadow directly below its sprite, as far below as the two were apart.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class SpriteShadowPair : MonoBehaviour
    {
        public SpriteRenderer sprite;
        public SpriteRenderer shadow;

        public void AdjustShadow()
        {
            var diff = sprite.transform.position - shadow.transform.position;
            // Example: with the sprite at (1,1,0) and the shadow at the origin, the shadow moves
            // to (1,-0.41,0).
            shadow.transform.position += diff + Vector3.down * diff.magnitude;
        }
    }
}
