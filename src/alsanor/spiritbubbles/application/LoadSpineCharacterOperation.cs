/*
 * Loads a spine character's bundle, instantiates its first GameObject and keeps that instance's
 * SpineCharacterWrapper as the result, all inside the coroutine that Await starts. Each Await call
 * creates another instance. GetResult is null until the load is done, or if it fails.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
  public class LoadSpineCharacterOperation : IAssetLoadOperation<SpineCharacterWrapper>
  {
    private SpineCharacterWrapper _result;

    private string _characterId;
    private CoroutineRunner _coroutineRunner;

    public LoadSpineCharacterOperation(CoroutineRunner coroutineRunner, string characterId)
    {
      _coroutineRunner = coroutineRunner;
      _characterId = characterId;
    }

    public Coroutine Await()
    {
      return _coroutineRunner.StartRoutine(AwaitRoutine());
    }

    private IEnumerator AwaitRoutine()
    {
      string assetBundleName = AssetBundleNaming.SpineCharacterAssetBundle(_characterId);

      AssetBundleLoadOperation assetBundleLoadOperation = AssetBundleManager.Instance.LoadAssetBundle(assetBundleName);
      yield return assetBundleLoadOperation.Await();

      try {
        GameObject[] allAssets = assetBundleLoadOperation.assetBundle.LoadAllAssets<GameObject>();
        // we assume not more than 1 per asset bundle
        GameObject firstAndOnlyAsset = allAssets[0];
        GameObject instance = GameObject.Instantiate(firstAndOnlyAsset);
        // GetComponent gives null if the instance lacks a SpineCharacterWrapper; the instance
        // exists either way.
        _result = instance.GetComponent<SpineCharacterWrapper>();
      } catch (System.Exception e) {
        SBDebug.LogError(e);
      }

      // Passing false keeps the loaded prefab and the new instance alive while freeing the bundle
      // itself.
      AssetBundleManager.Instance.Unload(assetBundleName, false);
    }
    
    public SpineCharacterWrapper GetResult()
    {
      return _result;
    }
  }
}
