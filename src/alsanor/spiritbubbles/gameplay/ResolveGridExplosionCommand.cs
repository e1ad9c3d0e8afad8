/*
 * Decides whether a contact between two grid bubbles pops a group and, if so, hands the nodes to
 * the explode command. It flood-fills same-coloured nodes from the first bubble. For adjacent
 * bubbles, that group alone must hold three or more nodes. For non-adjacent bubbles of the same
 * colour, the two fills are merged and, if still short, topped up from same-coloured nodes around
 * the first bubble. Hash sets come from a shared pool and are returned before each call ends, so
 * none may be kept afterward.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class ResolveGridExplosionCommand : BaseNoAllocCommand
    {
        private const int MIN_BUBBLES_FOR_EXPLOSION = 3;

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        [Inject]
        public IGridNodeEngine _gridNodeEngine { private get; set; }

        [Inject]
        public GridNodeHashSetPool _gridNodeHashSetPool { private get; set; }

        /// <summary>
        /// Checks for a collision between the 2 bubbles in order to check if is necessary to explode a grid nodes. The
        /// bubbles are considered in collision if their distance is equal to the expected bubble one. 
        /// </summary>
        /// <param name="isCausedByShot"> Value is used to define the explosion cause for the game rules. Some games
        /// have a different set of rules for shot exposions and collisions between the predefined grid and bubbles
        /// that are falling in.</param>
        public bool Execute(BubbleData bubble1, BubbleData bubble2, bool isCausedByShot)
        {
            // A fresh flood fill is made each call; the pooled set is returned at the end whatever
            // the outcome.
            var colorFloodFill = new ColorFloodFill();
            var bubbleFillResult = _gridNodeHashSetPool.Spawn();

            var wasExplodingNodes = false;

            // Only grid-to-grid contacts with at least one node on screen are handled; everything
            // else returns false.
            if (bubble1.state == BubbleState.Grid && bubble2.state == BubbleState.Grid)
            {
                if (bubble1.GridNodeData.isOnScreen || bubble2.GridNodeData.isOnScreen)
                {
                    bool areNeighbors = GridNodeData.AreNeighbors(bubble1.GridNodeData, bubble2.GridNodeData);
                    // The fill from bubble1 runs before branching because both paths need it.
                    colorFloodFill.FillFrom(bubble1.GridNodeData, bubbleFillResult);
                    if (areNeighbors)
                    {
                        wasExplodingNodes = ExplodeNeighborsAfterShotOrFallCollision(
                            bubble1, bubble2, bubbleFillResult, isCausedByShot);
                    }
                    else
                    {
                        wasExplodingNodes = ExplodeGridToGridCollision(bubble1, bubble2, bubbleFillResult);
                    }
                }
            }

            _gridNodeHashSetPool.Despawn(bubbleFillResult);

            return wasExplodingNodes;
        }

        private bool ExplodeNeighborsAfterShotOrFallCollision(
            BubbleData bubble1, BubbleData bubble2, HashSet<GridNodeData> bubble1FillResult, bool isCausedByShot)
        {
            bool wasExploding = false;

            // On this path bubble2's colour is not checked; the group grown from bubble1 decides
            // alone.
            if (bubble1FillResult.Count >= MIN_BUBBLES_FOR_EXPLOSION)
            {
                GridNodesExplosionReason explosionReason = isCausedByShot == true ?
                    GridNodesExplosionReason.ShotBubbleInsideGrid
                    : GridNodesExplosionReason.FallingBubbleAfterGridCollision;

                // Jumping bombs involved in the contact are activated before the nodes explode.
                _gameplayNoAllocCommands.ResolveJumpingBombOnCollisionCommand.Execute(bubble1, bubble2);
                // The set is copied into a list, which stays valid after Execute returns the
                // pooled set.
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
                    new List<GridNodeData>(bubble1FillResult), _bubblesEngine.GetBubblePosition(bubble1),
                    explosionReason));
                    
                wasExploding = true;
            }

            return wasExploding;
        }

        private bool ExplodeGridToGridCollision(
            BubbleData bubble1, BubbleData bubble2, HashSet<GridNodeData> bubble1FillResult)
        {
            var colorFloodFill = new ColorFloodFill();
            var bubble2FillResult = _gridNodeHashSetPool.Spawn();

            const int MIN_BUBBLES_FOR_EXPLOSION = 3;

            var wasExploding = false;
            
            // Skipped when the colours differ, or when bubble2 is already in bubble1's group,
            // since the second fill would add nothing; no explosion is raised here then.
            if (bubble1.color == bubble2.color && !bubble1FillResult.Contains(bubble2.GridNodeData))
            {
                colorFloodFill.FillFrom(bubble2.GridNodeData, bubble2FillResult);
                // The union is written into the caller's pooled set, which Execute returns to the
                // pool afterward.
                bubble1FillResult.UnionWith(bubble2FillResult);

                // Example: two lone red bubbles give a union of 2, so red nodes around bubble1
                // that are not yet included are filled from and added; one more red nearby brings
                // the count to 3.
                if (bubble1FillResult.Count < MIN_BUBBLES_FOR_EXPLOSION)
                {
                    var differenceNodes = FindSurroundingNodesNotInFillResult(bubble1, bubble1FillResult);
                    var fillResult = _gridNodeHashSetPool.Spawn();
                    foreach (var differenceNode in differenceNodes)
                    {
                        colorFloodFill.FillFrom(differenceNode, fillResult);
                        bubble1FillResult.UnionWith(fillResult);
                        // Cleared so each surrounding node starts a fresh fill in the same pooled
                        // set.
                        fillResult.Clear();
                    }
                    _gridNodeHashSetPool.Despawn(fillResult);
                }

                var commonColorNodesToExplode = new List<GridNodeData>(bubble1FillResult);

                // The literal 3 matches both the local and the class MIN_BUBBLES_FOR_EXPLOSION.
                if (commonColorNodesToExplode.Count >= 3)
                {
                    _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
                        commonColorNodesToExplode, _bubblesEngine.GetBubblePosition(bubble1), 
                        GridNodesExplosionReason.GridOrFallingToGrid));
                    wasExploding = true;
                }
            }

            _gridNodeHashSetPool.Despawn(bubble2FillResult);

            return wasExploding;
        }

        private List<GridNodeData> FindSurroundingNodesNotInFillResult(BubbleData bubble1, HashSet<GridNodeData> bubbleFillResult)
        {
            // The list returned by the engine is edited in place and returned.
            var surroundingNodes = _gridNodeEngine.GetSurroundingNodes(bubble1.GridNodeData);

            var nodesCount = surroundingNodes.Count;
            // Walks backwards so RemoveAt does not shift indexes still to be visited.
            while (nodesCount > 0)
            {
                nodesCount--;
                var node = surroundingNodes[nodesCount];

                // Keeps only occupied nodes of bubble1's colour that are not yet in the group. The
                // null test comes first, so color is never read on an empty node.
                if (node.BubbleData == null || node.BubbleData.color != bubble1.color || bubbleFillResult.Contains(node))
                {
                    surroundingNodes.RemoveAt(nodesCount);
                }
            }
            
            return surroundingNodes;
        }
    }
}
