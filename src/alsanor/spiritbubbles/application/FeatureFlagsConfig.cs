/*
 * Serializable set of boolean feature switches; every flag starts false unless the loaded config
 * sets it.
 */
using System;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class FeatureFlagsConfig : IConfig
  {
    public bool chainReactionSlomo;
    public bool trackPerformance;
    public bool helpshift;
    public bool languageSwitch;
    public bool beaversOnLevelNodes;
    public bool autoOpenLevels;
    public bool showLevelUnlock;
    public bool purchaseExtendedLives;
    public bool dailyChallenge;
    public bool localNotifications;
    public bool videoAds;
    public bool unskippableInGameTutorials;
  }
}
