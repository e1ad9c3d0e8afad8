/*
 * Removes a batch of grid nodes inside one begin/end gameplay state change. Each node is
 * disconnected first, then its content is torn down: a bubble, an iron bubble or an objective
 * collectible. Hinges, turbines and clogged turbines of removed bubbles are gathered across the
 * whole batch and handled once after the loop, followed by lifting balloons connected to the
 * removed nodes and the dirty flag.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class RemoveGridNodesCommand : UpdateGridNodesCommand
    {
        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        [Inject]
        public IIronBubbleEngine _ironBubbleEngine { private get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        [Inject]
        public IPowerUpsEngine _powerUpsEngine { private get; set; }

        public void Execute(List<GridNodeData> gridNodes)
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            List<HingeData> hingesToDestroy = new List<HingeData>();
            List<TurbineData> turbinesToDestroy = new List<TurbineData>();
            List<TurbineData> turbinesToUnclog = new List<TurbineData>();
            for (int i = 0; i < gridNodes.Count; i++)
            {
                GridNodeData gridNode = gridNodes[i];

                // The content checks below run after disconnecting and depend on the node still
                // holding its data.
                DisconnectAndRemoveNode(gridNode);

                // The three cases are exclusive: a node holding a bubble never reaches the
                // iron-bubble or collectible checks.
                if (gridNode.BubbleData != null)
                {
                    if (gridNode.BubbleData.hinge != null)
                    {
                        hingesToDestroy.Add(gridNode.BubbleData.hinge);
                    }
                    if (gridNode.BubbleData.turbines.Count != 0)
                    {
                        turbinesToDestroy.AddRange(gridNode.BubbleData.turbines);
                    }
                    if (gridNode.BubbleData.cloggedTurbines.Count != 0)
                    {
                        turbinesToUnclog.AddRange(gridNode.BubbleData.cloggedTurbines);
                    }
                    RemoveBubble(gridNode.BubbleData);
                }
                else if (gridNode.IronBubbleData != null)
                {
                    _ironBubbleEngine.DestroyIronBubble(gridNode.IronBubbleData);
                }
                else if (gridNode.ObjectiveCollectibleData != null)
                {
                    // Each collectible is collected on its own through a one-element list.
                    _gameplayNoAllocCommands.CollectObjectiveCollectiblesCommand.Execute(new List<GridNodeData>() { gridNode });
                }
            }

            // These run after the loop so each command gets everything from all removed nodes at
            // once; they are called even with empty lists.
            _gameplayNoAllocCommands.DestroyHingesCommand.Execute(hingesToDestroy);
            _gameplayNoAllocCommands.DestroyTurbinesCommand.Execute(turbinesToDestroy);
            _gameplayNoAllocCommands.UnclogTurbineCommand.Execute(turbinesToUnclog);
            _gameplayNoAllocCommands.DestroyConnectedLiftingBalloonsCommand.Execute(gridNodes);

            _gameplayStateModel.isDirty = true;

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        /// <summary>
        /// Any fire-bomb burning effect is removed and cleared before the engine removes the
        /// bubble, and the bubble is marked Destroyed only after that removal.
        /// </summary>
        private void RemoveBubble(BubbleData bubbleData)
        {
            if (bubbleData.fireBombBurningEffect != null)
            {
                _powerUpsEngine.FireBombSubEngine.RemoveBurningEffectFromBubble(bubbleData.fireBombBurningEffect);
                bubbleData.fireBombBurningEffect = null;
            }
            _bubblesEngine.RemoveBubble(bubbleData);
            bubbleData.state = BubbleState.Destroyed;
        }
    }
}
