/*
 * Loads one city's content through asset bundles, and Setup must finish first. Setup loads and
 * caches the city config, then resets Unity's asset-bundle cache when the app version has risen
 * and sets the cache's disk limit. Afterwards GetCityConfig returns the cached config,
 * LoadCityScene additively loads a scene together with its dependencies bundle, and
 * LoadLevelConfig hands back an operation that loads on Await.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.application
{
  /// <summary>
  /// ContentLoader for a single city.
  /// NB: Due to loading levels via asset-bundles the Setup-method HAS TO BE CALLED FIRST.
  /// </summary>
  public class CityContentLoader : ICityContentLoader
  {
    const string PLAYER_PREFS_ASSET_BUNDLE_LAST_VERSION_CODE_USED = "ASSET_BUNDLE_LAST_VERSION_CODE_USED";
    private string _cityId;
    private CityConfig _cachedCityConfig;
    private int _assetBundleCacheSize;
    private CoroutineRunner _coroutineRunner;

    public CityContentLoader(CoroutineRunner coroutineRunner, string cityId, int assetBundleCacheSize)
    {
      _coroutineRunner = coroutineRunner;
      _cityId = cityId;
      _assetBundleCacheSize = assetBundleCacheSize;
    }

    public Coroutine Setup()
    {
      return _coroutineRunner.StartRoutine(SetupRoutine());
    }

    private IEnumerator SetupRoutine()
    {
      LoadCityConfigOperation loadCityConfigOperation = new LoadCityConfigOperation(_coroutineRunner, _cityId);
      yield return loadCityConfigOperation.Await();
      // Null if the config bundle couldn't be read, since the operation logs the error and leaves
      // its result unset.
      _cachedCityConfig = loadCityConfigOperation.GetResult();
      
      SetupAssetBundleCaching();
    }

    public Coroutine LoadCityScene(string sceneId)
    {
      SBDebug.AddBreadcrumb($"Loading cityScene {_cityId}:{sceneId}");
      return _coroutineRunner.StartRoutine(LoadSceneRoutine(sceneId));
    }

    private IEnumerator LoadSceneRoutine(string sceneId)
    {
      string sceneAssetBundleName = AssetBundleNaming.SceneAssetBundle(_cityId, sceneId);
      string sceneDependenciesAssetBundleName = AssetBundleNaming.SceneDependenciesAssetBundle(_cityId, sceneId);
      yield return _coroutineRunner.StartRoutine(ContentLoaderHelpers.LoadSceneRoutine(sceneId, sceneAssetBundleName, sceneDependenciesAssetBundleName));
    }

    public IAssetLoadOperation<LevelConfig> LoadLevelConfig(string levelName)
    {
      // Nothing is loaded here; the caller must yield on the operation's Await before calling
      // GetResult.
      return new LoadLevelConfigOperation(_coroutineRunner, _cityId, levelName);
    }

    public CityConfig GetCityConfig()
    {
      return _cachedCityConfig;
    }

    private void SetupAssetBundleCaching()
    {
      // GetInt returns 0 for a missing key, so on first run any positive version number triggers a
      // cache clean.
      var previousCachedCodeVersion = PlayerPrefs.GetInt(PLAYER_PREFS_ASSET_BUNDLE_LAST_VERSION_CODE_USED);
      var currentCodeVersion = Versioning.Version.Load().GetAsNumber();
      
      // E.g. stored 104 and current 105 cleans the cache and stores 105; an equal or lower current
      // number leaves both the cache and the stored value alone.
      if (currentCodeVersion > previousCachedCodeVersion) {
        Caching.CleanCache();
        
        PlayerPrefs.SetInt(PLAYER_PREFS_ASSET_BUNDLE_LAST_VERSION_CODE_USED, currentCodeVersion);
        PlayerPrefs.Save();
        
        SBDebug.AddBreadcrumb("Cleaning asset bundle cache");
      }
      
      // Applied on every Setup, whether or not the cache was cleaned.
      Caching.maximumAvailableDiskSpace = _assetBundleCacheSize;
    }
  }
}
