/*
 * Shows what a restaurant node pays out and claims it. Configure looks up the node's restaurant
 * config and shows the building name and sprite. It lists the resource rewards and puts a coin
 * entry in front when the coin reward is positive. The claim button runs
 * ClaimRestaurantRewardsCommand in a coroutine, then closes the dialog with the command's net
 * coins and resources.
 */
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
	public class BuildRestaurantDialogRoot : BaseBuildDialogRoot
	{
		private NodePath _nodePath;

		public Button closeButton;
		public TextMeshProUGUI nameLabel;
		public Image restaurantIcon;
		public ResourceListPanel resourceList;

		public Button claimButton;

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public CityModel _cityModel { private get; set; }
		[Inject]
		public IResourceDescriptionConfig _resourceDescriptions { private get; set; }

		[Inject]
		public ICoinsShopDescriptionsConfig _coinsShopDescriptions{ private get; set; }

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			claimButton.AddClickListener(HandleClaimButtonClicked);
		}

		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;
			var restaurantNodeConfig = _cityModel.cityConfig.GetRestaurantNodeConfig(_nodePath);
			nameLabel.text = LocalizationHelpers.GetBuildingName(_cityModel, _nodePath);
			restaurantIcon.sprite = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);
			var resourcesToShow = restaurantNodeConfig.GetResourceRewards();
			resourceList.UpdateWithResources(resourcesToShow, _resourceDescriptions,false);
			var coms = restaurantNodeConfig.coinsReward;

			// Coins appear only when the reward is above zero, so a restaurant paying 0 coins
			// shows just its resources.
			if (coms > 0)
			{
				resourceList.PrependCoins(coms, _coinsShopDescriptions,false);
			}
		}
		private void HandleClaimButtonClicked()
		{
			// Turned off before the coroutine starts so repeated clicks can't claim twice. The
			// dialog closes afterwards rather than turning it back on.
			claimButton.interactable = false;
			StartCoroutine(ClaimRoutine());
		}

		private IEnumerator ClaimRoutine()
		{
			var command = _commandFactory.Get<ClaimRestaurantRewardsCommand>();
			yield return command.ExecuteAsync(_nodePath);
			Dismiss(BuildResult.Built(command.netCoins, command.netResources));
		}
	}
}
