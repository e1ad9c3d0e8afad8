using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class ReduceShotBubbleHealthCommand : BaseNoAllocCommand
    {
        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public ReduceShotBubbleHealthCommand()
        {
        }

        /// <summary>
        /// Checks a collision and, if is within a shot and grid bubble, it reduces the shot HP. If this HP reaches zero
        /// then the grid node of the shot bubble is exploded.
        /// </summary>
        public void Execute(BubbleData bubble, bool isObstacle)
        {
            if (bubble.state == BubbleState.Shot)
            {
                ReduceHealthOfShotBubble(bubble, isObstacle);
                // The check is <= 0 rather than == 0, so a hit that overshoots below zero still
                // triggers the explosion.
                if (bubble.shotHealth <= 0)
                {
                    _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
                        new List<GridNodeData>() { bubble.GridNodeData },
                        GridNodesExplosionReason.ShotBubbleRanOutOfLives));

                }
            }
        }

        /// <summary>
        /// A hit on an obstacle costs 3 HP and any other hit costs 1. Example: shotHealth 3 and one
        /// obstacle hit gives 0, so the node explodes.
        /// </summary>
        private static void ReduceHealthOfShotBubble(BubbleData bubble, bool isObstacle)
        {
            const int DEFAULT_COLLISION_HP_IMPACT = 1;
            const int OBSTACLE_COLLISION_HP_IMPACT = 3;
            bubble.shotHealth -= (isObstacle == false) ? DEFAULT_COLLISION_HP_IMPACT : OBSTACLE_COLLISION_HP_IMPACT;
        }
    }
}
