/*
 * Loads the current city's background scene through the current city content loader and waits for
 * it. It then finds the scene's CityBackgroundRoot instance and hands it to the city engine with
 * the resource description config.
 */
using System.Collections;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	public class LoadCityBackgroundCommand : AsyncCommand
	{
		[Inject]
		public ContentService _contentService {private get; set;}

		[Inject]
		public ICityEngine _cityEngine {private get; set;}

		[Inject]
		public IResourceDescriptionConfig _resourceDescriptionConfig {private get; set;}

		protected override IEnumerator Run()
		{
			ICityContentLoader contentLoader = _contentService.GetCurrentCityContentLoader();
			ICityContentListing cityContent = _contentService.GetCurrentCityContent();

			string backgroundId = cityContent.GetCityBackground();
			yield return contentLoader.LoadCityScene(backgroundId);
			// Only valid after the load above has finished, since the root is in the scene just
			// loaded.
			CityBackgroundRoot cityBackground = SceneRoot.GetInstance<CityBackgroundRoot>();
			_cityEngine.AddBackground(cityBackground, _resourceDescriptionConfig);
		}
	}
}
