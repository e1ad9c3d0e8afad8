/*
 * Marks a monument at a node as built by storing a new progress record whose resourcesSpent holds
 * the monument's full build price from config. A node that already has a progress record throws
 * instead of being built a second time.
 */
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class BuildMonumentTransaction : BaseCityTransaction
	{
		private NodePath _nodePath;

		public BuildMonumentTransaction(NodePath nodePath)
		{
			_nodePath = nodePath;
		}

		public override void Execute(CityConfig cityConfig, CityProgress cityProgress, System.Collections.Generic.Dictionary<string, object> trackingData)
		{
			if(cityProgress.GetBuildingProgress(_nodePath) != null)
			{
				throw new UnityEngine.UnityException("This monument at " + _nodePath + " is built already! Can't build twice.");
			}

			var monument = cityConfig.GetMonumentNodeConfig(_nodePath);
			var monumentProgress = new BuildingProgress();
			monumentProgress.resourcesSpent.AddResourceCollection(monument.GetBuildPrice());
			cityProgress.SetBuildingProgress(_nodePath, monumentProgress);
		}
	}
}
