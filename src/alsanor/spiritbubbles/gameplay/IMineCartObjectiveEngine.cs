/*
 * Runs the mine cart objective: waypoints are created in a batch from CreateWaypointVO, and each
 * later call, including cart creation and movement, takes a MineCartWaypointData. Four signals
 * carry the waypoint hit or reached, the blocking grid node, or the entered lifting balloon.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using Alsanor.Signals;
    using foundation;

    public interface IMineCartObjectiveEngine : IBaseEngine
    {
        Signal<MineCartWaypointData> WaypointHitByBubbleSignal { get; }
        Signal<MineCartWaypointData> MineCartArrivedAtWaypointSignal { get; }
        Signal<GridNodeData> MineCartBlockedByGridNodeSignal { get; }
        Signal<LiftingBalloonData> MineCartEnteredLiftingBalloon { get; }

        void CreateWaypoints(List<MineCartObjectiveEngine.CreateWaypointVO> waypoints);
        void CreateMineCart(MineCartWaypointData waypoint);
        void DestroyWaypoint(MineCartWaypointData waypoint);
        void UpdateWaypointVisuals(MineCartWaypointData waypoint);
        void MoveMineCartToWaypoint(MineCartWaypointData waypoint);
    }
}
