/*
 * Handles an early contact between a flying shot bubble and a grid bubble of the same colour by
 * snapping the shot into the grid. It records the shot's velocity scaled by five, snaps it onto
 * the grid bubble, and links its node to neighbours. It then applies that scaled velocity as a
 * force and plays a snap sound, and returns whether a snap happened.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class SnapAfterPreCollisionCommand : BaseNoAllocCommand
    {
        private const float FAKE_COLLISION_FORCE_POWER = 5f;

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
        
        [Inject]
        public CommandFactory _commandFactory { protected get; set; }

        public SnapAfterPreCollisionCommand()
        {
        }

        public bool Execute(BubbleData bubble1, BubbleData bubble2)
        {
            var wasShotBubbleSnapped = false;
            
            // Different colours never snap here and return false.
            if (bubble1.color == bubble2.color)
            {
                wasShotBubbleSnapped = ResolveShotToGridCollision(bubble1, bubble2);
            }

            return wasShotBubbleSnapped;
        }

        private bool ResolveShotToGridCollision(BubbleData bubble1, BubbleData bubble2)
        {
            BubbleData shotBubble = null;
            BubbleData gridBubble = null;
            // Argument order does not matter; the pair is sorted into shot and grid roles, and any
            // other state combination is ignored.
            if (bubble1.state == BubbleState.Shot && bubble2.state == BubbleState.Grid)
            {
                shotBubble = bubble1;
                gridBubble = bubble2;
            }
            else if (bubble2.state == BubbleState.Shot && bubble1.state == BubbleState.Grid)
            {
                shotBubble = bubble2;
                gridBubble = bubble1;
            }

            var wasShotBubbleSnapped = false;
            if (shotBubble != null)
            {
                // Velocity is read before SnapBubble runs, so the force reflects the flight speed;
                // e.g. a velocity of (0, 4) gives a force of (0, 20).
                var fakeCollisionForce = _bubblesEngine.GetBubbleVelocity(shotBubble) * FAKE_COLLISION_FORCE_POWER;
                _bubblesEngine.SnapBubble(shotBubble, gridBubble);
                // A scan coefficient of 1, smaller than the 1.1 used when a falling bubble
                // attaches to the grid.
                _gameplayNoAllocCommands.CreateConnectionsCommand.Execute(
                    new System.Collections.Generic.List<GridNodeData>() { shotBubble.GridNodeData }, 1f);

                _bubblesEngine.ApplyForceToBubble(shotBubble, fakeCollisionForce);

                wasShotBubbleSnapped = true;

                // try and make the snap sound as dynamic as possible wwith the amount of sounds we have
                var bubbleSnapSound = new application.PlaySoundCommand.Data().ConfigureAsSFX(
                    sound: Sounds.Gameplay.BUBBLE_SNAP,
                    pitch: Random.Range(.7f, 1f),
                    volume: 1f,
                    maxSimultaneous: 1);

                // A random pitch between 0.7 and 1 varies the single snap sound, and
                // maxSimultaneous limits it to one at a time.
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(bubbleSnapSound);
            }
            return wasShotBubbleSnapped;
        }
    }
}
