/*
 * Runs the end-of-shot follow-ups in a fixed order: pigeon house penalty update, iron magnet
 * toggle, then logic trigger blocks fired with the shot-finished trigger.
 */
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay.ShootingStateCommands
{
    public class ShotBubbleFinishedCommand : foundation.BaseCommand
    {
        [Inject]
        public foundation.CommandFactory _commandFactory { private get; set; }

        public void Execute()
        {
            _commandFactory.Get<UpdatePigeonHousePenaltyCommand>().Execute();
            _commandFactory.Get<ToggleIronMagnetsCommand>().Execute();
            _commandFactory.Get<FireLogicTriggerBlocksCommand>().Execute(LogicTriggerType.ShotFinished);
        }
    }
}
