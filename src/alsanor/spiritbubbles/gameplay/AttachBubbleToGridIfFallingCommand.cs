using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    /// <summary>
    /// Command that checks if a <see cref="BubbleData"/> with <see cref="BubbleState.Falling"/> collides against a 
    /// <see cref="BubbleData"/> with <see cref="BubbleState.Grid"/> and if that is the case it will attach the falling
    /// one to the grid.
    /// </summary>
    public class AttachBubbleToGridIfFallingCommand : BaseNoAllocCommand
    {
        /// <summary>
        /// Passed as the neighbour scan factor. It is 10% larger than the 1f used when a shot
        /// bubble snaps.
        /// </summary>
        private const float SCAN_NEIGHBORS_BIGGER_RADIUS_COEFFICIENT = 1.1f;

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public AttachBubbleToGridIfFallingCommand()
        {
        }

        /// <summary>
        /// Only same-coloured pairs are considered. Any other pair leaves both bubbles untouched.
        /// </summary>
        public void Execute(BubbleData bubble1, BubbleData bubble2)
        {
            if (bubble1.color == bubble2.color)
            {
                ResolveFallingToGridCollision(bubble1, bubble2);
            }
        }

        /// <summary>
        /// Acts only on a Falling/Grid pair, in either order. Any other combination of states does
        /// nothing.
        /// </summary>
        private void ResolveFallingToGridCollision(BubbleData bubble1, BubbleData bubble2)
        {
            BubbleData fallingBubble = null;
            if (bubble1.state == BubbleState.Falling && bubble2.state == BubbleState.Grid)
            {
                fallingBubble = bubble1;
            }
            else if (bubble2.state == BubbleState.Falling && bubble1.state == BubbleState.Grid)
            {
                fallingBubble = bubble2;
            }

            if (fallingBubble != null)
            {
                _gameplayNoAllocCommands.CreateConnectionsCommand.Execute(
                    new List<GridNodeData>() { fallingBubble.GridNodeData },
                    SCAN_NEIGHBORS_BIGGER_RADIUS_COEFFICIENT);
            }
        }
    }
}
