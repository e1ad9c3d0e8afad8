/*
 * Records a restaurant's resource rewards in city progress as a one-time claim: the transaction
 * creates new building progress for the node, adds the restaurant config's rewards to its earned
 * resources, and stores it.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
    public class ClaimRestaurantResourcesTransaction : BaseCityTransaction
    {
        NodePath _nodePath;
        RestaurantNodeConfig _restaurantConfig;

        public ClaimRestaurantResourcesTransaction(NodePath nodePath, RestaurantNodeConfig restaurantConfig)
        {
            _nodePath = nodePath;
            _restaurantConfig = restaurantConfig;
        }

        public override void Execute(CityConfig cityConfig, alsanor.spiritbubbles.application.CityProgress cityProgress, Dictionary<string, object> trackingData)
        {
			// Any existing progress at the node means it was claimed before, so the transaction
			// throws rather than grant the rewards a second time.
			if (cityProgress.GetBuildingProgress(_nodePath) != null)
            {
                throw new UnityException("This restaurant at " + _nodePath + " is built already! Can't claim twice.");
            }

            // Add Resource Rewards
            alsanor.spiritbubbles.application.BuildingProgress progress = new alsanor.spiritbubbles.application.BuildingProgress();
            progress.resourcesEarned.AddResourceCollection(_restaurantConfig.GetResourceRewards());
            cityProgress.SetBuildingProgress(_nodePath, progress);
        }
    }
}
