/*
 * Fills a fixed set of panel entries, one per tier, from a list of tier rewards, and hides the
 * entries left over. For each entry it shows, it derives a display state from the current tier and
 * from whether all tiers are beaten. It also attaches the builder reward configured for that tier,
 * if there is one. Finally it passes the shared description assets down to the entry in one data
 * struct.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
	public class EpisodeRewardsPanel : MonoBehaviour
	{
		public BuilderDescriptionsConfig builderDescriptions;
		public CoinsShopDescriptionsConfig coinDescriptions;
		public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptions;
		public List<EpisodeRewardsPanelEntry> entries;

		public void Configure(List<LevelTierRewards> rewards, Dictionary<int, BuilderTierConfig> buildersPresence,
			int currentTier, bool areAllTiersBeaten, bool isInDailyChallenge = false, int dailyChallengeItemIndex = 0)
		{
			for (var i = 0; i < entries.Count; ++i)
			{
				var entry = entries[i];
				if (i < rewards.Count)
				{
					EpisodeRewardsPanelEntry.State state;
					// Tiers are 1-based, while the list index i is 0-based.
					var tier = i + 1;
					var isCurrentTier = currentTier == tier;
					var isTierBeaten = IsTierBeaten(currentTier, areAllTiersBeaten, i);
					if (isTierBeaten)
					{
						state = isCurrentTier ? EpisodeRewardsPanelEntry.State.CurrentBeaten : EpisodeRewardsPanelEntry.State.PassedBeaten;
					}
					else
					{
						state = isCurrentTier ? EpisodeRewardsPanelEntry.State.CurrentNotBeaten : EpisodeRewardsPanelEntry.State.Locked;
					}

					BuilderTierConfig builderReward = null;
					if (buildersPresence.ContainsKey(tier))
					{
						builderReward = buildersPresence[tier];
					}

					var data = new EpisodeRewardsPanelEntry.Data 
					{
						tier = tier,
						rewards = rewards[i],
						builderReward = builderReward,
						state = state,
						isFirst = i == 0,
						isInDailyChallenge = isInDailyChallenge,
						dailyChallengeItemIndex = dailyChallengeItemIndex,
						builderDescriptions = builderDescriptions,
						coinDescriptions = coinDescriptions,
						dailyChallengeItemDescriptions = dailyChallengeItemDescriptions
					};
					entry.Configure(data);
				}
				else
				{
					// Entries beyond the number of rewards are hidden.
					entry.Hide();
				}
			}
		}

		/// <summary>
		/// Tier index i counts as beaten when all tiers are beaten or when it lies before the
		/// current tier; for example, current tier 3 marks indexes 0 and 1 as beaten.
		/// </summary>
		static bool IsTierBeaten(int currentTier, bool areAllTiersBeaten, int tierIndex) 
		{
			var beaten = false;
			if (areAllTiersBeaten) 
			{
				beaten = true;
			}
			else if (tierIndex < currentTier - 1) 
			{
				beaten = true;
			}
			
			return beaten;
		}
	}
}
