/*
 * Turns 2D trigger entries into typed signals, one per kind of level element, each carrying the
 * entering object's data. The collider's tag selects the branch; tags are tested in a fixed order
 * and only the first match dispatches. The grid-connectable test comes last, so any specific tag
 * listed above it takes precedence over it. All signals exist from construction on, so listeners
 * such as the sensor controller can subscribe before any trigger arrives. Several signals are
 * declared but only some receive dispatches here.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;
    using Alsanor.Signals;

    public class LevelBottomSensorEngine : BaseEngine, ILevelBottomSensorEngine
    {
        public Signal<SpikesData> SpikesTriggerSignal { get; private set; }
        public Signal<BouncerData> BouncerTriggerSignal { get; private set; }
        public Signal<StringBouncerData> StringBouncerTriggerSignal { get; private set; }
        public Signal<StringBouncerConnectionData> StringBouncerConnectionTriggerSignal { get; private set; }
        public Signal<GridNodeData> GridNodeTriggerSignal { get; private set; }
        public Signal<FireObjectiveFlammableData> FlammableTriggerSignal { get; private set; }
        public Signal<FireObjectiveDelimiterData> DelimiterTriggerSignal { get; private set; }
        public Signal<MineCartWaypointData> MineCartWaypointTriggerSignal { get; private set; }
        public Signal<ObjectiveBalloonData> ObjectiveBalloonTriggerSignal { get; private set; }
        public Signal<IronMagnetData> IronMagnetTriggerSignal { get; private set; }
        
        public LevelBottomSensorEngine()
        {
            // Each signal is created once and kept for the engine's life, so listeners added later
            // stay attached.
            SpikesTriggerSignal = new Signal<SpikesData>();
            BouncerTriggerSignal = new Signal<BouncerData>();
            StringBouncerTriggerSignal = new Signal<StringBouncerData>();
            StringBouncerConnectionTriggerSignal = new Signal<StringBouncerConnectionData>();
            GridNodeTriggerSignal = new Signal<GridNodeData>();
            FlammableTriggerSignal = new Signal<FireObjectiveFlammableData>();
            DelimiterTriggerSignal = new Signal<FireObjectiveDelimiterData>();
            MineCartWaypointTriggerSignal = new Signal<MineCartWaypointData>();
            ObjectiveBalloonTriggerSignal = new Signal<ObjectiveBalloonData>();
            IronMagnetTriggerSignal = new Signal<IronMagnetData>();
        }

        public void OnTriggerEnter2D(Collider2D otherCollider)
        {
            if (otherCollider.CompareTag(Tags.SPIKE))
            {
                // The data is taken from the behaviour matching the tag, so a tagged collider is
                // expected to carry that component.
                var spike = otherCollider.GetComponent<SpikesBehaviour>();
                SpikesTriggerSignal.Dispatch(spike.data);
            }
            else if (otherCollider.CompareTag(Tags.BOUNCER))
            {
                var bouncer = otherCollider.GetComponent<BouncerBehaviour>();
                // The bouncer tag covers three component kinds, each checked on its own, so one
                // collider can dispatch on more than one signal; a missing component tests false.
                if (bouncer)
                {
                    BouncerTriggerSignal.Dispatch(bouncer.data);
                }

                var stringBouncer = otherCollider.GetComponent<StringBouncerBehaviour>();
                if (stringBouncer)
                {
                    StringBouncerTriggerSignal.Dispatch(stringBouncer.data);
                }
                
                var stringBouncerConnection = otherCollider.GetComponent<StringBouncerConnectionBehaviour>();
                // A connection is dispatched only once its data has been set.
                if (stringBouncerConnection && stringBouncerConnection.data != null)
                {
                    StringBouncerConnectionTriggerSignal.Dispatch(stringBouncerConnection.data);
                }
            }
            else if (otherCollider.CompareTag(Tags.FLAMMABLE))
            {
                var flammableBehaviour = otherCollider.GetComponent<FireObjectiveFlammableBehaviour>();
                FlammableTriggerSignal.Dispatch(flammableBehaviour.data);
            }
            else if (otherCollider.CompareTag(Tags.DELIMITER))
            {
                var delimiterBehaviour = otherCollider.GetComponent<FireObjectiveDelimiterBehaviour>();
                DelimiterTriggerSignal.Dispatch(delimiterBehaviour.data);
            }
            else if (otherCollider.CompareTag(Tags.MINE_CART_WAYPOINT))
            {
                var waypointBehaviour = otherCollider.GetComponent<MineCartWaypointBehaviour>();
                MineCartWaypointTriggerSignal.Dispatch(waypointBehaviour.data);
            }
            else if (otherCollider.CompareTag(Tags.OBJECTIVE_BALLOON))
            {
                var objectiveBalloonBehaviour = otherCollider.GetComponent<ObjectiveBalloonBehaviour>();
                // A balloon collider can belong to the balloon itself or to its bottom part, and
                // the bottom part links back to the balloon, so both dispatch the same balloon
                // data.
                if(objectiveBalloonBehaviour == null)
                {
                    var bottomBalloonBalloonBehaviour = otherCollider.GetComponent<ObjectiveBalloonBottomBehaviour>();
                    objectiveBalloonBehaviour = bottomBalloonBalloonBehaviour.balloonBehaviour;
                }

                // The bottom part's link can be empty, and then nothing is dispatched.
                if (objectiveBalloonBehaviour != null)
                {
                    ObjectiveBalloonTriggerSignal.Dispatch(objectiveBalloonBehaviour.data);
                }
            } else if (otherCollider.CompareTag(Tags.IRON_MAGNET))
            {
                var ironMagnet = otherCollider.GetComponent<IronMagnetBehaviour>();
                IronMagnetTriggerSignal.Dispatch(ironMagnet.data);
            }
            else if (TagsHelper.IsConnectableToGrid(otherCollider.tag))
            {
                var gridNodeBehaviour = otherCollider.GetComponent<GridNodeBehaviour>();
                GridNodeTriggerSignal.Dispatch(gridNodeBehaviour.data);
            }
        }
    }
}
