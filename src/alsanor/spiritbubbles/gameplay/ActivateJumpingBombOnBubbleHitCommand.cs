/*
 * Sets off the jumping-bomb power-up on a grid bubble that another bubble has hit, pushing it
 * along the direction of the hit. It takes the offset from the shot bubble to the power-up bubble
 * and passes that bubble's grid node to the power-up activation command.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ActivateJumpingBombOnBubbleHitCommand : BaseCommand
    {
        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        public ActivateJumpingBombOnBubbleHitCommand()
        {
        }

        public void Execute(BubbleData shotBubble, BubbleData bubbleWithPowerUp)
        {
            var impulseUpwards = _bubblesEngine.GetBubblePosition(bubbleWithPowerUp)
                - _bubblesEngine.GetBubblePosition(shotBubble);
            // The vertical part is made non-negative, so the impulse never points down; e.g. an
            // offset of (1, -2) becomes (1, 2).
            impulseUpwards.y = Mathf.Abs(impulseUpwards.y);

            var gridNodePowerUpData = new[] { bubbleWithPowerUp.GridNodeData};
            
            _gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute(gridNodePowerUpData, impulseUpwards);
        }
    }
}
