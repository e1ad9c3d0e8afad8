/*
 * Loads one asset bundle from the app's packaged assets through a caller-supplied CoroutineRunner.
 * The constructor starts LoadRoutine right away, which sets assetBundle and then _isDone. Await
 * returns a coroutine that only polls _isDone once per frame, so callers yield on Await and then
 * read assetBundle.
 */
using System.Collections;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
  /// <summary>
  /// Load-operation which waits for asset-bundle creation until "Await" is called.
  /// Adapted from: https://docs.unity3d.com/Manual/BuildPlayerAssetBundles-AdvancedWorkflow.html
  /// </summary>
  public class AssetBundleLoadOperation
  {
    public string assetBundleName;
    public AssetBundle assetBundle;

    private int _applicationVersionCode;
    private bool _isDone;

    private CoroutineRunner _coroutineRunner;

    public AssetBundleLoadOperation(CoroutineRunner coroutineRunner, string assetBundleName, int applicationVersionCode)
    {
      _coroutineRunner = coroutineRunner;
      this.assetBundleName = assetBundleName;
      _applicationVersionCode = applicationVersionCode;

      _coroutineRunner.StartRoutine(LoadRoutine());
    }

    public Coroutine Await()
    {
      return _coroutineRunner.StartRoutine(AwaitRoutine());
    }

    private IEnumerator AwaitRoutine()
    {
      while (_isDone == false) {
        yield return null;
      }
    }

    private string GetStreamingAssetsPath()
    {
      string path = "jar:file://" + Application.dataPath + "!/assets";
      return path;
    }

    private IEnumerator LoadRoutine()
    {
      string url = GetStreamingAssetsPath() + "/" + assetBundleName;
      
      SBDebug.AddBreadcrumb("Load Assetbundle: " + url);

      // The version code acts as the cache version: a cached bundle with the same URL and version
      // is reused, otherwise it is loaded again and cached.
      var www = WWW.LoadFromCacheOrDownload(url, _applicationVersionCode);
      yield return www;

      assetBundle = www.assetBundle;

      // Set only after assetBundle is assigned, so once AwaitRoutine ends the field already holds
      // the result.
      _isDone = true;
    }
  }
}
