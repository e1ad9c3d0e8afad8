/*
 * Connects mine-cart engine and level-bottom sensor signals to commands. A bubble hitting a
 * waypoint tries to move the cart there, and arrival counts objective progress. Grid nodes
 * blocking the cart are exploded as cleared obstacles, lifting balloons the cart enters are
 * destroyed, and passed waypoints reaching the level bottom are removed. Listeners added in
 * OnPostConstruct are removed one for one in OnDeconstruct.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class MineCartObjectiveController : BaseCommandController
	{
		[Inject] public IMineCartObjectiveEngine _mineCartObjectiveEngine { private get; set; }
		[Inject] public ILevelBottomSensorEngine _levelBottomSensorEngine { private get; set; }
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		protected override void OnPostConstruct()
		{
			_mineCartObjectiveEngine.WaypointHitByBubbleSignal.AddListener(HandleWaypointHitByBubble);
			_mineCartObjectiveEngine.MineCartArrivedAtWaypointSignal.AddListener(HandleMineCartArrivedAtWaypoint);
			_mineCartObjectiveEngine.MineCartBlockedByGridNodeSignal.AddListener(HandleMineCartBlockedByGridNode);
			_mineCartObjectiveEngine.MineCartEnteredLiftingBalloon.AddListener(HandleMineCartEnteredLiftingBalloon);
			_levelBottomSensorEngine.MineCartWaypointTriggerSignal.AddListener(HandleWaypointReachedLevelBottom);
		}

		protected override void OnDeconstruct()
		{
			_mineCartObjectiveEngine.WaypointHitByBubbleSignal.RemoveListener(HandleWaypointHitByBubble);
			_mineCartObjectiveEngine.MineCartArrivedAtWaypointSignal.RemoveListener(HandleMineCartArrivedAtWaypoint);
			_mineCartObjectiveEngine.MineCartBlockedByGridNodeSignal.RemoveListener(HandleMineCartBlockedByGridNode);
			_mineCartObjectiveEngine.MineCartEnteredLiftingBalloon.RemoveListener(HandleMineCartEnteredLiftingBalloon);
			_levelBottomSensorEngine.MineCartWaypointTriggerSignal.RemoveListener(HandleWaypointReachedLevelBottom);
		}

		private void HandleWaypointHitByBubble(MineCartWaypointData waypoint)
		{
			GetCommand<TryMovingMineCartToWaypointCommand>().Execute(waypoint);
		}
		
		private void HandleMineCartArrivedAtWaypoint(MineCartWaypointData waypoint)
		{
			GetCommand<ArriveAtWaypointCommand>().Execute(waypoint);
		}
		
		private void HandleMineCartBlockedByGridNode(GridNodeData gridNode)
		{
			// The single node is wrapped in a new list because the explosion effect takes a group
			// of nodes.
			_gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(new System.Collections.Generic.List<GridNodeData>{ gridNode }, GridNodesExplosionReason.ObjectiveObstacleCleared));
		}
		
		private void HandleMineCartEnteredLiftingBalloon(LiftingBalloonData liftingBalloon)
		{
			_gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
		}
		
		private void HandleWaypointReachedLevelBottom(MineCartWaypointData waypoint)
		{
			// Waypoints not yet passed stay in place when they reach the bottom; only passed ones
			// are destroyed.
			if (waypoint.state == MineCartWaypointState.Passed) 
			{
				_mineCartObjectiveEngine.DestroyWaypoint(waypoint);
			}
		}
	}
}
