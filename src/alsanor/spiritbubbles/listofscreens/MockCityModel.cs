/*
 * Fills a CityModel with a city of one building for screen previews. Each public Setup method
 * builds a CityConfig holding one factory, monument, restaurant or trader at path (0, 0, 0). It
 * then passes that config to SetupMockCity, which adds fixed factory upgrade balancing and new
 * progress, tutorial and inventory objects before calling the base Setup.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.listofscreens
{
    // A city holding one building of the kind a dialog shows, at the node path the list of screens opens it for.
    public class MockCityModel : CityModel
    {
        private static readonly NodePath MOCK_PATH = new NodePath(0, 0, 0);

        /// <summary>
        /// SetupFactory gives the factory one resource option, Common. SetupSelectableFactory gives
        /// it three: Common, Rare and Epic.
        /// </summary>
        public void SetupFactory()
        {
            SetupFactory(new List<Resource.Type> { Resource.Type.Common });
        }

        public void SetupSelectableFactory()
        {
            SetupFactory(new List<Resource.Type> { Resource.Type.Common, Resource.Type.Rare, Resource.Type.Epic });
        }

        public void SetupMonument()
        {
            var cityConfig = new CityConfig();
            var monument = new MonumentNodeConfig();
            monument.path = MOCK_PATH;
            monument.name = LocaKeys.CITY01_golden_gate_bridge;
            monument.rebuildPrice.Add(new Resource(Resource.Type.Common, 10));
            monument.rebuildPrice.Add(new Resource(Resource.Type.Rare, 5));
            cityConfig.monuments.Add(monument);
            SetupMockCity(cityConfig);
        }

        public void SetupRestaurant()
        {
            var cityConfig = new CityConfig();
            var restaurant = new RestaurantNodeConfig();
            restaurant.path = MOCK_PATH;
            restaurant.name = LocaKeys.CITY01_park_snack_stand;
            restaurant.coinsReward = 50;
            restaurant.resourceRewards.Add(new Resource(Resource.Type.Common, 20));
            cityConfig.restaurants.Add(restaurant);
            SetupMockCity(cityConfig);
        }

        /// <summary>
        /// Unlike the other three buildings, the trader config gets no name.
        /// </summary>
        public void SetupTrader()
        {
            var cityConfig = new CityConfig();
            var trader = new TraderNodeConfig();
            trader.path = MOCK_PATH;
            trader.coinsRequest = 10;
            trader.resourceRequest.Add(new Resource(Resource.Type.Common, 5));
            trader.resourceReward.Add(new Resource(Resource.Type.Rare, 2));
            cityConfig.traders.Add(trader);
            SetupMockCity(cityConfig);
        }

        /// <summary>
        /// Both factory setups use this method and differ only in the resource options they pass
        /// in.
        /// </summary>
        private void SetupFactory(List<Resource.Type> resourceOptions)
        {
            var cityConfig = new CityConfig();
            var factory = new FactoryNodeConfig();
            factory.path = MOCK_PATH;
            factory.name = LocaKeys.CITY01_automatic_tomato_plantation;
            factory.resourceOptions = resourceOptions;
            cityConfig.factories.Add(factory);
            SetupMockCity(cityConfig);
        }

        /// <summary>
        /// Each rarity's factory upgrades get one tier: Common costs 100 coins, Rare 200 and Epic
        /// 300. Every tier produces 1 resource per minute and holds up to 10.
        /// </summary>
        private void SetupMockCity(CityConfig cityConfig)
        {
            var balancingConfig = new BalancingGeneralConfig();
            balancingConfig.commonFactoryUpgradeTiers = CreateUpgradeTiers(100);
            balancingConfig.rareFactoryUpgradeTiers = CreateUpgradeTiers(200);
            balancingConfig.epicFactoryUpgradeTiers = CreateUpgradeTiers(300);
            Setup(cityConfig, new CityProgress(), new TutorialsProgress(), balancingConfig, new UserInventory());
        }

        /// <summary>
        /// Returns a list with one element, so a factory built from this balancing has a single
        /// upgrade tier at the given coin price.
        /// </summary>
        private static List<FactoryUpgradeTier> CreateUpgradeTiers(int priceCoins)
        {
            var tier = new FactoryUpgradeTier();
            tier.priceCoins = priceCoins;
            tier.resourcesPerMinute = 1f;
            tier.capacity = 10;
            return new List<FactoryUpgradeTier> { tier };
        }
    }
}
