/*
 * Tracks a group of grid nodes, both bubbles and collectibles, and fires logic as they leave.
 * Setup adds the group to each node's groupsThisIsIn list and collects the nodes.
 * GridNodeWasDisconnected removes a node and triggers the on-any sender every time. It triggers
 * the on-all sender once the group becomes empty.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class GridGroupBlock
    {
        private List<GridNodeData> _groupBubbles;
        private LogicSender _onAnySender;
        private LogicSender _onAllSender;

        public ReadOnlyCollection<GridNodeData> GridNodes
        {
            // Wraps the live list, so readers see later removals.
            get { return _groupBubbles.AsReadOnly(); }
        }

        public void Setup(
            GridGroupConfig config,
            LogicLineDeserializer deserializer,
            Dictionary<int, BubbleData> createdBubbles,
            Dictionary<int, ObjectiveCollectibleData> createdCollectibles)
        {
            _onAllSender = deserializer.ResolveSenderLines(config.onDestroyedAllSenderId);
            _onAnySender = deserializer.ResolveSenderLines(config.onDestroyedAnySenderId);

            _groupBubbles = new List<GridNodeData>();
            
            foreach (int bubbleId in config.bubbleIds)
            {
                GridNodeData bubble = createdBubbles[bubbleId].GridNodeData;
                bubble.groupsThisIsIn.Add(this);
                _groupBubbles.Add(bubble);
            }

            foreach (int collectibleId in config.collectibleIds)
            {
                GridNodeData collectible = createdCollectibles[collectibleId].GridNodeData;
                collectible.groupsThisIsIn.Add(this);
                _groupBubbles.Add(collectible);
            }
        }

        /// <summary>
        /// Example: a group of three fires on-any on each of three disconnects, and fires on-all
        /// right after the third. A node that is not in the group fires nothing.
        /// </summary>
        public void GridNodeWasDisconnected(GridNodeData gridNode)
        {
            int idx = _groupBubbles.IndexOf(gridNode);
            if (idx != -1)
            {
                _groupBubbles.RemoveAt(idx);
                _onAnySender.Trigger();
                if (_groupBubbles.Count == 0)
                {
                    _onAllSender.Trigger();
                }
            }
        }
    }
}
