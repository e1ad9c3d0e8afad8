/*
 * At startup, loads each listed city's miniature scene one after another and passes the new root
 * to the hub engine, along with whether the city is unlocked and how many of its levels are
 * mastered. It then jumps to the current city, listens for selections, hides the loading screen
 * and reports the hub context as loaded. Selecting an unlocked city saves it as the current city
 * and asks for the city to load.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.worldhub
{
	/// <summary>
	/// The world hub: one miniature per city of the content listing; selecting an unlocked one opens that city.
	/// </summary>
	public class WorldHubRoot : SceneRoot
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public ApplicationSignals _applicationSignals { private get; set; }

		[Inject]
		public ContentService _contentService { private get; set; }

		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		[Inject]
		public IWorldHubEngine _worldHubEngine { private get; set; }

		public Coroutine Startup()
		{
			return StartCoroutine(StartupRoutine());
		}

		private IEnumerator StartupRoutine()
		{
			WorldProgress worldProgress = _userDataModel.progress.worldProgress;
			foreach (ICityContentListing cityContent in _contentService.ListCityContent())
			{
				WorldCityConfig worldCityConfig = cityContent.GetWorldCityConfig();
				yield return _contentService.GetGeneralContentLoader().LoadMiniatureScene(worldCityConfig.cityId);

				// the miniature just loaded is the one not yet placed in the hub
				CityMiniatureRoot miniature = FindObjectsOfType<CityMiniatureRoot>().First(root => root.transform.parent == null);
				// Cities unlock in index order: with 2 cities unlocked, indexes 1 and 2 are open
				// and 3 is locked. A locked city shows 0 mastered levels.
				bool isUnlocked = worldCityConfig.cityIndex <= worldProgress.citiesUnlocked;
				int masteryCount = isUnlocked ? _userDataModel.progress.GetCityProgress(worldCityConfig.cityIndex).CountMasteredLevels() : 0;
				_worldHubEngine.AddMiniature(miniature, worldCityConfig, isUnlocked, masteryCount, worldCityConfig.levelNodeCount);
			}

			_worldHubEngine.ScrollToMiniatureNoAnimation(worldProgress.currentCity);
			_worldHubEngine.MiniatureSelectedSignal.AddListener(HandleMiniatureSelected);

			yield return _commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync();
			_applicationSignals.contextFinishedLoading.Dispatch("WorldHub");
		}

		private void HandleMiniatureSelected(int city)
		{
			// Repeats the startup unlock test, so selecting a locked city changes nothing.
			if (city > _userDataModel.progress.worldProgress.citiesUnlocked)
			{
				return;
			}

			_userDataModel.progress.worldProgress.currentCity = city;
			_commandFactory.Get<SaveUserDataCommand>().Execute();
			_applicationSignals.loadCitySignal.Dispatch(null);
		}
	}
}
