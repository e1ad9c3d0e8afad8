/*
 * Upgrades a factory by one tier for coins. The command gets the next tier and its price from
 * CalculateFactoryUpgradeParametersCommand and charges that price through SpendCoinsCommand, with
 * the next tier index as the tracked item name. Only on a successful spend does it apply
 * UpgradeFactoryTransaction, which raises the factory's tier index in city progress by one.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
    public class UpgradeFactoryTransaction : BaseCityTransaction
    {
        NodePath _nodePath;

        public UpgradeFactoryTransaction(NodePath nodePath)
        {
            _nodePath = nodePath;
        }

        public override void Execute(CityConfig cityConfig, alsanor.spiritbubbles.application.CityProgress cityProgress, Dictionary<string, object> trackingData)
        {
            alsanor.spiritbubbles.application.BuildingProgress building = cityProgress.GetBuildingProgress(_nodePath);

            // Upgrading needs an existing building with factory progress; anything else throws.
            if (building == null || building.factoryProgress == null)
            {
                throw new UnityException("There is no factory at " + _nodePath + "! Can't upgrade.");
            }

            if (trackingData != null)
            {
                // fac_tier is recorded before the increment, so it is the one-based number of the
                // tier being left; for example, index 1 is tracked as 2 and the index then becomes
                // 2.
                trackingData["fac_tier"] = building.factoryProgress.upgradeTierIndex+1;
            }

            building.factoryProgress.upgradeTierIndex++;
        }
    }

    public class UpgradeFactoryCommand : BaseCityTransactionAsyncCommand
    {
        protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
        {
            FactoryUpgradeParameters upgradeParameters = _commandFactory.Get<CalculateFactoryUpgradeParametersCommand>().Execute(nodePath);
            var itemName = upgradeParameters.nextTierIndex.ToString();
            // Resource bar labels are unfrozen before the coin spend and frozen again right after
            // it, whether or not the spend succeeded.
            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();
            var trackingData = new alsanor.spiritbubbles.application.SpendHardCurrencyTrackingData("upgrade_factory",
                                                                 1,
                                                                 itemName,
                                                                 upgradeParameters.upgradePrice,
                                                                 nodePath.ToString(),
                                                                 _cityModel.GetBuildingIdentifier(nodePath));
            alsanor.spiritbubbles.application.SpendCoinsCommand spendCoinsCommand = _commandFactory.Get<alsanor.spiritbubbles.application.SpendCoinsCommand>();
            yield return spendCoinsCommand.ExecuteAsync(upgradeParameters.upgradePrice, trackingData);

            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();
            if(spendCoinsCommand.WasSuccessful)
            {
                _cityModel.ModifyCity(new UpgradeFactoryTransaction(nodePath), _trackingData);
            }
            else
            {
                // A failed spend leaves the factory unchanged and marks the command unsuccessful.
                WasSuccessful = false;
            }
        }

        protected override string GetTransactionNameForTracking()
        {
            return "upgrade_factory";
        }
    }
}
