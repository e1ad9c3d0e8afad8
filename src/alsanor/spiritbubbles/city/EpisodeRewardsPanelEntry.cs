/*
 * Draws one tier row of the rewards panel. It activates itself and shows the status panel that
 * matches the state. It then sets the builder icon, the coin label and the daily challenge item
 * icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
	public class EpisodeRewardsPanelEntry : MonoBehaviour
	{
		public enum State
		{
			PassedBeaten,
			CurrentNotBeaten,
			CurrentBeaten,
			Locked
		}

		/// <summary>
		/// Holds everything Configure needs, built per tier by the panel, including the description
		/// assets used for sprite lookups.
		/// </summary>
		public struct Data
		{
			public int tier;
			public LevelTierRewards rewards;
			public BuilderTierConfig builderReward;
			public State state;
			public bool isFirst;
			public bool isInDailyChallenge;
			public int dailyChallengeItemIndex;
			public BuilderDescriptionsConfig builderDescriptions;
			public CoinsShopDescriptionsConfig coinDescriptions;
			public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptions;
		}

		public TextMeshProUGUI coinsLabel;
		public Image builderIcon;
		public Image dailyChallengeItemIcon;
		public GameObject completedTierPanel;
		public GameObject playThisTierPanel;
		public GameObject lockedTierPanel;

		public void Configure(Data data)
		{
			gameObject.SetActive(true);

			// Each status panel is optional and a missing one is skipped; PassedBeaten and
			// CurrentBeaten share the completed panel.
			if (completedTierPanel)
			{
                completedTierPanel.SetActive(data.state == State.PassedBeaten || data.state == State.CurrentBeaten);
			}

			if (playThisTierPanel)
			{
				playThisTierPanel.SetActive(data.state == State.CurrentNotBeaten);
			}

			if (lockedTierPanel)
			{
				lockedTierPanel.SetActive(data.state == State.Locked);
			}

			ConfigureRewardsIconsAndLabel(data);
		}

		void ConfigureRewardsIconsAndLabel(Data data)
		{
			// Builders that are about to be granted.
			var showBuilderReward =
				data.builderReward != null && (
					data.state == State.CurrentNotBeaten || data.state == State.Locked);

			// Beaten tiers hide the builder icon even when the tier has a builder.
			builderIcon.gameObject.SetActive(showBuilderReward);
			if (showBuilderReward)
			{
				// The lookup returns null for an unlisted type, so the building type must be in
				// the builder config.
				builderIcon.sprite =
					data.builderDescriptions.GetDescriptionForType(data.builderReward.type).pedestalIcon;
			}

			// Coins
			coinsLabel.text = L.FormatNumber(data.rewards.coins);
			// The item icon appears only on the current tier's row and only in a daily challenge;
			// an index past the end falls back to entry 0.
			if ((data.state == State.CurrentBeaten || data.state == State.CurrentNotBeaten) && data.isInDailyChallenge)
			{
				dailyChallengeItemIcon.gameObject.SetActive(true);
				dailyChallengeItemIcon.sprite =
					data.dailyChallengeItemDescriptions.GetDescriptionByIndex(data.dailyChallengeItemIndex).startGameplayIcon;
			}
			else
			{
				dailyChallengeItemIcon.gameObject.SetActive(false);
			}

		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
