/*
 * Loads a scene packed in asset bundles. The scene bundle and then its dependencies bundle are
 * loaded and awaited in turn, the scene is loaded additively, and both bundles are unloaded
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace alsanor.spiritbubbles.application
{
  using city.config;
  
  public static class ContentLoaderHelpers
  {
    /// <summary>
    /// Scene-specific load-routine.
    /// </summary>
    public static IEnumerator LoadSceneRoutine(
      string sceneId,
      string sceneAssetBundleName,
      string sceneDependenciesAssetBundleName
    )
    {
      AssetBundleLoadOperation sceneAssetBundleLoadOperation = AssetBundleManager.Instance.LoadAssetBundle(sceneAssetBundleName);
      yield return sceneAssetBundleLoadOperation.Await();

      AssetBundleLoadOperation sceneAssetBundleDependenciesLoadOperation = AssetBundleManager.Instance.LoadAssetBundle(sceneDependenciesAssetBundleName);
      yield return sceneAssetBundleDependenciesLoadOperation.Await();

      yield return SceneManager.LoadSceneAsync(sceneId, LoadSceneMode.Additive);

      // Unloading with false drops the bundles but keeps what the scene already loaded. It also
      // removes the manager's entries, so the next load of these names starts new operations.
      AssetBundleManager.Instance.Unload(sceneAssetBundleName, false);
      AssetBundleManager.Instance.Unload(sceneDependenciesAssetBundleName, false);
    }
  }
}
