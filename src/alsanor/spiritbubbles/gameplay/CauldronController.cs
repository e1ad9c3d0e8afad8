/*
 * Reacts to cauldron collections. It subscribes to the engine's bubble and iron bubble signals
 * after construction, unsubscribes on deconstruction, and removes each collected item's grid node
 * through the shared commands. Shard collections are not handled here.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class CauldronController : BaseController
    {
        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public ICauldronsEngine CauldronsEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            CauldronsEngine.BubbleCollectedSignal.AddListener(HandleCauldronCollectedBubbble);
            CauldronsEngine.IronBubbleCollectedSignal.AddListener(HandleCauldronCollectedIronBubbble);
        }

        protected override void OnDeconstruct()
        {
            CauldronsEngine.BubbleCollectedSignal.RemoveListener(HandleCauldronCollectedBubbble);
            CauldronsEngine.IronBubbleCollectedSignal.RemoveListener(HandleCauldronCollectedIronBubbble);
        }

        /// <summary>
        /// A Useless bubble gets its explosion sound first; every collected bubble then has its
        /// grid node removed, passed in a new one-element list.
        /// </summary>
        private void HandleCauldronCollectedBubbble(BubbleData bubble)
        {
            if (bubble.state == BubbleState.Useless)
            {
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BUBBLE_EXPLOSION_USELESS, true);
            }

            _gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(new List<GridNodeData>{ bubble.GridNodeData });
        }

        /// <summary>
        /// Iron bubbles are removed the same way, with no sound.
        /// </summary>
        private void HandleCauldronCollectedIronBubbble(IronBubbleData ironBubble)
        {
            _gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(new List<GridNodeData>{ ironBubble.GridNodeData });
        }
    }
}
