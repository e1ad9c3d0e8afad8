using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
  public interface IGeneralContentLoader
  {
    IAssetLoadOperation<SpineCharacterWrapper> LoadSpineCharacter(string characterId);
  }
}
