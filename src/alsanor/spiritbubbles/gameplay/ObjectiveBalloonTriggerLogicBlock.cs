/*
 * Fires a logic sender when an objective balloon first climbs above a configured height while its
 * x position lies within the configured borders, inclusive.
 */
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class ObjectiveBalloonTriggerLogicBlock
    {
        private LogicSender _sender;
        private float _height;
        private float _leftBorder;
        private float _rightBorder;
        
        [Inject]
        public IObjectiveBalloonEngine _objectiveBalloonEngine { private get; set; }

        public void Setup(ObjectiveBalloonTriggerLogicConfig triggerConfig, LogicLineDeserializer logicLineDeserializer)
        {
            _sender = logicLineDeserializer.ResolveSenderLines(triggerConfig.senderRef);
            _height = triggerConfig.height;
            _leftBorder = triggerConfig.leftBorder;
            _rightBorder = triggerConfig.rightBorder;
            
            _objectiveBalloonEngine.BalloonReachedNewHeight.AddListener(HandleBalloonReachedNewHeight);
        }

        private void HandleBalloonReachedNewHeight(ObjectiveBalloonData objectiveBalloonData, float height)
        {
            if (height > _height)
            {
                // Unsubscribes on the first report above the height, before checking x. A balloon
                // that crosses outside the borders therefore ends this block's chance to fire, and
                // later higher reports are not seen.
                _objectiveBalloonEngine.BalloonReachedNewHeight.RemoveListener(HandleBalloonReachedNewHeight);

                float positionX = _objectiveBalloonEngine.GetBalloonPosition(objectiveBalloonData).x;
                if (_leftBorder <= positionX && positionX <= _rightBorder)
                {
                    _sender.Trigger();
                }
            }
        }
    }
}
