/*
 * Creates the progress record for a new factory at a node, with tier 0, the chosen resource type
 * and a last-used time set back so the factory starts one third full. Building on a node that
 * already has progress throws.
 */
using System;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class BuildFactoryTransaction : BaseCityTransaction
	{
		private const float INITIAL_FILL = 0.33f;
		private BalancingGeneralConfig _balancingGeneralConfig;
		private NodePath _nodePath;
		private Resource.Type _resourceType;

		public BuildFactoryTransaction(NodePath nodePath, BalancingGeneralConfig balancingGeneralConfig, Resource.Type resourceType)
		{
			_nodePath = nodePath;
			_balancingGeneralConfig = balancingGeneralConfig;
			_resourceType = resourceType;
		}

		public override void Execute(CityConfig cityConfig, CityProgress cityProgress, System.Collections.Generic.Dictionary<string, object> trackingData)
		{
			if(cityProgress.GetBuildingProgress(_nodePath) != null)
			{
				throw new UnityEngine.UnityException("This factory at " + _nodePath + " is built already! Can't build twice.");
			}

			var factoryProgress = new BuildingProgress();
			factoryProgress.factoryProgress = new FactoryProgress();
			factoryProgress.factoryProgress.upgradeTierIndex = 0;
			factoryProgress.factoryProgress.resourceType = _resourceType;
			FactoryUpgradeTier tier = _balancingGeneralConfig.GetFactoryUpgradeTier(0, _resourceType);
			// Moves lastTimeUsed back by 33% of the time a full fill takes. For example, capacity
			// 60 at 2 per minute fills in 30 minutes, so lastTimeUsed becomes now minus 9.9
			// minutes.
			DateTime lastTimeUsed = FactoryResourceCalculator.FakeLastTimeUsedForTargetFillRate(INITIAL_FILL, tier, DateTime.UtcNow);
			factoryProgress.factoryProgress.lastTimeUsed = lastTimeUsed;
			cityProgress.SetBuildingProgress(_nodePath, factoryProgress);
		}
	}
}
