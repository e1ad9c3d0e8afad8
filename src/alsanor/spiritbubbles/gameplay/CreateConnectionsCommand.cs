/*
 * Links grid nodes to their surroundings, first in the symmetric adjacentNodes lists on the node
 * data and finally in the grid node engine. Execute makes two passes over the given nodes. The
 * first links each node to its surrounding nodes (a falling bubble only when it would complete a
 * same-color group) and queues directed node pairs. The second adds missing same-color links one
 * step further out from bubbles already linked. The queued pairs then lose reversed duplicates
 * before the engine receives them, and the gameplay state is marked dirty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class CreateConnectionsCommand : BaseNoAllocCommand
    {
        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        [Inject]
        public IGridNodeEngine _gridNodeEngine { private get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        [Inject]
        public GridNodeHashSetPool _gridNodeHashSetPool { private get; set; }

        /// <summary>
        /// A falling bubble is attached to its same-colored neighbors only when the count it and
        /// the touched groups reach is at least this value.
        /// </summary>
        private const int MIN_BUBBLE_COUNT_FOR_EXPLOSIONS = 3;

        public void Execute(List<GridNodeData> gridNodeList, float scanRadiusCoefficient = 1.0f)
        {
            // Sized for six queued pairs per node; the list still grows if more are added.
            List<GridNodeEngine.ConnectNodesVO> connectionsToCreate =
                new List<GridNodeEngine.ConnectNodesVO>(gridNodeList.Count * 6);
            // Caches each node's surroundings so the second pass works on exactly the lists found
            // with scanRadiusCoefficient in the first.
            Dictionary<GridNodeData, List<GridNodeData>> surroundingNodesDict =
                new Dictionary<GridNodeData, List<GridNodeData>>();

            foreach (GridNodeData gridNode in gridNodeList)
            {
                List<GridNodeData> surroundingNodes = _gridNodeEngine.GetSurroundingNodes(gridNode, scanRadiusCoefficient);
                CreateGridNodeConnection(gridNode, surroundingNodes, ref connectionsToCreate);
                surroundingNodesDict[gridNode] = surroundingNodes;
            }
            foreach (GridNodeData gridNode in gridNodeList)
            {
                List<GridNodeData> surroundingNodes = surroundingNodesDict[gridNode];
                // must be performed after connections have been created, and all adjacent nodes exist
                CheckConnectedAdjacentNodesForExplosions(gridNode, surroundingNodes, ref connectionsToCreate);
            }

            // Runs only after both passes, because the second pass can still append pairs.
            CreateOneConnectionPerBubblePairInEngine(connectionsToCreate);
            _gameplayStateModel.isDirty = true;
        }

        /// <summary>
        /// A node holding a bubble takes the bubble path, which may refuse links for a falling
        /// bubble; an empty node is linked to every surrounding node. Either way, every entry in
        /// its adjacency list is queued, including links that existed before this call.
        /// </summary>
        private void CreateGridNodeConnection(GridNodeData gridNodeData, List<GridNodeData> adjacentGridNodes,
            ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate)
        {
            if (gridNodeData.BubbleData != null)
            {
                CreateBubbleConnection(gridNodeData.BubbleData, adjacentGridNodes, ref connectionsToCreate);
            }
            else
            {
                ConnectGridNodes(gridNodeData, adjacentGridNodes);
                AddConnectionsFromAdjacentNodes(gridNodeData, ref connectionsToCreate);
            }
        }

        /// <summary>
        /// For each same-color neighbor this bubble is really linked to, scans that neighbor's own
        /// surroundings (called without the coefficient) and links it to same-colored bubbles it is
        /// not yet linked to. Example: a red node A linked to red B, while B touches red C with no
        /// link, gets B–C linked here so the chain is complete.
        /// </summary>
        private void CheckConnectedAdjacentNodesForExplosions(GridNodeData gridNodeData, List<GridNodeData> adjacentGridNodes, ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate)
        {
            foreach (GridNodeData adjacentGridNode in adjacentGridNodes)
            {
                bool candidateForExplosion = adjacentGridNode.BubbleData != null && gridNodeData.BubbleData != null;
                if (candidateForExplosion && gridNodeData.BubbleData.color == adjacentGridNode.BubbleData.color && gridNodeData.adjacentNodes.Contains(adjacentGridNode))
                {
                    List<GridNodeData> deeperAdjacentGridNodes = _gridNodeEngine.GetSurroundingNodes(adjacentGridNode);
                    foreach (GridNodeData deeperAdjacentGridNode in deeperAdjacentGridNodes)
                    {
                        if (deeperAdjacentGridNode.BubbleData != null &&
                            deeperAdjacentGridNode.BubbleData.color == adjacentGridNode.BubbleData.color &&
                            !deeperAdjacentGridNode.adjacentNodes.Contains(adjacentGridNode))
                        {
                            // never made a connection - let´s make it now
                            ConnectNeighborElements(adjacentGridNode, deeperAdjacentGridNode);
                            // Queued in one direction only, from the neighbor to the deeper node.
                            connectionsToCreate.Add(new GridNodeEngine.ConnectNodesVO(adjacentGridNode,
                                deeperAdjacentGridNode));
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Queues one directed pair per existing neighbor, so a link seen from both of its ends
        /// appears twice, once in each direction.
        /// </summary>
        private void AddConnectionsFromAdjacentNodes(GridNodeData gridNodeData, ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate)
        {
            foreach (GridNodeData adjacentNode in gridNodeData.adjacentNodes)
            {
                connectionsToCreate.Add(new GridNodeEngine.ConnectNodesVO(gridNodeData, adjacentNode));
            }
        }

        /// <summary>
        /// Falling bubbles link only through the explosion check; any other state links to all
        /// surrounding nodes. A bubble whose node ends up connected is switched to the Grid state,
        /// and its physics configuration is refreshed in every case.
        /// </summary>
        private void CreateBubbleConnection(BubbleData bubble, List<GridNodeData> adjacentGridNodes, ref List<GridNodeEngine.ConnectNodesVO> connectionsToCreate)
        {
            if (bubble.state == BubbleState.Falling)
            {
                ConnectFallingBubbleForExplosion(bubble, adjacentGridNodes);
            }
            else
            {
                ConnectGridNodes(bubble.GridNodeData, adjacentGridNodes);
            }

            if (bubble.GridNodeData.IsConnectedToOtherNodes)
            {
                bubble.state = BubbleState.Grid;
            }

            AddConnectionsFromAdjacentNodes(bubble.GridNodeData, ref connectionsToCreate);
            _bubblesEngine.UpdateBubblePhysicsConfiguration(bubble);
        }

        /// <summary>
        /// Starts the count at 1 for the falling bubble and adds the size of the set each flood
        /// fill returns, starting from every touching same-colored bubble it is not yet linked to.
        /// Example: if two such neighbors each yield one node, 1 + 1 + 1 = 3 reaches the minimum
        /// and both get linked; a lone neighbor yielding one node gives 2 and no link. Because the
        /// set is cleared between fills, a group reached from two neighbors is counted twice.
        /// </summary>
        private void ConnectFallingBubbleForExplosion(BubbleData bubble, List<GridNodeData> adjacentGridNodes)
        {
            ColorFloodFill colorFloodFill = new ColorFloodFill();
            HashSet<GridNodeData> filledGridNodes = _gridNodeHashSetPool.Spawn();

            List<BubbleData> bubblesInContact = new List<BubbleData>(6);
            // we already have one bubble (the new falling bubble)
            int bubblesCount = 1;
            foreach (GridNodeData adjacentGridNode in adjacentGridNodes)
            {
                BubbleData adjacentBubble = adjacentGridNode.BubbleData;
                // falling bubbles can be touching bubbles they are currently not connected to
                if (adjacentBubble != null && !bubble.GridNodeData.adjacentNodes.Contains(adjacentBubble.GridNodeData) &&
                    adjacentBubble.color == bubble.color)
                {
                    colorFloodFill.FillFrom(adjacentGridNode, filledGridNodes);
                    bubblesCount += filledGridNodes.Count;
                    // we reuse the list for the next adjacent dots
                    filledGridNodes.Clear();

                    bubblesInContact.Add(adjacentBubble);
                }
            }

            // The pooled set goes back once all fills are done, since it was reused by each of
            // them.
            _gridNodeHashSetPool.Despawn(filledGridNodes);

            // only three or more will trigger an explosion and we know it must be connected to one of the bubblesInContact
            if (bubblesCount >= MIN_BUBBLE_COUNT_FOR_EXPLOSIONS)
            {
                foreach (BubbleData bubbleInContact in bubblesInContact)
                {
                    ConnectNeighborElements(bubble.GridNodeData, bubbleInContact.GridNodeData);
                }
            }
        }

        private static void ConnectGridNodes(GridNodeData gridNode, List<GridNodeData> adjacentGridNodes)
        {
            foreach (GridNodeData adjacentGridNode in adjacentGridNodes)
            {
                // Skips neighbors already linked from this side; ConnectNeighborElements then adds
                // both directions.
                if (!gridNode.adjacentNodes.Contains(adjacentGridNode))
                {
                    ConnectNeighborElements(gridNode, adjacentGridNode);
                }
            }
        }

        /// <summary>
        /// Links must stay symmetric: a link found only on node2's side throws a UnityException.
        /// </summary>
        private static void ConnectNeighborElements(GridNodeData node1, GridNodeData node2)
        {
            node1.adjacentNodes.Add(node2);

            if (node2.adjacentNodes.Contains(node1))
            {
                throw new UnityException("Bubble didn't have a neigbor but the neighbor had it");
            }

            node2.adjacentNodes.Add(node1);
        }

        /// <summary>
        /// Keeps a pair unless the kept list already holds its reverse (node1 and node2 swapped), a
        /// quadratic scan. Example: (A,B), (B,A), (A,C) becomes (A,B), (A,C); two identical pairs
        /// in the same direction are both kept. The capacity of half the input follows from most
        /// links being queued from both ends.
        /// </summary>
        private void CreateOneConnectionPerBubblePairInEngine(List<GridNodeEngine.ConnectNodesVO> connectionsToCreate)
        {
            List<GridNodeEngine.ConnectNodesVO> oneConnectionPerPair = new List<GridNodeEngine.ConnectNodesVO>(connectionsToCreate.Count / 2);

            for (int i = 0; i < connectionsToCreate.Count; i++)
            {
                bool alreadyHasConnection = false;
                for (int j = 0; j < oneConnectionPerPair.Count; j++)
                {
                    if (oneConnectionPerPair[j].node1 == connectionsToCreate[i].node2 &&
                        oneConnectionPerPair[j].node2 == connectionsToCreate[i].node1)
                    {
                        alreadyHasConnection = true;
                        break;
                    }
                }
                if (alreadyHasConnection == false)
                {
                    oneConnectionPerPair.Add(connectionsToCreate[i]);
                }
            }

            _gridNodeEngine.ConnectNodes(oneConnectionPerPair);
        }
    }
}
