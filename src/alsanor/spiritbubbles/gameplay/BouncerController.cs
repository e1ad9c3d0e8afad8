/*
 * Removes bouncers once the level-bottom sensor reports them. Plain bouncers are destroyed
 * straight away. String bouncers form a graph: pins are nodes, joined by connections. When a
 * connection is destroyed, this controller updates each pin's connections list and
 * adjacentBouncers set to match, and destroys any pin whose set becomes empty. Listeners are added
 * in OnPostConstruct and removed in OnDeconstruct.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class BouncerController : BaseController
    {
        [Inject]
        public IBouncersEngine _bouncersEngine { private get; set; }

        [Inject]
        public ILevelBottomSensorEngine _levelBottomSensorEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            _levelBottomSensorEngine.BouncerTriggerSignal.AddListener(HandleBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerTriggerSignal.AddListener(HandleStringBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerConnectionTriggerSignal.AddListener(
                HandleStringBouncerConnectionReachedLevelBottom);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.BouncerTriggerSignal.RemoveListener(HandleBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerTriggerSignal.RemoveListener(HandleStringBouncerReachedLevelBottom);
            _levelBottomSensorEngine.StringBouncerConnectionTriggerSignal.RemoveListener(
                HandleStringBouncerConnectionReachedLevelBottom);
        }

        private void HandleBouncerReachedLevelBottom(BouncerData bouncerData)
        {
            _bouncersEngine.DestroyBouncer(bouncerData);
        }

        private void HandleStringBouncerReachedLevelBottom(StringBouncerData stringBouncerData)
        {
            RemoveStringBouncer(stringBouncerData);
        }

        /// <summary>
        /// Example: pins A and B are joined only by this connection. It is destroyed and removed
        /// from both lists, then B is removed from A's adjacent set and A from B's, which leaves
        /// both sets empty, so both pins are destroyed.
        /// </summary>
        private void HandleStringBouncerConnectionReachedLevelBottom(StringBouncerConnectionData data)
        {
            _bouncersEngine.DestroyStringBouncerConnection(data);
            data.node1.connections.Remove(data);
            data.node2.connections.Remove(data);
            RemoveAdjacentNodeFromNode(data.node1, data.node2);
            RemoveAdjacentNodeFromNode(data.node2, data.node1);
        }

        /// <summary>
        /// Each pass takes the last connection. This pin is one end of it, so removing the
        /// connection from node1 and node2 also shrinks this list, and the loop ends when the list
        /// is empty. The pin itself is destroyed only by RemoveAdjacentNodeFromNode, once its
        /// adjacent set empties.
        /// </summary>
        private void RemoveStringBouncer(StringBouncerData stringBouncerData)
        {
            while (stringBouncerData.connections.Count > 0)
            {
                var connection = stringBouncerData.connections[stringBouncerData.connections.Count - 1];
                RemoveAdjacentNodeFromNode(connection.node1, connection.node2);
                RemoveAdjacentNodeFromNode(connection.node2, connection.node1);
                connection.node1.connections.Remove(connection);
                connection.node2.connections.Remove(connection);
                _bouncersEngine.DestroyStringBouncerConnection(connection);
            }
        }

        /// <summary>
        /// The emptiness check runs after every removal, so a pin is destroyed as soon as its last
        /// neighbour is gone.
        /// </summary>
        private void RemoveAdjacentNodeFromNode(StringBouncerData currentNode, StringBouncerData adjacentNode)
        {
            currentNode.adjacentBouncers.Remove(adjacentNode);
            if (currentNode.adjacentBouncers.Count == 0)
            {
                _bouncersEngine.DestroyStringBouncer(currentNode);
            }
        }
    }
}
