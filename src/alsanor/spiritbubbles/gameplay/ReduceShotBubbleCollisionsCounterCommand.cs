/*
 * Counts down the predicted bounces of a bubble still in flight. On the collision that reaches
 * zero, it asks the bubbles engine to make that bubble's collision discrete.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public class ReduceShotBubbleCollisionsCounterCommand : BaseNoAllocCommand
    {
        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        public ReduceShotBubbleCollisionsCounterCommand()
        {
        }

        public void Execute(BubbleData bubble)
        {
            if (bubble.state == BubbleState.Shot)
            {
                bubble.predictedBouncesCounter--;
                // Equality means this fires only on the step from 1 to 0.
                if (bubble.predictedBouncesCounter == 0)
                {
                    _bubblesEngine.MakeBubbleCollisionDiscrete(bubble);
                }
            }
        }
    }
}
