/*
 * Reports whether grid-connectable elements, mine carts or objective balloons inside this object's
 * area are still moving fast. The area is a box centered on the transform, sized by its local
 * scale. Each matching collider whose rigidbody exceeds either speed threshold counts. Their
 * one-unit boxes are merged into a red debug rectangle shown for one second.
 */
using alsanor.spiritbubbles.foundation;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class MovingElementsSensorEngine : BaseEngine, IMovingElementsSensorEngine
    {
        public const float MOVING_VELOCITY_TRESHOLD = 0.3f;
        public const float MOVING_ANGULAR_VELOCITY_TRESHOLD = 6.0f;

        public bool HasMovingElements()
        {
            // Example: position (0, 0) and scale (4, 2) query from (-2, -1) to (2, 1).
            Collider2D[] colliders = Physics2D.OverlapAreaAll(transform.position - transform.localScale / 2, transform.position + transform.localScale / 2);

            bool hasElementsThatAreMovingFast = false;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;

            foreach (Collider2D collider in colliders)
            {
                if (TagsHelper.IsConnectableToGrid(collider.tag) || collider.CompareTag(Tags.MINE_CART) || collider.CompareTag(Tags.OBJECTIVE_BALLOON))
                {
                    // A 2D rigidbody's angular velocity is in degrees per second, so the limit is
                    // 6 degrees per second. Linear speed must exceed 0.3 units per second.
                    if (collider.attachedRigidbody.velocity.magnitude > MOVING_VELOCITY_TRESHOLD || Mathf.Abs(collider.attachedRigidbody.angularVelocity) > MOVING_ANGULAR_VELOCITY_TRESHOLD)
                    {
                        hasElementsThatAreMovingFast = true;
                        minX = Mathf.Min(minX, collider.transform.position.x - 0.5f);
                        minY = Mathf.Min(minY, collider.transform.position.y - 0.5f);
                        maxX = Mathf.Max(maxX, collider.transform.position.x + 0.5f);
                        maxY = Mathf.Max(maxY, collider.transform.position.y + 0.5f);
                    }
                }
            }

            if (hasElementsThatAreMovingFast)
            {
                DrawBoundingBox(minX, minY, maxX, maxY);
            }

            return hasElementsThatAreMovingFast;
        }

        /// <summary>
        /// Draws the same query box in the editor when the object is selected.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            Gizmos.DrawWireCube(gameObject.transform.position, gameObject.transform.localScale);
        }

        private void DrawBoundingBox(float minX, float minY, float maxX, float maxY)
        {
            Debug.DrawLine(new Vector3(minX, minY), new Vector3(maxX, minY), Color.red, 1);
            Debug.DrawLine(new Vector3(maxX, minY), new Vector3(maxX, maxY), Color.red, 1);
            Debug.DrawLine(new Vector3(maxX, maxY), new Vector3(minX, maxY), Color.red, 1);
            Debug.DrawLine(new Vector3(minX, maxY), new Vector3(minX, minY), Color.red, 1);
        }
    }
}
