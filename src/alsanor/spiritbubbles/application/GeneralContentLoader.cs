/*
 * Loads content that isn't tied to the selected city: a given city's miniature scene, always under
 * the scene id "CityMiniature", and spine characters by id.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
  public class GeneralContentLoader : IGeneralContentLoader
  {
    private CoroutineRunner _coroutineRunner;

    public GeneralContentLoader(CoroutineRunner coroutineRunner)
    {
      _coroutineRunner = coroutineRunner;
    }

    public Coroutine LoadMiniatureScene(string cityId)
    {
      string sceneId = "CityMiniature";
      SBDebug.AddBreadcrumb($"Loading miniature scene {cityId}:{sceneId}");
      
      // The id is normalized for the bundle names, so city "Old Town" gives
      // "old_town__scn_cityminiature", while the scene itself is still loaded as "CityMiniature".
      string sceneAssetBundleName = AssetBundleNaming.SceneAssetBundle(cityId, sceneId);
      string sceneDependenciesAssetBundleName = AssetBundleNaming.SceneDependenciesAssetBundle(cityId, sceneId);

      return _coroutineRunner.StartRoutine(ContentLoaderHelpers.LoadSceneRoutine(sceneId, sceneAssetBundleName, sceneDependenciesAssetBundleName));
    }
    
    public IAssetLoadOperation<SpineCharacterWrapper> LoadSpineCharacter(string characterId)
    {
      return new LoadSpineCharacterOperation(_coroutineRunner, characterId);
    }
  }
}
