/*
 * Listens to the bottom sensor's grid-node signal from construction to deconstruction. A node
 * still connected to others is dropped by command, and its bubble, if any, falls through.
 * Otherwise an iron bubble on the node is made to fall once, and a flag stops repeated triggers
 * from forcing it again.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using foundation;
    using UnityEngine;

    public class LevelBottomSensorController : BaseController
    {
        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public ILevelBottomSensorEngine _levelBottomSensorEngine { private get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        [Inject]
        public IIronBubbleEngine _ironBubbleEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            _levelBottomSensorEngine.GridNodeTriggerSignal.AddListener(HandleGridNodeTrigger);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.GridNodeTriggerSignal.RemoveListener(HandleGridNodeTrigger);
        }

        private void HandleGridNodeTrigger(GridNodeData gridNode)
        {
            if (gridNode.IsConnectedToOtherNodes)
            {
                // The command takes a list, so the single node is wrapped in one.
                _gameplayNoAllocCommands.DropGridNodesCommand.Execute(new List<GridNodeData> {gridNode});
                if (gridNode.BubbleData != null) _bubblesEngine.MakeBubbleFallThrough(gridNode.BubbleData);
            }
            else if (gridNode.IronBubbleData != null && !gridNode.IronBubbleData.isForcedToFall)
            {
                _ironBubbleEngine.MakeIronBubbleFallThrough(gridNode.IronBubbleData);
                // The flag is set only after the fall starts, so later triggers for this node skip
                // this branch.
                gridNode.IronBubbleData.isForcedToFall = true;
            }
        }
    }
}
