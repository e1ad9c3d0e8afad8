/*
 * Defines string ids for every tutorial and builds the list that ties tutorials to the map
 * position and event that trigger them. Each list entry pairs a node path, a trigger, a tutorial
 * id and the command type that runs it. The list is rebuilt on every call, ordered by node path.
 * CI builds check that each command type derives from BaseTutorialCommand and throw on the first
 * that does not. The other CI check has an empty body, and calls to it are removed unless
 * SPIRIT_BUBBLES_CI is defined.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.application
{
	/// <summary>
	/// This class holds references to all tutorials so they don't have to be referenced via literals across the project. This also simplifies grepping for usages of a tutorial.
	/// </summary>
	public static class Tutorials
	{
		/// <summary>
		/// Each value equals its field name, so the id stays readable wherever it appears as a
		/// plain string, for example in user progress.
		/// </summary>
		public static readonly string LAUNCH_LEVEL_FROM_MAP = "LAUNCH_LEVEL_FROM_MAP";
		public static readonly string RESOURCE_COLLECTION = "RESOURCE_COLLECTION";
		public static readonly string CONSTRUCTION_SITES_AND_TIERS = "CONSTRUCTION_SITES_AND_TIERS";
		public static readonly string BUILD_RESTAURANT = "BUILD_RESTAURANT";
		public static readonly string MONUMENTS = "MONUMENTS";
		public static readonly string POCKETS_INTRO = "POCKETS_INTRO";
		public static readonly string FACTORIES = "FACTORIES";
		public static readonly string TRADERS = "TRADERS";
		public static readonly string FORCE_TAP_SECOND_MONUMENT = "FORCE_TAP_SECOND_MONUMENT";
		public static readonly string DAILY_CHALLENGE_INTRO = "DAILY_CHALLENGE_INTRO";
		public static readonly string WORLDHUB_AFTER_MONUMENT = "WORLDHUB_AFTER_MONUMENT";
		public static readonly string CHOOSE_NEXT_CITY = "CHOOSE_NEXT_CITY";
		public static readonly string NEW_CITY_NO_RESOURCES = "NEW_CITY_NO_RESOURCES";

		/// <summary>
		/// Returns a global TutorialService.CityTutorial information, to be used to instantiate tutorials on startup
		/// To avoid spaghetti tutorials, make sure that LevelUnlocked tutorials are first/last in a city, BuildingUnlocked in the middle ;)
		/// </summary>
		/// <returns>The city tutorials.</returns>
		public static List<CityTutorial> GetCityTutorials()
		{
			// Two tutorials can share a node path when their triggers differ, as at 1,1,9 and
			// 1,1,11.
			List<CityTutorial> list = new List<CityTutorial>()
			{
				new CityTutorial( new NodePath(1,1,1), CityTutorial.Trigger.LevelUnlocked, LAUNCH_LEVEL_FROM_MAP, typeof(LaunchLevelFromMapTutorialCommand)),
				new CityTutorial( new NodePath(1,1,7), CityTutorial.Trigger.LevelUnlocked, RESOURCE_COLLECTION, typeof(ResourceCollectionTutorialCommand)),
				new CityTutorial( new NodePath(1,1,9), CityTutorial.Trigger.BuildingUnlocked, CONSTRUCTION_SITES_AND_TIERS, typeof(ConstructionSitesAndMultipleTiersTutorialCommand)),
				new CityTutorial( new NodePath(1,1,9), CityTutorial.Trigger.BuildingHasEnoughBuilders, BUILD_RESTAURANT, typeof(BuildRestaurantTutorialCommand)),
				new CityTutorial( new NodePath(1,1,10), CityTutorial.Trigger.BuildingUnlocked, MONUMENTS, typeof(MonumentsTutorialCommand)),
				new CityTutorial( new NodePath(1,1,11), CityTutorial.Trigger.LevelUnlocked, POCKETS_INTRO, typeof(PocketsIntroductionTutorialCommand)),
				new CityTutorial( new NodePath(1,1,11), CityTutorial.Trigger.BuildingUnlocked, FACTORIES, typeof(FactoriesTutorialCommand)),
				new CityTutorial( new NodePath(1,1,19), CityTutorial.Trigger.BuildingUnlocked, TRADERS, typeof(TradersTutorialCommand)),
				new CityTutorial( new NodePath(1,1,20), CityTutorial.Trigger.BuildingUnlocked, FORCE_TAP_SECOND_MONUMENT, typeof(ForceTapSecondMonumentTutorialCommand)),
				new CityTutorial( new NodePath(1,1,24), CityTutorial.Trigger.LevelUnlocked, DAILY_CHALLENGE_INTRO, typeof(DailyChallengeIntroTutorialCommand)),
				new CityTutorial( new NodePath(1,1,81), CityTutorial.Trigger.LevelUnlocked, WORLDHUB_AFTER_MONUMENT, typeof(WorldHubAfterMonumentTutorialCommand)),
				new CityTutorial( new NodePath(2,1,1), CityTutorial.Trigger.LevelUnlocked, NEW_CITY_NO_RESOURCES, typeof(NewCityNoResourceTutorialCommand)),
			};
			// Runs only in CI builds, and in other builds the list is returned unchecked.
			CI_SanityCheckCommandTypesInheritance (list);
			return list;
		}
		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		static void CI_SanityCheckCommandTypesInheritance(List<CityTutorial> cityTutorials)
		{
			foreach (var tutorial in cityTutorials)
			{
				// A null command type also fails this check, because IsAssignableFrom returns
				// false for null.
				if (!typeof(BaseTutorialCommand).IsAssignableFrom(tutorial.commandType))
				{
					throw new UnityException("City tutorial commands must inherit from BaseTutorialCommand, this doesn't: " + tutorial.commandType);
				}
			}
		}
		/// <summary>
		/// Calls and their arguments are removed from builds without SPIRIT_BUBBLES_CI.
		/// </summary>
		[System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
		public static void CI_SanityCheckIfTutorialExists(string tutorial)
		{
		}
	}
}
