/*
 * Asset of daily challenge item sprites and name keys, read by index, with random index picks that
 * can skip excluded indexes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Services.ErrorAnalytics;

namespace alsanor.spiritbubbles.application
{
	[Serializable]
	public class DailyChallengeItemDescription
	{
		public Sprite dailyChallengeDialogIcon;
		public Sprite hudIcon;
		public Sprite mapIcon;
		public Sprite gameplayRewardIcon;
		public Sprite startGameplayIcon;
		public string nameKey;

	}

	public class DailyChallengeItemDescriptionsConfig : ScriptableObject, IDailyChallengeItemDescriptionsConfig
	{
		public List<DailyChallengeItemDescription> entries;

		public DailyChallengeItemDescription GetDescriptionByIndex(int index)
		{
			// Indexes at or past the end log a warning and fall back to entry 0.
			if (index < entries.Count)
			{
				return entries[index];
			}

			Log.Warning("Daily Challenge Item Index out of bounds");
			return entries[0];
		}

		public int GetRandomIndex()
		{
			return UnityEngine.Random.Range(0, entries.Count);
		}

		public int GetRandomIndex(List<int> exclude)
		{
			var index = UnityEngine.Random.Range(0, entries.Count);

			// With as many exclusions as entries, every index may be excluded, so the unfiltered
			// pick is returned instead.
			if (exclude.Count >= entries.Count)
			{
				Log.Warning("Can't exclude more entries than exist");
				return index;
			}

			// Walks forward with wraparound: with 4 entries, a start of 3 and exclusions {3, 0},
			// the result is 1.
			while (exclude.Contains(index))
			{
				++index;
				index %= entries.Count;
			}

			return index;
		}
	}
}
