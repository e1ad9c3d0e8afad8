/*
 * Turns trigger-enter events from the assigned reporter into GridNodeEnteredScreenSignal
 * dispatches. Only colliders whose tag counts as connectable to the grid are passed on, carrying
 * their grid node data. The listener is bound while the component is enabled.
 */
using UnityEngine;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay {
    public class GridNodeOnScreenSensorEngine : BaseEngine, IBaseEngine, IGridNodeOnScreenSensorEngine {
        public ColliderEventsReporter colliderEventsReporter;

        public GridNodeOnScreenSensorEngine() {
            // Created in the constructor, so the signal exists before any OnEnable or listener.
            GridNodeEnteredScreenSignal = new Signal<GridNodeData>();
        }
        public Signal<GridNodeData> GridNodeEnteredScreenSignal { get; private set; }

        void OnEnable() {
            colliderEventsReporter.triggerEnterSignal.AddListener(HandleTriggerEnter);
        }

        void OnDisable() {
            colliderEventsReporter.triggerEnterSignal.RemoveListener(HandleTriggerEnter);
        }

        void HandleTriggerEnter(Collider2D otherCollider) {
            if (TagsHelper.IsConnectableToGrid(otherCollider.tag)) {
                // The collider's object is expected to have a GridNodeBehaviour, since its data is
                // read directly.
                GridNodeEnteredScreenSignal.Dispatch(otherCollider.GetComponent<GridNodeBehaviour>().data);
            }
        }

    }
}
