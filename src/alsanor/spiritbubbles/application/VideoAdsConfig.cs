/*
 * Serializable video-ad settings: a lives-refill switch with a levels-beaten threshold, and a
 * device blacklist that is empty by default.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class VideoAdsLivesRefillConfig
  {
    public bool isEnabled;
    public int requiredLevelsBeaten;
  }

  [Serializable]
  public class VideoAdsConfig : IConfig
  {
    public VideoAdsLivesRefillConfig livesRefill = new VideoAdsLivesRefillConfig();
    public List<string> deviceBlacklist = new List<string>();
  }
}
