/*
 * Creates mine cart waypoints from config, sorts the model's waypoint list by editor index and
 * marks the start of the route. It then hands the waypoints, and the first waypoint, to the
 * engine.
 */
using UnityEngine;
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;

	public class BuildMineCartObjectiveCommand : BaseCommand
	{
		[Inject]
		public MineCartObjectiveModel _mineCartObjectiveModel {private get; set;}

		[Inject]
		public IMineCartObjectiveEngine _mineCartObjectiveEngine {private get; set;}

		public void Execute(LevelConfig levelConfig)
		{
			var createWaypointVOs = new List<MineCartObjectiveEngine.CreateWaypointVO>();
			MineCartWaypointData firstWayPoint = null;

			foreach (var waypointConfig in levelConfig.mineCartWaypoints)
			{
				var waypointData = new MineCartWaypointData
				{
					editorIndex = waypointConfig.index,
					state = MineCartWaypointState.NotPassed
				};

				// The engine VOs keep config order, but each holds the same data object as the
				// sorted model list, so the state changes made below are visible through them.
				createWaypointVOs.Add(new MineCartObjectiveEngine.CreateWaypointVO
				{
					data = waypointData,
					config = waypointConfig,
				});

				_mineCartObjectiveModel.waypoints.Add(waypointData);
			}

			if (_mineCartObjectiveModel.waypoints.Count > 0)
			{
				// After sorting, index 0 is Passed as the cart's start and index 1 is Next. With a
				// single waypoint, nextWaypointIndex is still set to 1. With no waypoints,
				// CreateMineCart receives null.
				_mineCartObjectiveModel.waypoints.Sort((w1, w2) => w1.editorIndex.CompareTo(w2.editorIndex));
				_mineCartObjectiveModel.waypoints[0].state = MineCartWaypointState.Passed;
				if (_mineCartObjectiveModel.waypoints.Count > 1)
					_mineCartObjectiveModel.waypoints[1].state = MineCartWaypointState.Next;
				_mineCartObjectiveModel.nextWaypointIndex = 1;

				firstWayPoint = _mineCartObjectiveModel.waypoints[0];
			}

			_mineCartObjectiveEngine.CreateWaypoints(createWaypointVOs);
			_mineCartObjectiveEngine.CreateMineCart(firstWayPoint);
		}
	}
}
