/*
 * Sets off jumping bombs touched by a collision. The other bubble's bomb fires if it carries one.
 * Once both bubbles sit in the grid, any jumping bomb on a node adjacent to the shot bubble's node
 * fires too. Each goes through ActivateJumpingBombOnBubbleHitCommand, with the shot bubble as the
 * origin of the impulse.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ResolveJumpingBombOnCollisionCommand : BaseNoAllocCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public ResolveJumpingBombOnCollisionCommand()
        {
        }

        public void Execute(BubbleData shotBubble, BubbleData otherBubble)
        {
            // A bubble with no power-up is skipped before its type is read.
            if (otherBubble.powerUp != null &&
                otherBubble.powerUp.type == config.PowerUpType.JumpingBomb)
            {
                _commandFactory.Get<ActivateJumpingBombOnBubbleHitCommand>().Execute(shotBubble, otherBubble);
            }
            if (shotBubble.state == BubbleState.Grid && otherBubble.state == BubbleState.Grid)
            {
                // Neighbour nodes with no bubble, or without a jumping bomb, are skipped.
                foreach (var nodeData in shotBubble.GridNodeData.adjacentNodes)
                {
                    var otherNodeBubBle = nodeData.BubbleData;
                    if (otherNodeBubBle != null && otherNodeBubBle.powerUp != null
                        && otherNodeBubBle.powerUp.type == config.PowerUpType.JumpingBomb)
                    {
                        _commandFactory.Get<ActivateJumpingBombOnBubbleHitCommand>().Execute(shotBubble, otherNodeBubBle);
                    }
                }
            }
        }
    }
}
