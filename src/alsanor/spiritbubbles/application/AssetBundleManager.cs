using System.Collections.Generic;
using UnityEngine;
using Versioning;

namespace alsanor.spiritbubbles.application
{
  /// <summary>
  /// Handles loading asset-bundles and keeping them in memory
  /// (Only one load-operation per file name is ever created -
  /// subsequent calls for that name will get the already loaded asset-bundle)
  /// Adapted from: https://docs.unity3d.com/Manual/BuildPlayerAssetBundles-AdvancedWorkflow.html
  /// </summary>
  public class AssetBundleManager : MonoBehaviour
  {
    private Dictionary<string, AssetBundleLoadOperation> _assetBundleLoadOperations = new Dictionary<string, AssetBundleLoadOperation>();
    private CoroutineRunner _coroutineRunner;

    private int _applicationVersionCode;

    /// <summary>
    /// Every access searches the scene with FindObjectOfType. Only when none exists is a new
    /// manager created and kept across scene loads, so the cached operations survive scene changes.
    /// </summary>
    public static AssetBundleManager Instance
    {
      get
      {
        var instance = FindObjectOfType<AssetBundleManager>();

        if (instance == null) {
          GameObject go = new GameObject("AssetBundleManager");
          DontDestroyOnLoad(go);
          // AddComponent runs Awake right away, so the coroutine runner and version code are set
          // before the instance is returned.
          instance = go.AddComponent<AssetBundleManager>();
        }

        return instance;
      }
    }

    private void Awake()
    {
      _coroutineRunner = gameObject.AddComponent<CoroutineRunner>();
      // This one version number is the cache version for every bundle this manager loads.
      _applicationVersionCode = Version.Load().GetAsNumber();
    }

    /// <summary>
    /// Load the given asset-bundle from disk. 
    /// Whenever LoadAssetBundle is called multiple times with the same asset-bundle-name the asset-bundle is only loaded once.
    /// NB: If you load the same asset multiple times without unloading inbetween your game will crash!
    /// </summary>
    /// <param name="assetBundleName">Name of asset bundle to load.</param>
    public AssetBundleLoadOperation LoadAssetBundle(string assetBundleName)
    {
      // Returns the cached operation even while it is still loading. Callers must Await it before
      // reading assetBundle.
      if (_assetBundleLoadOperations.ContainsKey(assetBundleName)) {
        return _assetBundleLoadOperations[assetBundleName];
      } else {
        AssetBundleLoadOperation operation = new AssetBundleLoadOperation(_coroutineRunner, assetBundleName, _applicationVersionCode);
        // The operation is registered before loading finishes, so a second request during the load
        // reuses it instead of loading the bundle twice.
        _assetBundleLoadOperations[assetBundleName] = operation;
        
        return operation;
      }
    }

    /// <summary>
    /// Unloads asset-bundle by asset-bundle-name.
    /// Make sure to call Unload for any loaded asset to prevent memory-leaks!
    /// If bundle was already unloaded this does nothing.
    /// </summary>
    /// <param name="assetBundleName">Name of asset-bundle to unload.</param>
    /// <param name="unloadAllLoadedObjects">Pass false to only unload AssetBundle memory footprint, true to also unloads all the assets that have been loaded from the Bundle.</param>
    public void Unload(string assetBundleName, bool unloadAllLoadedObjects)
    {
      SBDebug.AddBreadcrumb("Unload Assetbundle: " + assetBundleName);
      
      if (_assetBundleLoadOperations.ContainsKey(assetBundleName)) {
        AssetBundleLoadOperation operation = _assetBundleLoadOperations[assetBundleName];
        
        // assetBundle is null if loading is still running or failed. The entry is removed anyway,
        // so the next LoadAssetBundle for this name starts a fresh load.
        if (operation.assetBundle != null) {
          operation.assetBundle.Unload(unloadAllLoadedObjects);
        }

        _assetBundleLoadOperations.Remove(assetBundleName);
      } else {
        // An unknown or already unloaded name only logs; nothing else changes.
        SBDebug.LogError("Don't have asset bundle loaded", assetBundleName);
      }
    }
  }
}
