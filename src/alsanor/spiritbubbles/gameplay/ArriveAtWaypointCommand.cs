/*
 * Handles the mine cart arriving at a waypoint. It adds 1 to the mine-cart objective's progress
 * through UpdateObjectiveCommand, then marks the waypoint Passed and has the engine redraw it.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class ArriveAtWaypointCommand : BaseCommand
    {
        [Inject] public IMineCartObjectiveEngine _mineCartObjectiveEngine { private get; set;}
        [Inject] public CommandFactory _commandFactory { private get; set;}

        public void Execute(MineCartWaypointData waypoint)
        {
            UpdateObjective();
            UpdateWaypoint(waypoint);
        }

        private void UpdateObjective()
        {
            _commandFactory.Get<UpdateObjectiveCommand>().Execute(config.ObjectiveType.MineCart, 1);
        }

        private void UpdateWaypoint(MineCartWaypointData waypoint)
        {
            // Passed is the state MineCartObjectiveController checks before destroying a waypoint
            // that reaches the level bottom.
            waypoint.state = MineCartWaypointState.Passed;
            _mineCartObjectiveEngine.UpdateWaypointVisuals(waypoint);
        }
    }
}
