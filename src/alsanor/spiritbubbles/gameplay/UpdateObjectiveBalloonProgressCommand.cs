/*
 * Turns balloon height into objective progress, counted in whole units above the best height so
 * far.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
    public class UpdateObjectiveBalloonProgressCommand : BaseNoAllocCommand
    {
        [Inject]
        public ObjectiveBalloonModel _objectiveBalloonModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public void Execute(float height)
        {
            // Example: with a best of 3, height 5.2 ceils to 6, reports 3 and stores 6. A later
            // 5.9 also gives 6 and reports nothing.
            int heightCeiled = (int) Mathf.Ceil(height);
            if (heightCeiled > _objectiveBalloonModel.currentHighestHeight)
            {
                int delta = heightCeiled - _objectiveBalloonModel.currentHighestHeight;

                _commandFactory.Get<UpdateObjectiveCommand>().Execute(ObjectiveType.Balloon, delta);

                _objectiveBalloonModel.currentHighestHeight = heightCeiled;
            }
        }
    }
}
