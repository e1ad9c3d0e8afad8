/*
 * Carries out a one-time trade with a trader node. The command compares the trader's coin reward
 * with its coin request: a net cost is charged through SpendCoinsCommand, a net gain is added to
 * the inventory, and the local ApplyResourceChanges runs once coins are settled. That step applies
 * ProcessTraderDealResourcesTransaction, which records the requested resources as spent and the
 * rewarded ones as earned on new building progress for the node. It then grants each boost reward
 * through ModifyBoostAmountCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;


namespace alsanor.spiritbubbles.city
{
    public class ProcessTraderDealResourcesTransaction : BaseCityTransaction
    {
        NodePath _nodePath;
        TraderNodeConfig _traderNodeConfig;

        public ProcessTraderDealResourcesTransaction(NodePath nodePath, TraderNodeConfig traderNodeConfig)
        {
            _nodePath = nodePath;
            _traderNodeConfig = traderNodeConfig;
        }

        public override void Execute(CityConfig cityConfig, CityProgress cityProgress, Dictionary<string, object> trackingData)
        {
            // Existing progress at the node marks the deal as done, so a second attempt throws.
            if (cityProgress.GetBuildingProgress(_nodePath) != null)
            {
                throw new UnityEngine.UnityException("The trader deal with trader " + _nodePath + " has been processed already! Can't do it twice.");
            }

            BuildingProgress progress = new BuildingProgress();
            progress.resourcesSpent.AddResourceCollection(_traderNodeConfig.GetResourceRequest());
            progress.resourcesEarned.AddResourceCollection(_traderNodeConfig.GetResourceReward());

            cityProgress.SetBuildingProgress(_nodePath, progress);
        }
    }

    public class ProcessTraderDealCommand : BaseCityTransactionAsyncCommand
    {
        protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
        {
            TraderNodeConfig traderNodeConfig = _cityModel.cityConfig.GetTraderNodeConfig(nodePath);
            Action applyResources = ApplyResourceChanges;

            // Only the net coin difference is settled. For example, a reward of 10 and a request
            // of 25 gives -15, so 15 coins are spent; a reward of 25 and a request of 10 adds 15.
            int hardCurrencyChange = traderNodeConfig.coinsReward - traderNodeConfig.coinsRequest;
            if (hardCurrencyChange < 0)
            {
                int cost = -1 * hardCurrencyChange;

                SpendHardCurrencyTrackingData hcTrackingDate = new SpendHardCurrencyTrackingData(
                                                                   "trader_request", 1, "trader_request", cost,
                                                                   nodePath.ToString(),
                                                                   _cityModel.GetBuildingIdentifier(nodePath));
                SpendCoinsCommand spendCoinsCommand = _commandFactory.Get<alsanor.spiritbubbles.application.SpendCoinsCommand>();
                yield return spendCoinsCommand.ExecuteAsync(cost, hcTrackingDate);
                // If the spend fails, no resources or boosts are applied and the command reports
                // failure.
                if (spendCoinsCommand.WasSuccessful)
                {
                    applyResources();
                }
                else
                {
                    WasSuccessful = false;
                }
            }
            else if (hardCurrencyChange > 0)
            {
                _userDataModel.ModifyInventory(new CoinsTransaction(hardCurrencyChange));
                applyResources();
            }
            else
            {
                applyResources();
            }

            // A local function, so it captures nodePath and traderNodeConfig. It is bound to
            // applyResources at the top of the routine and called from each of the three coin
            // branches.
            void ApplyResourceChanges()
            {
                _cityModel.ModifyCity(new ProcessTraderDealResourcesTransaction(nodePath, traderNodeConfig), _trackingData);
                boosts = traderNodeConfig.boostRewards;
                foreach (Boost boost in boosts)
                {
                    ModifyBoostAmountCommand boostReward = _commandFactory.Get<ModifyBoostAmountCommand>();
                    boostReward.Setup(boost.boostType, boost.amount).Execute();
                }
            }
        }

        protected override string GetTransactionNameForTracking()
        {
            return "trader_deal";
        }
    }
}
