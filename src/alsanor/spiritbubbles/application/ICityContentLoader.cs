/*
 * Declares loading of city content. Setup and LoadCityScene return Coroutines, LoadLevelConfig
 * returns a load operation for a level config, and GetCityConfig returns the city config.
 */
using UnityEngine;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.application
{
  public interface ICityContentLoader
  {
    Coroutine Setup();
    Coroutine LoadCityScene(string sceneId);
    IAssetLoadOperation<LevelConfig> LoadLevelConfig(string levelName);
    CityConfig GetCityConfig();
  }
}
