/*
 * Shows a trader node's deal, what it asks for and what it gives, and carries out the trade.
 * Configure reads the node's trader config and fills the request list with resources, passing the
 * missing types along, plus a coin entry. It fills the reward list with resources, boosts and
 * coins, and sizes the panels from the longer list. Trading is enabled only when the city has the
 * resources and the user has the coins. A click runs ProcessTraderDealCommand, plays a sound on
 * success, and closes with the command's coins, resources and boosts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
	public class TraderDialogRoot : BaseBuildDialogRoot
	{
		private NodePath _nodePath;

		public Button closeButton;
		public Button tradeButton;
		public ResourceListPanel requestResourceList;
		public ResourceListPanel rewardsResourceList;
		public RectTransform[] leftPanels;
		public RectTransform[] rightPanels;

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public CityModel _cityModel { private get; set; }
		[Inject]
		public IResourceDescriptionConfig _resourceDescriptions { private get; set; }

		[Inject]
		public ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig{ private get; set; }

		[Inject]
		public IBoostDescriptionConfig _boostDescriptionConfig { private get; set; }

		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			tradeButton.AddClickListener(HandleClaimButtonClicked);
		}

		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;
			var traderNodeConfig = _cityModel.cityConfig.GetTraderNodeConfig(_nodePath);

			var resourceRequest = traderNodeConfig.GetResourceRequest();
			var coinsRequest = traderNodeConfig.coinsRequest;

			var resourceRewards = traderNodeConfig.GetResourceReward();
			var coinsReward = traderNodeConfig.coinsReward;

			var boostReward = traderNodeConfig.boostRewards;


			var cityResources = _cityModel.GetResources();
			var hasEnoughResources = cityResources.ContainsResourceCollection(resourceRequest);

			var missingResources = cityResources.GetMissingResources(resourceRequest);
			var highlightedResourceTypes = missingResources.GetResources().ConvertAll(resource => resource.type);
			var userCoins = _userDataModel.GetInventory().GetCoins();

			// A coin request of 0 always passes, since any coin count is at least 0.
			var hasEnoughCoins = userCoins >= coinsRequest;

			int requestResourceCount = resourceRequest.Count;
			requestResourceList.UpdateWithResources(resourceRequest, _resourceDescriptions,false, highlightedResourceTypes);
			if (coinsRequest > 0)
			{
				// Passes !hasEnoughCoins where the other list calls pass false, so the coin
				// entry's flag is set exactly when the user's coins fall short. The count grows by
				// one because coins take a row.
				requestResourceList.PrependCoins(coinsRequest, _coinsShopDescriptionsConfig, !hasEnoughCoins);
				requestResourceCount++;
			}

			int rewardResourceCount = resourceRewards.Count;
			// Boosts sit in the same reward list, so each one adds to its row count.
			rewardResourceCount += boostReward.Count ;

			rewardsResourceList.UpdateWithResources(resourceRewards, _resourceDescriptions,false);
			rewardsResourceList.UpdateWithBoosts(traderNodeConfig.boostRewards, _boostDescriptionConfig);

			if (coinsReward>0)
			{
				rewardsResourceList.PrependCoins(coinsReward, _coinsShopDescriptionsConfig,false);
				rewardResourceCount++;
			}

			UpdatePanels(requestResourceCount, rewardResourceCount);
			tradeButton.interactable = hasEnoughResources && hasEnoughCoins;
		}

		private void UpdatePanels(int requestResourceCount , int rewardResourceCount)
		{
			foreach (var leftPanel in leftPanels)
			{
				leftPanel.gameObject.SetActive(false);
			}
			foreach (var rightPanels in rightPanels)
			{
				rightPanels.gameObject.SetActive(false);
			}

			// Shows one left panel and one right panel, sized for the longer list. For example, 2
			// resources plus coins asked (3) against 1 resource and 1 boost given (2) picks index
			// 2. Empty lists clamp to index 0, and long ones clamp to the last index both arrays
			// share.
			var maxRowCount = Math.Max(requestResourceCount, rewardResourceCount);
			var chosenIndex = maxRowCount - 1;
			chosenIndex = Mathf.Clamp(chosenIndex, 0, Mathf.Min(leftPanels.Length,rightPanels.Length)-1);
			leftPanels[chosenIndex].gameObject.SetActive(true);
			rightPanels[chosenIndex].gameObject.SetActive(true);
		}

		private void HandleClaimButtonClicked()
		{
			tradeButton.interactable = false;
			StartCoroutine(ClaimRoutine());
		}

		private IEnumerator ClaimRoutine()
		{
			var command = _commandFactory.Get<ProcessTraderDealCommand>();
			yield return command.ExecuteAsync(_nodePath);
			if (command.WasSuccessful)
			{
				_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.TRADER_SUCCESFULL_TRADE);
			}
			Dismiss(BuildResult.Built(command.netCoins, command.netResources,command.boosts));
		}
	}
}
