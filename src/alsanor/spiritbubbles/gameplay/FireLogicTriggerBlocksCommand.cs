/*
 * Fires every logic trigger block of the given type that is active when the command starts.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class FireLogicTriggerBlocksCommand : BaseCommand
    {
        [Inject]
        public LogicModel _logicModel { private get; set; }

        public void Execute(LogicTriggerType triggerType)
        {
            // The active set is taken as a copy first, so a block that another block's firing
            // activates during this loop waits for a later call.
            List<LogicTriggerBlock> activeTriggerBlocks = _logicModel.triggers.FindAll(t => t.IsActive);
            foreach (LogicTriggerBlock triggerBlock in activeTriggerBlocks)
            {
                if (triggerBlock.TriggerType == triggerType)
                {
                    triggerBlock.Trigger();
                }
            }
        }
    }
}
