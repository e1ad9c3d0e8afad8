/*
 * Gathers every grid node that holds a bubble and lies at or below a given height, then explodes
 * them all in one batch with the room-cleared fire objective as the reason.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ExplodeAllBubblesBelowHeightCommand : BaseCommand
    {
        [Inject]
        public LevelModel _levelModel { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public IGridNodeEngine _gridNodeEngine { private get; set; }

        public void Execute(float height)
        {
            // clear screen
            ClearScreen(height);
        }

        private void ClearScreen(float height)
        {
            List<GridNodeData> gridNodesToExplode = new List<GridNodeData>();

            foreach (GridNodeData gridNode in _levelModel.gridNodeList)
            {
                Vector3 gridNodePosition = _gridNodeEngine.GetGridNodePosition(gridNode);

                // Nodes without a bubble are skipped however low they are; the comparison is
                // inclusive, so a node exactly at the height is exploded.
                if (gridNode.BubbleData != null && gridNodePosition.y <= height)
                {
                    gridNodesToExplode.Add(gridNode);
                }
            }

            // The explosion command is not run at all when no node qualifies.
            if (gridNodesToExplode.Count > 0)
            {
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(gridNodesToExplode, GridNodesExplosionReason.FireObjectiveRoomCleared));
            }
        }
    }
}
