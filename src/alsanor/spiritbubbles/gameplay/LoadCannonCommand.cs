/*
 * Keeps the cannon queue filled, then pushes the current and next bubbles and the shot count to
 * the cannon engine.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay {

    public class LoadCannonCommand : BaseNoAllocCommand {

        [Inject]
        public CannonModel _cannonModel { private get; set; }

        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        public void Execute() {
            if (_cannonModel.CurrentBubble != null && _cannonModel.CurrentBubble.isShot) {
                // A bubble that has been shot leaves the queue, and the next bubble moves to the
                // front.
                _cannonModel.queue.RemoveAt(0);
            }

            // Fills the queue up to two bubbles without exceeding the shots left. With 1 shot left
            // and an empty queue, one bubble is added. With 5 left and one queued, one is added to
            // reach two.
            while (_cannonModel.shotsLeft - _cannonModel.queue.Count > 0 && _cannonModel.queue.Count < 2) {
                CannonBubbleData bubbleData = SpawnBubble();
                _cannonModel.queue.Add(bubbleData);
            }

            _cannonEngine.Load(_cannonModel.CurrentBubble, _cannonModel.NextBubble);
            _cannonEngine.SetShotsLeftDisplay(_cannonModel.shotsLeft);
        }

        private CannonBubbleData SpawnBubble() {
            // The current cannon rule picks the colour from the colours that are completely on
            // screen.
            BubbleColor color = _cannonModel.CurrentCannonRule.GetNextColor(_gameplayStateModel.completelyOnScreenColors);
            return new CannonBubbleData { color = color };
        }

    }
}
