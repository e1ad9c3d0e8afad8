/*
 * Marks a roadblock node as built by storing a progress record there. The duplicate check, the
 * same one the factory and monument transactions use, tests only whether such a record is present.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class BuildRoadblockTransaction  : BaseCityTransaction
	{
		private NodePath _nodePath;

		public BuildRoadblockTransaction(NodePath nodePath)
		{
			_nodePath = nodePath;
		}

		public override void Execute(CityConfig cityConfig, CityProgress cityProgress, Dictionary<string, object> trackingData)
		{
			if(cityProgress.GetBuildingProgress(_nodePath) != null)
			{
				throw new UnityException("This roadblock at " + _nodePath + " is built already! Can't build twice.");
			}

			// No fields are set, because the record's existence is all the state a roadblock
			// needs.
			var roadblockProgress = new BuildingProgress();
			cityProgress.SetBuildingProgress(_nodePath, roadblockProgress);
		}
	}
}
