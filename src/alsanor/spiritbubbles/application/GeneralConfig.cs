/*
 * Serializable general settings, including a nested RateMeConditions set whose isEnabled starts
 * false.
 */
using System;

namespace alsanor.spiritbubbles.application
{
  [Serializable]
  public class RateMeConditions
  {
    public bool isEnabled;
    public int minSessionsWithoutCrash = 3;
    public int minCity = 1;
    public int minLevelOnMainInCity = 51;
    public int minTierOnLevel = 1;
    public int minRoundsInSession = 3;
    public int minHoursBetweenDisplay = 1;
  }

  [Serializable]
  public class GeneralConfig : IConfig
  {
    public string latestVersion = "0.0.0";
    public string forceUpdateTo = "0.0.0";
    /// <summary>
    /// 50 * 1024 * 1024 = 52,428,800 bytes; CityContentLoader applies this as Unity's asset-bundle
    /// cache disk limit.
    /// </summary>
    public int assetBundleCacheSize = 50 * 1024 * 1024; // 50mb
    public int socialLoginOnlyAfterLevel = 8;
    public float dollarAmountForVip = 9.9f;
    public RateMeConditions rateMe = new RateMeConditions();
  }
}
