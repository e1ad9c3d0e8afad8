/*
 * Loads one level's bundle, takes its LevelConfig and unloads the bundle, all inside the coroutine
 * that Await starts. Each Await call repeats the load, and GetResult stays null until it finishes,
 * or if it fails.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.application
{
  public class LoadLevelConfigOperation : IAssetLoadOperation<LevelConfig>
  {
    private LevelConfig _result;

    private string _cityId;
    private string _levelName;
    private CoroutineRunner _coroutineRunner;

    public LoadLevelConfigOperation(CoroutineRunner coroutineRunner, string cityId, string levelName)
    {
      _coroutineRunner = coroutineRunner;
      _cityId = cityId;
      _levelName = levelName;
    }

    public Coroutine Await()
    {
      return _coroutineRunner.StartRoutine(AwaitRoutine());
    }

    private IEnumerator AwaitRoutine()
    {
      // load level-bundle and extract level-config
      string levelAssetBundleName = AssetBundleNaming.LevelAssetBundle(_cityId, _levelName);

      // E.g. city "Old Town" and level "Level 12" give the bundle "old_town__lvl_level_12".
      AssetBundleLoadOperation assetBundleLoadOperation = AssetBundleManager.Instance.LoadAssetBundle(levelAssetBundleName);
      yield return assetBundleLoadOperation.Await();

      // A null bundle, or one with no LevelConfigWrapper, throws here; the error is logged,
      // _result stays null and the bundle is still unloaded.
      try {
        LevelConfigWrapper[] allLevels = assetBundleLoadOperation.assetBundle.LoadAllAssets<LevelConfigWrapper>();
        // we assume not more than 1 level per asset bundle
        LevelConfigWrapper firstAndOnlyLevel = allLevels[0];
        
        _result = firstAndOnlyLevel.levelConfig;
      } catch (System.Exception e) {
        SBDebug.LogError(e);
      }

      AssetBundleManager.Instance.Unload(levelAssetBundleName, true);
    }
    
    public LevelConfig GetResult()
    {
      return _result;
    }
  }
}
