/*
 * Adds bought shots to the cannon, places their bubbles through PutInFront, and then reloads the
 * cannon.
 */
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay {
    public class EnqueueExtraShotsCommand : BaseCommand {

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public CannonModel _cannonModel { private get; set; }

        public void Execute(List<CannonBubbleData> cannonBubbles) {
            _cannonModel.shotsLeft += cannonBubbles.Count;
            _cannonModel.extraShotsBought += cannonBubbles.Count;

            // The reversal works on a copy, so the caller's list keeps its order.
            List<CannonBubbleData> reverseOrderList = new List<CannonBubbleData>(cannonBubbles);
            reverseOrderList.Reverse();
            foreach (CannonBubbleData cannonBubbleData in reverseOrderList) {
                _cannonModel.PutInFront(cannonBubbleData);
            }

            // Reloading lets the engine show the new bubbles and the new shot count.
            _gameplayNoAllocCommands.LoadCannonCommand.Execute();
        }
    }

}
