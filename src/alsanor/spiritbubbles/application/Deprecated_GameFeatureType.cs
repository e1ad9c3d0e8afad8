/*
 * Named game feature steps, from launching a level from the map to forcing a tap on the second
 * monument.
 */
namespace alsanor.spiritbubbles.application
{
	public enum Deprecated_GameFeatureType
	{
		LaunchLevelFromMap,
		ResourceCollection,
		RemoveHingeBoost,
		ConstructionSites,
		MultipleTiers,
		Restaurants,
		Traders,
		Monuments,
		Factories,
		FireballBoost,
		BombRushBoost,
		PocketsIntroduction,
		BuildRestaurant,
		WorldHubAfterMonument,
		ChooseNextCity,
		NewCityNoResources,
		ForceTapSecondMonument
	}
}
