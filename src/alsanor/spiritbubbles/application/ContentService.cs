/*
 * Owns the content listing and the loaders built from it. Init must run after both injected
 * properties are set: it loads the listing asset, wraps it in a WorldCitiesContentHelper and
 * creates the general loader. SelectCity then replaces the current city listing and loader, and
 * the getters return whatever the latest SelectCity set, or null before the first call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
  /// <summary>
  /// High-level content-abstraction which handles determining which content
  /// group is necessary to load depending on the current context.
  /// </summary>
  public class ContentService
  {
    private IContentListing _contentListing;
    private ICityContentListing _currentCityContentListing;

    private ICityContentLoader _currentCityContentLoader;
    private IGeneralContentLoader _generalContentLoader;

    private WorldCitiesContentHelper _worldCities;

    [Inject]
    public CoroutineRunner _coroutineRunner { private get; set; }

    [Inject]
    public ConfigService _configService { private get; set; }

    public void Init()
    {
      SetupContentListing();
      SetupGeneralContentLoader();
    }

    private void SetupContentListing()
    {
      // Resources.Load returns null when no ContentListingWrapper asset is found under this name,
      // and the next line then throws.
      ContentListingWrapper wrapper = Resources.Load<ContentListingWrapper>("ContentListing");
      _contentListing = wrapper.contentListing;
      _worldCities = new WorldCitiesContentHelper(_contentListing);
    }

    private void SetupGeneralContentLoader()
    {
      _generalContentLoader = new GeneralContentLoader(_coroutineRunner);
    }

    public Coroutine SelectCity(string cityId)
    {
      return _coroutineRunner.StartRoutine(SelectCityRoutine(cityId));
    }

    private System.Collections.IEnumerator SelectCityRoutine(string cityId)
    {
      // Null when no listed city has this id; the loader below is still created for it.
      _currentCityContentListing = _worldCities.GetCityContentForId(cityId);

      int assetBundleCacheSize = _configService.GetConfig<GeneralConfig>().assetBundleCacheSize;
      // The loader is stored before its Setup is awaited, so GetCurrentCityContentLoader can
      // return it while Setup is still running.
      _currentCityContentLoader = new CityContentLoader(_coroutineRunner, cityId, assetBundleCacheSize);
      yield return _currentCityContentLoader.Setup();
    }

    public ICityContentListing GetCurrentCityContent()
    {
      return _currentCityContentListing;
    }

    public ICityContentLoader GetCurrentCityContentLoader()
    {
      return _currentCityContentLoader;
    }

    public IGeneralContentLoader GetGeneralContentLoader()
    {
      return _generalContentLoader;
    }
    
    public List<ICityContentListing> ListCityContent()
    {
      return _contentListing.ListCityContent();
    }

    public List<string> ListSpineCharacters()
    {
      return _contentListing.ListSpineCharacters();
    }

    public WorldCitiesContentHelper GetWorldCities()
    {
      return _worldCities;
    }
  }
}
