/*
 * Shows the iron bubble explosion at the world position of the grid node that holds the iron
 * bubble.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
	public class PlayIronBubbleExplosionCommand : BaseNoAllocCommand
	{
		[Inject]
		public IOverlayEffectsEngine _overlayEffectsEngine { private get; set; }
        
		[Inject]
		public IGridNodeEngine _gridNodeEngine { private get; set; }
        
        public void Execute(IronBubbleData ironBubbleData)
        {
            Vector3 position = _gridNodeEngine.GetGridNodePosition(ironBubbleData.GridNodeData);
            // Passing the Vector3 converts it to a Vector2, so z is dropped.
            _overlayEffectsEngine.ExplodeIronBubble(position);
        }
	}
}
