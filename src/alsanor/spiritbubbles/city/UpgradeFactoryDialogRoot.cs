/*
 * Shows a factory's upgrade tiers and buys the next one. Configure gets the upgrade price and the
 * next tier index from CalculateFactoryUpgradeParametersCommand. It shows the factory name, sprite
 * and price, and configures each tier panel as purchased, current or locked, with that tier's
 * capacity. The upgrade button runs UpgradeFactoryCommand in a coroutine, guarded by _isUpgrading.
 * On success it plays a sound and closes with an upgraded result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using alsanor.spiritbubbles.city.config;
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;


namespace alsanor.spiritbubbles.city
{
	public class UpgradeFactoryDialogRoot : BaseBuildDialogRoot
	{
		public Button closeButton;
		public TextMeshProUGUI nameLabel;
		public Image factoryIcon;

		public List<UpgradeFactoryTierPanel> tierPanels;

		public Button upgradeButton;
		public TextMeshProUGUI upgradeButtonLabel;
		public Image upgradeButtonCoinIcon;

		private NodePath _nodePath;
		/// <summary>
		/// Stops a second upgrade while one is running. After a success it stays true; after a
		/// failure it resets so the button works again.
		/// </summary>
		private bool _isUpgrading;

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public CityModel _cityModel { private get; set; }

		[Inject]
		public IResourceDescriptionConfig _resourceDescriptions { private get; set; }

		[Inject]
		public ICoinsShopDescriptionsConfig _coinsShopDescriptions { private get; set; }

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			upgradeButton.AddClickListener(HandleUpgradeButtonClicked);
		}

		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;
			FactoryUpgradeParameters factoryUpgradeParameters = _commandFactory.Get<CalculateFactoryUpgradeParametersCommand>()
																			   .Execute(nodePath);

			Resource.Type factoryResourceType = _cityModel.GetFactoryResourceType(nodePath);

			nameLabel.text = LocalizationHelpers.GetFactoryName(factoryResourceType);
			factoryIcon.sprite = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);

			upgradeButtonLabel.text = L.FormatNumber(factoryUpgradeParameters.upgradePrice);
			upgradeButtonCoinIcon.sprite = _coinsShopDescriptions.GetIcon();

			for (int tierPanelIndex = 0; tierPanelIndex < tierPanels.Count; tierPanelIndex++)
			{
				var tierData = new UpgradeFactoryTierPanel.Data();
				// With nextTierIndex 2 and four panels, panels 0 and 1 are purchased, panel 2 is
				// the one on offer, and panel 3 is locked.
				tierData.isLocked = tierPanelIndex > factoryUpgradeParameters.nextTierIndex;
				tierData.isPurchased = tierPanelIndex < factoryUpgradeParameters.nextTierIndex;
				tierData.resourceDescription = _resourceDescriptions.GetDescriptionForType(factoryResourceType);
				tierData.capacity = _cityModel.GetFactoryUpgradeTier(tierPanelIndex, factoryResourceType).capacity;
				// Tier numbers shown to the player start at 1, so panel index 0 is tier 1.
				tierData.tier = tierPanelIndex + 1;

				UpgradeFactoryTierPanel currentPanel = tierPanels[tierPanelIndex];
				currentPanel.Configure(tierData);
			}
		}

		private void HandleUpgradeButtonClicked()
		{
			if (_isUpgrading)
			{
				return;
			}
			_isUpgrading = true;
			StartCoroutine(UpgradeRoutine());
		}

		private IEnumerator UpgradeRoutine()
		{
			var upgradeFactoryCommand = _commandFactory.Get<UpgradeFactoryCommand>();
			yield return upgradeFactoryCommand.ExecuteAsync(_nodePath);
			_isUpgrading = upgradeFactoryCommand.WasSuccessful;

			if (upgradeFactoryCommand.WasSuccessful)
			{
				_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_SUCCESFULL);
				Dismiss(BuildResult.Upgraded());
			}
		}
	}
}
