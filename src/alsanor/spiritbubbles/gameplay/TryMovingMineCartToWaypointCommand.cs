/*
 * Handles a bubble hitting a waypoint. Only the waypoint in state Next moves the cart, and after
 * that the following waypoint in the model's list becomes Next. A hit on any other waypoint does
 * nothing.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class TryMovingMineCartToWaypointCommand : BaseCommand
    {
        [Inject] public MineCartObjectiveModel _mineCartObjectiveModel { private get; set; }
        [Inject] public IMineCartObjectiveEngine _mineCartObjectiveEngine { private get; set; }

        public void Execute(MineCartWaypointData waypoint)
        {
            bool didMove = TryMovingToWaypoint(waypoint);
            
            if (didMove)
            {
                FindNextWaypoint();
            }
        }

        private bool TryMovingToWaypoint(MineCartWaypointData waypoint)
        {
            bool didMove = false;
            
            if (waypoint.state == MineCartWaypointState.Next)
            {
                // NextActivated marks the target while the cart travels, and
                // ArriveAtWaypointCommand sets Passed on arrival.
                UpdateWaypointStateAndVisuals(waypoint, MineCartWaypointState.NextActivated);
                _mineCartObjectiveEngine.MoveMineCartToWaypoint(waypoint);
                
                didMove = true;
            }

            return didMove;
        }

        private void FindNextWaypoint()
        {
            // Advances only while an index remains. With 4 waypoints and the index at 3, nothing
            // changes, so after the last waypoint no waypoint is Next.
            bool hasMoreWaypoints = _mineCartObjectiveModel.nextWaypointIndex < (_mineCartObjectiveModel.waypoints.Count - 1);
            
            if (hasMoreWaypoints)
            {
                _mineCartObjectiveModel.nextWaypointIndex++;
                MineCartWaypointData nextWaypoint = _mineCartObjectiveModel.waypoints[_mineCartObjectiveModel.nextWaypointIndex];
                UpdateWaypointStateAndVisuals(nextWaypoint, MineCartWaypointState.Next);
            }
        }
        
        private void UpdateWaypointStateAndVisuals(MineCartWaypointData waypoint, MineCartWaypointState newState)
        {
            waypoint.state = newState;
            _mineCartObjectiveEngine.UpdateWaypointVisuals(waypoint);
        }
    }
}
