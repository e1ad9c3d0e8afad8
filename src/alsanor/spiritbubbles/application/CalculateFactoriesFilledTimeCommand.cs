/*
 * Finds when the last factory in the current city will be full. For each building that has a
 * factory, it looks up the capacity and production rate of the factory's upgrade tier. It adds the
 * fill duration to the factory's last use time and keeps the latest result.
 */
using UnityEngine;
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class CalculateFactoriesFilledTimeCommand : BaseCommand
	{
		[Inject]
		public ConfigService _configService { private get; set; }
		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		public DateTime Execute ()
		{
			var cityProgress = _userDataModel.progress.GetCurrentCityProgress();
			var balanceConfig = _configService.GetConfig<BalancingGeneralConfig>();
			// Starts at DateTime.MinValue, which is what the method returns when the city has no
			// factory.
			var maxFilledTime = new DateTime();

			foreach (var building in cityProgress.buildingsProgress)
			{
				var factoryProgress = building.Value.factoryProgress;

				if (factoryProgress != null)
				{
					var resType = factoryProgress.resourceType;
					var tierIndex = factoryProgress.upgradeTierIndex;
					var tier = balanceConfig.GetFactoryUpgradeTier(tierIndex, resType);
					// The fill duration is capacity divided by rate; for example, capacity 60 at 2
					// per minute gives 30 minutes, so a factory last used at 10:00 is full at
					// 10:30.
					float filledTimeMinutes = tier.capacity / tier.resourcesPerMinute;
					var oneAppleTimeSpan = TimeSpan.FromMinutes(filledTimeMinutes);
					var filledTime = factoryProgress.lastTimeUsed.Add(oneAppleTimeSpan);
					if (filledTime > maxFilledTime)
					{
						maxFilledTime = filledTime;
					}
				}
			}
			return maxFilledTime;
		}
	}
}
