/*
 * Turns game enums and city nodes into localized UI text through L.Format with fixed keys; in most
 * helpers a value without a text logs an error and yields an empty string.
 */
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles {
	public static class LocalizationHelpers {

		/// <summary>
		/// Header of a boost's shop dialog; RemoveHinge uses the magnet keys.
		/// </summary>
		public static string GetBoostHeader(BoostType boostType) {
			switch (boostType) {
				case BoostType.RemoveHinge:
					return L.Format(LocaKeys.SHOP_boost_dialog_magnet_header);
				case BoostType.Fireball:
					return L.Format(LocaKeys.SHOP_boost_dialog_fireball_header);
				case BoostType.BombRush:
					return L.Format(LocaKeys.SHOP_boost_dialog_bomb_rush_header);
				default:
					// The boost type's name goes in as the error details.
					SBDebug.LogError("No boost header for boost type", boostType.ToString());
					return string.Empty;
			}
		}

		/// <summary>
		/// Same key pattern as the header, for the dialog's description text.
		/// </summary>
		public static string GetBoostDescription(BoostType boostType) {
			switch (boostType) {
				case BoostType.RemoveHinge:
					return L.Format(LocaKeys.SHOP_boost_dialog_magnet_description);
				case BoostType.Fireball:
					return L.Format(LocaKeys.SHOP_boost_dialog_fireball_description);
				case BoostType.BombRush:
					return L.Format(LocaKeys.SHOP_boost_dialog_bomb_rush_description);
				default:
					SBDebug.LogError("No boost description for boost type", boostType.ToString());
					return string.Empty;
			}
		}

		/// <summary>
		/// Verb for the objective dialog; the six shown objective types each have their own key.
		/// </summary>
		public static string GetObjectiveVerb(ObjectiveType objectiveType) {
			switch (objectiveType) {
				case ObjectiveType.GoldenHinges:
					return L.Format(LocaKeys.GAMEPLAY_objective_dialog_hinges_verb);
				case ObjectiveType.Balloon:
					return L.Format(LocaKeys.GAMEPLAY_objective_dialog_balloon_verb);
				case ObjectiveType.Collectibles:
					return L.Format(LocaKeys.GAMEPLAY_objective_dialog_collectibles_verb);
				case ObjectiveType.Fire:
					return L.Format(LocaKeys.GAMEPLAY_objective_dialog_fire_verb);
				case ObjectiveType.MineCart:
					return L.Format(LocaKeys.GAMEPLAY_objective_dialog_mine_cart_verb);
				case ObjectiveType.PigeonHouse:
					return L.Format(LocaKeys.GAMEPLAY_objective_dialog_pigeon_house_verb);
				default:
					SBDebug.LogError("No objective verb for objective type", objectiveType.ToString());
					return string.Empty;
			}
		}

		/// <summary>
		/// Formats the goal count through L.FormatNumber.
		/// </summary>
		public static string GetObjectiveGoal(ObjectiveType objectiveType, int goal) {
			return L.FormatNumber(goal);
		}

		/// <summary>
		/// Traders share one name key; any other building's identifier from the city model is used
		/// directly as its localization key.
		/// </summary>
		public static string GetBuildingName(CityModel cityModel, NodePath nodePath) {
			if (cityModel.GetBuildingType(nodePath) == BuildingType.Trader) {
				return L.Format(LocaKeys.CITY_trader_name);
			}
			return L.Format(cityModel.GetBuildingIdentifier(nodePath));
		}

		/// <summary>
		/// Factory name for each resource tier: Common, Rare or Epic.
		/// </summary>
		public static string GetFactoryName(Resource.Type resourceType) {
			switch (resourceType) {
				case Resource.Type.Common:
					return L.Format(LocaKeys.CITY_factory_name_common);
				case Resource.Type.Rare:
					return L.Format(LocaKeys.CITY_factory_name_rare);
				case Resource.Type.Epic:
					return L.Format(LocaKeys.CITY_factory_name_epic);
				default:
					SBDebug.LogError("No factory name for resource type", resourceType.ToString());
					return string.Empty;
			}
		}

		/// <summary>
		/// Unlike the helpers above, a building type without a text returns an empty string without
		/// logging an error.
		/// </summary>
		public static string GetAlreadyBuiltText(BuildingType buildingType) {
			switch (buildingType) {
				case BuildingType.Monument:
					return L.Format(LocaKeys.CITY_already_built_monument);
				case BuildingType.Roadblock:
					return L.Format(LocaKeys.CITY_already_built_roadblock);
				case BuildingType.Restaurant:
					return L.Format(LocaKeys.CITY_already_built_restaurant);
				case BuildingType.Trader:
					return L.Format(LocaKeys.CITY_already_built_trader);
				default:
					return string.Empty;
			}
		}
	}
}
