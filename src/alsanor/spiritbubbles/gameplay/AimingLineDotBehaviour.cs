/*
 * Single dot of the aiming line. SetColor tints its assigned SpriteRenderer.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay {
    [RequireComponent(typeof(SpriteRenderer))]
    public class AimingLineDotBehaviour : MonoBehaviour {
        public SpriteRenderer sprite;

        public void SetColor(Color color) {
            sprite.color = color;
        }

    }
}
