/*
 * Builds a factory of a configured resource type at a node, optionally paying the coin price of
 * the factory's first upgrade tier before the city is changed. Configure has to be called before
 * ExecuteAsync. The base class then adds the builder requirement to tracking and runs the
 * transaction.
 */
using System;
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class BuildFactoryCommand : BaseCityTransactionAsyncCommand
	{
		public BuildFactoryCommand ()
		{
		}

		[Inject]
		public ConfigService _configService {private get; set;}
		private Resource.Type _resourceType;
		private bool _chargeCoins;

		public void Configure(Resource.Type resourceType, bool shouldChargeCoins)
		{
			_resourceType = resourceType;
			_chargeCoins = shouldChargeCoins;
		}

		protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
		{
			// When coins are charged, the city is changed only if SpendCoinsCommand succeeds;
			// otherwise WasSuccessful becomes false, so the base class skips tracking and saving.
			if(_chargeCoins)
			{
				// Tier index 0 gives the price of a newly built factory, the same tier that
				// BuildFactoryTransaction creates.
				FactoryUpgradeTier tier = _configService.GetConfig<BalancingGeneralConfig>().GetFactoryUpgradeTier(0, _resourceType);
				var trackingData = new SpendHardCurrencyTrackingData("build_factory", 1, _resourceType.ToString(), tier.priceCoins, nodePath.ToString(), _cityModel.GetBuildingIdentifier(nodePath));
				SpendCoinsCommand spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
				yield return spendCoinsCommand.ExecuteAsync(tier.priceCoins, trackingData);

				if(spendCoinsCommand.WasSuccessful)
				{
					_cityModel.ModifyCity(new BuildFactoryTransaction(nodePath, _configService.GetConfig<BalancingGeneralConfig>(), _resourceType), _trackingData);
				}
				else
				{
					WasSuccessful = false;
				}
			}
			else
			{
				_cityModel.ModifyCity(new BuildFactoryTransaction(nodePath, _configService.GetConfig<BalancingGeneralConfig>(), _resourceType), _trackingData);
			}
			yield break;
		}

		protected override string GetTransactionNameForTracking()
		{
			return "build_factory";
		}

		protected override void AddTrackingParametersBeforeTransaction(NodePath nodePath)
		{
			// Read before the transaction runs, so the value describes the node as it was before
			// building.
			int buildersNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
			_trackingData["bldr_req"] = buildersNeeded;
		}
	}
}
