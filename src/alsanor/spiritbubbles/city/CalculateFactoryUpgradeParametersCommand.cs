/*
 * Works out the next upgrade of a factory node and what it costs. It reads the factory's resource
 * type and current tier from the city model, looks up the tier one above it, and packs that tier
 * index and its coin price into an immutable FactoryUpgradeParameters value.
 */
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public struct FactoryUpgradeParameters
    {

        public readonly int nextTierIndex;
        public readonly int upgradePrice;


        public FactoryUpgradeParameters(int nextTierIndex, int upgradePrice)
        {

            this.nextTierIndex = nextTierIndex;
            this.upgradePrice = upgradePrice;
        }
    }

    public class CalculateFactoryUpgradeParametersCommand : BaseCommand
    {
        [Inject]
        public CityModel _cityModel { private get; set; }

        public FactoryUpgradeParameters Execute(NodePath nodePath)
        {
			Resource.Type factoryResourceType = _cityModel.GetFactoryResourceType(nodePath);
            alsanor.spiritbubbles.application.BuildingProgress buildingProgress = _cityModel.GetBuildingProgress(nodePath);

            int currentUpgradeTierIndex = buildingProgress.factoryProgress.upgradeTierIndex;
            // The upgrade target is always one tier above the current one; for example, a factory
            // at tier index 2 yields nextTierIndex 3 and the coin price of tier 3 for its resource
            // type.
            int upgradeTierIndex = currentUpgradeTierIndex + 1;
            alsanor.spiritbubbles.application.FactoryUpgradeTier factoryUpgradeTier = _cityModel.GetFactoryUpgradeTier(upgradeTierIndex, factoryResourceType);
            int upgradePrice = factoryUpgradeTier.priceCoins;

            FactoryUpgradeParameters factoryUpgradeParameters = new FactoryUpgradeParameters(upgradeTierIndex, upgradePrice);
            return factoryUpgradeParameters;
        }
    }
}
