/*
 * Claims a restaurant node. It looks up the restaurant config, applies the claim transaction to
 * the city model for the resources, then credits the config's coin reward to the user inventory,
 * tracked as "build_restaurant" with the builders the node needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class ClaimRestaurantRewardsCommand : BaseCityTransactionAsyncCommand
    {
        protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
        {
            RestaurantNodeConfig restaurantConfig = _cityModel.cityConfig.GetRestaurantNodeConfig(nodePath);
            _cityModel.ModifyCity(new ClaimRestaurantResourcesTransaction(nodePath, restaurantConfig), _trackingData);

            // Add Coin Reward
            if (restaurantConfig.coinsReward > 0)
            {
                _userDataModel.ModifyInventory(new CoinsTransaction(restaurantConfig.coinsReward));
            }
            yield break;
        }

        protected override string GetTransactionNameForTracking()
        {
            return "build_restaurant";
        }

        protected override void AddTrackingParametersBeforeTransaction(NodePath nodePath)
        {
            int amountOfBuilders = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
            _trackingData["bldr_req"] = amountOfBuilders;
        }
    }
}
