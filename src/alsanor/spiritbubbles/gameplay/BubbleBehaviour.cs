/*
 * Physics-side view of one bubble, forwarding its contacts to the bubbles engine. Two colliders
 * take part: the solid collisionCollider raises bubble-bubble and bubble-obstacle collisions
 * through OnCollisionEnter2D, while the pre-collision trigger on its own GameObject reports nearby
 * bubbles through a signal. Lifting balloons are picked up by this object's own trigger callback.
 * bubblesEngine must be assigned before any contact happens, since the handlers call it without a
 * null check.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    [SelectionBase]
    public class BubbleBehaviour : DataBehaviour<BubbleData>, IAdjacentNodeScanner
    {
        public BubbleAppearanceBehaviour appearance;

        public Rigidbody2D rigidbody2DHere;
        public CircleCollider2D collisionCollider;
        public ColliderEventsReporter preCollisionEventsReporter;
        public MaintainSpeedBehaviour maintainSpeedBehavior;

        public GridNodeBehaviour gridNodeBehaviour;

        [HideInInspector]
        public BubblesEngine bubblesEngine;

        private void Awake()
        {
            // The pre-collision trigger sits on a separate GameObject, so its enter events reach
            // this bubble through the reporter's signal rather than through OnTriggerEnter2D here.
            preCollisionEventsReporter.triggerEnterSignal.AddListener(HandleTriggerEnter);
        }

        public void SetupAppearance(BubbleColor color)
        {
            appearance.Setup(color);
        }

        public void SetLayer(string layerName)
        {
            // Both objects get the layer because layer-based collision filtering is applied to
            // each GameObject on its own.
            int layer = LayerMask.NameToLayer(layerName);
            gameObject.layer = layer;
            preCollisionEventsReporter.gameObject.layer = layer;
        }

        public float GetCollisionRadius()
        {
            return collisionCollider.radius;
        }

        public float GetPreCollisionRadius()
        {
            // Read from the reporter's own CircleCollider2D, looked up on each call, not from
            // collisionCollider.
            return preCollisionEventsReporter.GetComponent<CircleCollider2D>().radius;
        }

        public void Explode()
        {
        }

        public void Drop()
        {
            // Only the root object moves to the falling layer; the pre-collision trigger keeps
            // whatever layer it had.
            gameObject.layer = LayerMask.NameToLayer(Layers.BUBBLES_FALLING);
        }

        public void SetMaintainSpeed(bool isEnabled)
        {
            maintainSpeedBehavior.enabled = isEnabled;
        }

        public void SetEnablePreCollision(bool isEnabled)
        {
            preCollisionEventsReporter.gameObject.SetActive(isEnabled);
        }

        public float GetAdjacentNodeScanRadius()
        {
            // The scan radius reuses the pre-collision trigger radius, so editing that collider
            // also changes the adjacent-node scan radius.
            return GetPreCollisionRadius();
        }

        private void HandleTriggerEnter(Collider2D otherCollider)
        {
            GameObject otherColliderGameObject = otherCollider.gameObject;
            // Both objects must still be active, so contacts involving a bubble deactivated
            // earlier in the same step are ignored; the GetComponent call relies on the bubble tag
            // implying a BubbleBehaviour.
            if (gameObject.activeSelf && otherColliderGameObject.activeSelf && otherColliderGameObject.CompareTag(Tags.BUBBLE))
            {
                BubbleBehaviour bubble = otherColliderGameObject.GetComponent<BubbleBehaviour>();
                bubblesEngine.BubbleBubblePreCollisionStarted(this, bubble);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            GameObject otherColliderGameObject = collision.gameObject;
            if (gameObject.activeSelf && otherColliderGameObject.activeSelf)
            {
                // Another bubble gives a bubble-bubble collision; any other active object counts
                // as an obstacle, iron when tagged as an iron bubble and static otherwise.
                if (otherColliderGameObject.CompareTag(Tags.BUBBLE))
                {
                    BubbleBehaviour bubble = otherColliderGameObject.GetComponent<BubbleBehaviour>();
                    bubblesEngine.BubbleBubbleCollisionStarted(this, bubble);
                }
                else
                {
                    bool isOtherIronBubble = otherColliderGameObject.CompareTag(Tags.IRON_BUBBLE);
                    ShotBubbleObstacleType obstacleType = isOtherIronBubble ? ShotBubbleObstacleType.Iron : ShotBubbleObstacleType.Static;
                    bubblesEngine.BubbleObstacleCollisionStarted(this, obstacleType);
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            GameObject otherColliderGameObject = collision.gameObject;
            // Only lifting-balloon triggers are handled; the engine receives both data objects,
            // with the balloon reached through its collider's liftingBalloon reference.
            if (otherColliderGameObject.CompareTag(Tags.LIFTING_BALLOON))
            {
                LiftingBalloonColliderBehaviour liftingBalloonColliderBehaviour = otherColliderGameObject.GetComponent<LiftingBalloonColliderBehaviour>();
                LiftingBalloonBehaviour liftingBalloonBehaviour = liftingBalloonColliderBehaviour.liftingBalloon;
                bubblesEngine.BubbleLiftingBalloonCollisionStarted(data, liftingBalloonBehaviour.data);
            }
        }

        public void SetAppearanceIsCulled(bool isCulled)
        {
            appearance.SetAppearanceIsCulled(isCulled);
        }
    }
}
