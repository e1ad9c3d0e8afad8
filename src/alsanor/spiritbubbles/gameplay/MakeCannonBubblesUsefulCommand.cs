using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay {
    /// <summary>
    /// Recolours a cannon bubble whose colour no longer appears completely on screen, when the
    /// current cannon rule allows it. Only one bubble is ever changed. The next bubble is checked
    /// when it exists, and the current bubble only when there is no next one. The new colour comes
    /// from the rule and the engine is told about it.
    /// </summary>
    public class MakeCannonBubblesUsefulCommand: BaseCommand {

        [Inject]
        public CannonModel _cannonModel { private get; set; }

        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }

        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        public void Execute() {
            if (_cannonModel.CurrentCannonRule.IsAllowedToMakeColorUseful) {
                if (_cannonModel.NextBubble != null && ShouldReplaceBubble(_cannonModel.NextBubble)) {
                    MakeBubbleColorUseful(_cannonModel.NextBubble);
                }
                // Because the first branch never clears NextBubble, this second branch runs only
                // when the queue holds a single bubble.
                if (_cannonModel.NextBubble == null && _cannonModel.CurrentBubble != null && ShouldReplaceBubble(_cannonModel.CurrentBubble)) {
                    MakeBubbleColorUseful(_cannonModel.CurrentBubble);
                }
            }
        }

        private bool ShouldReplaceBubble(CannonBubbleData bubble) {
            HashSet<BubbleColor> possibleColors = _gameplayStateModel.completelyOnScreenColors;
            // A colour is useless if it is missing from the on-screen set. It is replaced only
            // when the rule's ContainsColors accepts that set.
            bool colorIsUseless = !possibleColors.Contains(bubble.color);
            bool ruleContainsPossibleColor = _cannonModel.CurrentCannonRule.ContainsColors(_gameplayStateModel.completelyOnScreenColors);
            return colorIsUseless && ruleContainsPossibleColor;
        }

        private void MakeBubbleColorUseful(CannonBubbleData cannonBubble) {
            // With no colours completely on screen the bubble keeps its colour.
            if (_gameplayStateModel.completelyOnScreenColors.Count > 0) {
                BubbleColor newColor = _cannonModel.CurrentCannonRule.GetNextColor(_gameplayStateModel.completelyOnScreenColors);
                cannonBubble.color = newColor;
                _cannonEngine.ChangeBubbleColor(cannonBubble);
            }
        }

    }
}
