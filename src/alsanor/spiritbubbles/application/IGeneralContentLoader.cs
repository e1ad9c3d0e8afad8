/*
 * Declares loading a city's miniature scene by city id, and a Spine character as a load operation.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
  public interface IGeneralContentLoader
  {
    UnityEngine.Coroutine LoadMiniatureScene(string cityId);
    IAssetLoadOperation<SpineCharacterWrapper> LoadSpineCharacter(string characterId);
  }
}
