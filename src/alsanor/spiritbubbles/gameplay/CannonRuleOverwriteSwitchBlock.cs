/*
 * Ties a logic switch to the cannon's color rules. Setup builds one CannonRule from the config and
 * the bubble group-to-color map. The on-hook stacks that rule on the cannon model and the off-hook
 * removes the same instance. After either change the waiting next bubble is recolored from
 * whichever rule is then current.
 */
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class CannonRuleOverwriteSwitchBlock : BaseLogicSwitchBlock
    {
        private CannonRule _spawningRule;

        [Inject]
        public BubbleColorModel _bubbleColorModel { private get; set; }
        [Inject]
        public CannonModel _cannonModel { private get; set; }
        [Inject]
        public GameplayStateModel _gameplayStateModel { private get; set; }
        [Inject]
        public ICannonEngine _cannonEngine { private get; set; }

        public void Setup(CannonRuleOverwriteSwitchConfig config, LogicLineDeserializer deserializer)
        {
            SetupSwitchBase(config, deserializer);

            // The rule is built only once, so the instance given to RemoveCannonRule is the one
            // that was stacked. With no next bubble loaded, nothing is recolored.
            _spawningRule = new CannonRule(config.ruleConfig, _bubbleColorModel.groupToColorMap);
        }

        protected override void HandleOnInternal()
        {
            _cannonModel.StackCannonRule(_spawningRule);
            UpdateNextBubble();
        }

        protected override void HandleOffInternal()
        {
            _cannonModel.RemoveCannonRule(_spawningRule);
            UpdateNextBubble();
        }

        private void UpdateNextBubble()
        {
            if (_cannonModel.NextBubble != null)
            {
                BubbleColor newNextBubbleColor = _cannonModel.CurrentCannonRule.GetNextColor(_gameplayStateModel.completelyOnScreenColors);
                _cannonModel.NextBubble.color = newNextBubbleColor;
                _cannonEngine.ChangeBubbleColor(_cannonModel.NextBubble);
            }
        }
    }
}
