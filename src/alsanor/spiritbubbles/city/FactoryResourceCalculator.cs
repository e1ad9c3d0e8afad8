/*
 * Computes how much a factory has produced from the time since it was last used. Output grows
 * linearly at the tier's rate per minute, is rounded down to whole units and stops at the tier's
 * capacity. The static helpers work on raw numbers, while the instance methods look up the tier in
 * the balancing config by the factory's tier index and resource type.
 */
using System;
using UnityEngine;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class FactoryResourceCalculator
	{
		public FactoryResourceCalculator ()
		{
		}

		[Inject]
		public ConfigService _configService {private get; set;}

		private BalancingGeneralConfig GetBalancingGeneralConfig()
		{
			return _configService.GetConfig<BalancingGeneralConfig>();
		}

		public static DateTime FakeLastTimeUsedForTargetFillRate(float capacityFraction, FactoryUpgradeTier tier, DateTime now)
		{
			if (tier.resourcesPerMinute == 0f)
			{
				throw new UnityException("Production rate can't be zero!");
			}

			// Gives the minutes to fill from empty. For example, capacity 100 at 4 per minute
			// takes 25 minutes, and a fraction of 0.5 moves the time back 12.5 minutes.
			float totalTimeToFill = tier.capacity / tier.resourcesPerMinute;
			float timeToElapse = totalTimeToFill * capacityFraction;
			return now.AddMinutes((double)-timeToElapse);
		}

		public Resource GetResource(FactoryProgress factoryProgress, DateTime now)
		{
			BalancingGeneralConfig balancingConfig = GetBalancingGeneralConfig();
			if (!balancingConfig.IsValidFactoryUpgradeTier(factoryProgress.upgradeTierIndex, factoryProgress.resourceType))
			{
				throw new UnityException("Factory config doesn't have enough tiers!");
			}

			FactoryUpgradeTier tier = balancingConfig.GetFactoryUpgradeTier(factoryProgress.upgradeTierIndex, factoryProgress.resourceType);
			int amount = GetAmount(tier.resourcesPerMinute, tier.capacity, factoryProgress.lastTimeUsed, now);
			return new Resource(factoryProgress.resourceType, amount);
		}

		public static int GetAmount(float resourcesPerMinute, int capacity, DateTime lastTimeUsed, DateTime now)
		{
			TimeSpan delta = now - lastTimeUsed;
			// For example, 4 per minute over 10.5 minutes gives 42 units, while after 30 minutes
			// the 120 units are capped at a capacity of 100.
			int amount = Mathf.FloorToInt(resourcesPerMinute * (float)delta.TotalMinutes);
			return Mathf.Min(amount, capacity);
		}

		public float GetRatio(FactoryNodeConfig factoryConfig, FactoryProgress factoryProgress, DateTime now)
		{
			BalancingGeneralConfig balancingConfig = GetBalancingGeneralConfig();
			FactoryUpgradeTier tier = balancingConfig.GetFactoryUpgradeTier(factoryProgress.upgradeTierIndex, factoryProgress.resourceType);
			int amount = GetAmount(tier.resourcesPerMinute, tier.capacity, factoryProgress.lastTimeUsed, now);
			float ratio = ((float)amount) / ((float)tier.capacity);
			return Mathf.Clamp01(ratio);
		}
	}
}
