/*
 * Disables every logic line held in the logic model, after which each line ignores further Trigger
 * calls.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class DisableLogicCommand : BaseCommand
    {
        [Inject]
        public LogicModel _logicModel { private get; set; }

        public void Execute()
        {
            foreach (LogicLine line in _logicModel.logicLines)
            {
                line.Disable();
            }
        }
    }
}
