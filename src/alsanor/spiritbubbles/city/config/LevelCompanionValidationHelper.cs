/*
 * Hard-coded validation rules by city number. Cities 1 and 2 accept the same three power-up types,
 * and a level without a companion is valid only in city 1, levels 1 to 10 inclusive. Any other
 * city logs an error and fails both checks.
 */
using UnityEngine;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.city.config
{
  public static class LevelCompanionValidationHelper
  {
    public static bool IsPowerUpValidInCity(int city, PowerUpType powerUpType)
    {
      switch (city) {
      case 1:
        return
          powerUpType == PowerUpType.Bomb ||
          powerUpType == PowerUpType.Firecracker ||
          powerUpType == PowerUpType.JumpingBomb;
      case 2:
        return powerUpType == PowerUpType.Bomb ||
          powerUpType == PowerUpType.Firecracker ||
          powerUpType == PowerUpType.JumpingBomb;
      default:
        Debug.LogError("No power-up validation for city: " + city);
        return false;
      }
    }
    
    public static bool IsLevelWithoutCompanionValid(NodePath nodePath)
    {
      int levelNumberFrom;
      int levelNumberTo;
      
      switch (nodePath.city) {
      case 1:
        levelNumberFrom = 1;
        levelNumberTo = 10;
        break;
      case 2:
        return false;
      default:
        Debug.LogError("No companion validation for city: " + nodePath.city);
        return false;
      }

      // E.g. city 1 level 10 gives true, and level 11 gives false.
      return nodePath.level >= levelNumberFrom
             && nodePath.level <= levelNumberTo;
    }
  }
}
