/*
 * Scene component for an iron bubble that holds its collider, body, sprite and magnet-influence
 * references. It uses the collider radius as its adjacent-node scan radius and keeps its sprite
 * unrotated.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class IronBubbleBehaviour : DataBehaviour<IronBubbleData>, IAdjacentNodeScanner
    {
        public CircleCollider2D circleCollider;
        public Rigidbody2D rigidBody2D;
        public SpriteRenderer appearance;
        public IronMagnetInfluencedBehaviour ironMagnetInfluencedBehaviour;

        public void SetLayer(string layerName)
        {
            var layer = LayerMask.NameToLayer(layerName);
            gameObject.layer = layer;
        }

        public float GetAdjacentNodeScanRadius()
        {
            return circleCollider.radius;
        }

        void LateUpdate()
        {
            // Running in LateUpdate resets the sprite after the body has rotated, so the art stays
            // upright while the bubble spins.
            appearance.transform.rotation = Quaternion.identity;
        }
    }
}
