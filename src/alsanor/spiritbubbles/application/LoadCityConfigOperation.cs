/*
 * Loads a city's config bundle and takes its config. All the work happens in the coroutine that
 * Await starts, so each Await call repeats the load. GetResult returns null until that finishes,
 * or if it fails.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.application
{
  public class LoadCityConfigOperation : IAssetLoadOperation<CityConfig>
  {
    private CityConfig _result;

    private string _cityId;
    private string _levelName;
    private CoroutineRunner _coroutineRunner;

    public LoadCityConfigOperation(CoroutineRunner coroutineRunner, string cityId)
    {
      _coroutineRunner = coroutineRunner;
      _cityId = cityId;
    }

    public Coroutine Await()
    {
      return _coroutineRunner.StartRoutine(AwaitRoutine());
    }

    private IEnumerator AwaitRoutine()
    {
      string assetBundleName = AssetBundleNaming.CityConfigAssetBundle(_cityId);
      AssetBundleLoadOperation assetBundleLoadOperation = AssetBundleManager.Instance.LoadAssetBundle(assetBundleName);
      yield return assetBundleLoadOperation.Await();

      // Any exception here, such as a null bundle or an empty asset array, is logged and leaves
      // _result null; the unload below still runs.
      try {
        CityConfigWrapper[] allAssets = assetBundleLoadOperation.assetBundle.LoadAllAssets<CityConfigWrapper>();
        // we assume not more than 1 city config per asset bundle
        CityConfigWrapper firstAndOnlyAsset = allAssets[0];

        _result = firstAndOnlyAsset.config;
      } catch (System.Exception e) {
        SBDebug.LogError(e);
      }

      // Passing true also unloads the assets loaded from the bundle, including the wrapper.
      AssetBundleManager.Instance.Unload(assetBundleName, true);
    }

    public CityConfig GetResult()
    {
      return _result;
    }
  }
}
