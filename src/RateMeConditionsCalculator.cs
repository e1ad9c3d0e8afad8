/*
 * Decides whether the rate-me prompt may be shown. It runs every check once in the constructor and
 * records a short code for each one that fails. The checks read the rate-me settings, the stored
 * local history and the player's level progress. None of them stops early, so all failures are
 * collected. Callers read AreConditionsSatisfied, or FailureString for the joined codes, after
 * construction, and the result does not change after that.
 */
using alsanor.spiritbubbles.city;
using System;
using System.Collections.Generic;
using alsanor.spiritbubbles.application;

public class RateMeConditionsCalculator
{
	
    
	private readonly RateMeConditions _rateMeConfig;
	private readonly LocalHistorySerialized _localHistory;
	private readonly UserProgress _progress;

	/// <summary>
	/// Filled by Fail while the constructor runs its checks; the list is empty when nothing failed
	/// or when the checks were skipped.
	/// </summary>
	public readonly List<string> failedConditions = new List<string>();

	public static readonly string NOT_ENABLED = "notEnabled";
	public static readonly string NEVER = "never";
	public static readonly string DID_NOT_LIKE_CURRENT_VERSION = "didNotLikeCurrentV";
	public static readonly string RECENT_CRASH = "recentCrash";
	public static readonly string MIN_LEVEL = "minLevel";
	public static readonly string MIN_ROUNDS = "minRounds";
	public static readonly string TIME = "time";

	public bool AreConditionsSatisfied { get { return failedConditions.Count == 0; } }

	/// <summary>
	/// Joins the codes in check order, e.g. "notEnabled,time", and gives an empty string when
	/// nothing failed.
	/// </summary>
	public string FailureString { get { return String.Join(",", failedConditions.ToArray()); } }
	
	public RateMeConditionsCalculator(RateMeConditions rateMeConfig, LocalHistorySerialized localHistory, UserProgress progress)
	{	
		_rateMeConfig = rateMeConfig;
		_localHistory = localHistory;
		_progress = progress;
		
		// forceTrigger bypasses every check, which leaves the list empty so AreConditionsSatisfied
		// is true.
		if(!_localHistory.rateMe.forceTrigger)
		{
			CheckIsEnabled();
			CheckNotNeverShow();
			CheckDidNotDislikeCurrentVersion();
			CheckNoRecentCrash();
			CheckMinLevel();
			CheckMinRoundsInSession();
			CheckTimeElapsed();
		}

	}

	private void Fail(String failedCondition)
	{
		failedConditions.Add(failedCondition);
	}

	private void CheckIsEnabled()
	{
		if(!_rateMeConfig.isEnabled)
		{
			Fail(NOT_ENABLED);
		}
	}

	private void CheckNotNeverShow()
	{
		if(_localHistory.rateMe.neverShowAgain)
		{
			Fail(NEVER);
		}
	}
	
	private void CheckDidNotDislikeCurrentVersion()
	{
		bool didNotDislikeCurrentVersion = _localHistory.rateMe.didNotLikeCurrentVersion;

		if(didNotDislikeCurrentVersion)
		{
			Fail(DID_NOT_LIKE_CURRENT_VERSION);
		}
	}

	private void CheckNoRecentCrash()
	{
		// A value of -1 passes outright. Otherwise, with minSessionsWithoutCrash 3, a value of 2
		// fails and a value of 3 passes.
		bool noRecentCrash = (_localHistory.sessionsSinceLastCrash == -1) || _localHistory.sessionsSinceLastCrash >= _rateMeConfig.minSessionsWithoutCrash;

		if(!noRecentCrash)
		{
			Fail(RECENT_CRASH);
		}
	}
	
	private void CheckMinLevel()
	{
		bool reachedMinLevel = false;
		
		// Compares the number of unlocked cities with minCity, so minCity 2 needs at least 2
		// unlocked cities before that city's progress is looked up.
		bool unlockedMinCity = _progress.worldProgress.citiesUnlocked >= _rateMeConfig.minCity;

		if(unlockedMinCity)
		{
			CityProgress cityProgress = _progress.GetCityProgress(_rateMeConfig.minCity);
			// The target is level minLevelOnMainInCity on branch 1 of minCity; a level with no
			// progress fails, as does one beaten below minTierOnLevel.
			NodePath minLevelPath = new NodePath(_rateMeConfig.minCity, 1, _rateMeConfig.minLevelOnMainInCity);
			LevelProgress levelProgress = cityProgress.GetLevelProgress(minLevelPath);
			if(levelProgress != null && levelProgress.highestBeatenTier >= _rateMeConfig.minTierOnLevel)
			{
				reachedMinLevel = true;
			}
		}	

		if(!reachedMinLevel)
		{
			Fail(MIN_LEVEL);
		}
	}
	
	private void CheckMinRoundsInSession()
	{
		bool minRoundsInSessionReached = _localHistory.roundsInCurrentSession >= _rateMeConfig.minRoundsInSession;
		
		if(!minRoundsInSessionReached)
		{
			Fail(MIN_ROUNDS);
		}
	}

	private void CheckTimeElapsed()
	{
		bool timeHasElapsed = false;
		// A prompt that was never shown has no previous time to compare against, so it passes.
		if(_localHistory.rateMe.lastShowedAt == LocalHistorySerialized.Constants.INVALID_TIMESTAMP)
		{	
			//first screen of it's kind
			timeHasElapsed = true;
		}
		else
		{
			double hoursSinceLastShown = DateTime.UtcNow.Subtract(_localHistory.rateMe.lastShowedAt).TotalHours;	
			// E.g. with minHoursBetweenDisplay 48 and the prompt last shown 30 hours ago, 30 < 48
			// fails with TIME.
			timeHasElapsed = hoursSinceLastShown >= _rateMeConfig.minHoursBetweenDisplay;
		}

		if(!timeHasElapsed)
		{
			Fail(TIME);
		}
	}
}
