/*
 * Builds asset-bundle names from ids by lowercasing them and replacing spaces with underscores.
 * For example, SceneAssetBundle("Old Town", "Main Hall") gives "old_town__scn_main_hall", and its
 * dependencies bundle is "old_town__scn_main_hall_deps". Ids that differ only in case, or in a
 * space versus an underscore, therefore map to the same bundle.
 */
namespace alsanor.spiritbubbles.application
{
  public static class AssetBundleNaming
  {
    public static string Normalize(string s)
    {
      return s.ToLowerInvariant().Replace(" ", "_");
    }

    public static string SceneAssetBundle(string cityId, string sceneId)
    {
      return Normalize(cityId) + "__scn_" + Normalize(sceneId);
    }

    public static string SceneDependenciesAssetBundle(string cityId, string sceneId)
    {
      return AssetBundleNaming.SceneAssetBundle(cityId, sceneId) + "_deps";
    }

    public static string LevelAssetBundle(string cityId, string levelName)
    {
      return Normalize(cityId) + "__lvl_" + Normalize(levelName);
    }

    public static string CityConfigAssetBundle(string cityId)
    {
      return Normalize(cityId) + "__config";
    }

    public static string SpineCharacterAssetBundle(string characterId)
    {
      return "00_spine_character_" + Normalize(characterId);
    }
  }
}
