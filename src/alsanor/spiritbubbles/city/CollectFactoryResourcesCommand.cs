/*
 * Collects the resources a built factory has produced since it was last used. The command passes
 * its injected FactoryResourceCalculator to a CollectFactoryResourcesTransaction, which the city
 * model runs against city progress. The transaction asks the calculator for the amount produced up
 * to now, adds it to the building's earned resources, and resets the factory's last-used time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class CollectFactoryResourcesTransaction : BaseCityTransaction
    {
        FactoryResourceCalculator _factoryResourceCalculator;
        NodePath _nodePath;

        public CollectFactoryResourcesTransaction(NodePath nodePath, FactoryResourceCalculator factoryResourceCalculator)
        {
            _nodePath = nodePath;
            _factoryResourceCalculator = factoryResourceCalculator;
        }

        public override void Execute(CityConfig cityConfig, alsanor.spiritbubbles.application.CityProgress cityProgress,
                                     Dictionary<string, object> trackingData)
        {
            alsanor.spiritbubbles.application.BuildingProgress building = cityProgress.GetBuildingProgress(_nodePath);

            // Collecting needs an existing building with factory progress; anything else throws.
            if (building == null || building.factoryProgress == null)
            {
                throw new UnityException("This factory is not built yet " + _nodePath + "! Can't collect resources.");
            }

            FactoryNodeConfig factoryNodeConfig = cityConfig.GetFactoryNodeConfig(_nodePath);
            alsanor.spiritbubbles.application.FactoryProgress factoryProgress = building.factoryProgress;
            // A single timestamp feeds both the amount and the fill ratio, so the tracked fill and
            // the stored last-used time match the collected amount.
            DateTime currentTime = DateTime.UtcNow;
            Resource collectedResources = _factoryResourceCalculator.GetResource(factoryProgress, currentTime);
            // When nothing has been produced, neither the resources nor lastTimeUsed change, so an
            // empty collection does not reset production time.
            if (collectedResources.amount > 0)
            {
                if (trackingData != null)
                {
                    float fillRatio = _factoryResourceCalculator.GetRatio(factoryNodeConfig, factoryProgress, currentTime);
                    // The fill ratio is tracked as a whole percentage (for example, 0.734 becomes
                    // 73); fac_tier is the zero-based tier index plus one.
                    trackingData["fac_fill"] = Mathf.RoundToInt(fillRatio * 100.0f);
                    trackingData["fac_tier"] = factoryProgress.upgradeTierIndex+1;
                }

                building.resourcesEarned.AddResource(collectedResources);
                building.factoryProgress.lastTimeUsed = currentTime;
            }
        }
    }

    public class CollectFactoryResourcesCommand : BaseCityTransactionAsyncCommand
    {
        [Inject]
        public FactoryResourceCalculator _factoryResourceCalculator { private get; set; }

        protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath)
        {
            _cityModel.ModifyCity(new CollectFactoryResourcesTransaction(nodePath, _factoryResourceCalculator), _trackingData);
            yield break;
        }

        protected override string GetTransactionNameForTracking()
        {
            return "collect_factory";
        }
    }
}
