/*
 * Lets the player pick which resource a new factory at a node will produce, then builds it.
 * Configure matches the node's resource options to the item slots already placed. Each used slot
 * gets icons and the tier-0 coin price, and the remaining slots are hidden. Configure also
 * subscribes to each item's build signal. A chosen type runs BuildFactoryCommand in a coroutine,
 * guarded by _isBuilding, and the dialog closes only if the build succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;
using Trampoline.i18n;

namespace alsanor.spiritbubbles.city
{
	public class SelectFactoryTypeDialogRoot : BaseBuildDialogRoot
	{

		public Button closeButton;
		public TextMeshProUGUI nameLabel;

		private NodePath _nodePath;
		/// <summary>
		/// Blocks a second build while one is running. It stays true after a success and returns to
		/// false after a failure, so the player can try again.
		/// </summary>
		private bool _isBuilding;

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public CityModel _cityModel { private get; set; }

		[Inject]
		public IResourceDescriptionConfig _resourceDescriptions { private get; set; }

		[Inject]
		public IFactoryDescriptionConfig _factoryDescriptions { private get; set; }

		public List<SelectableFactoryItem> selectableFactoryItems = new List<SelectableFactoryItem>();

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
		}

		

		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;

			var factoryNodeConfig = _cityModel.cityConfig.GetFactoryNodeConfig(_nodePath);

			for (int i = 0; i < selectableFactoryItems.Count; i++)
			{

				// Slots beyond the option count are hidden, so 4 slots and 3 options show the
				// first three. Options beyond the slot count get no slot.
				if (i < factoryNodeConfig.resourceOptions.Count)
				{
					var factoryItem = selectableFactoryItems[i];
					factoryItem.gameObject.SetActive(true);

					Resource.Type type = factoryNodeConfig.resourceOptions[i];
					var resourceIcon = _resourceDescriptions.GetDescriptionForType(type).icon;
					var factoryIcon = _factoryDescriptions.GetDescriptionForType(type).buildingSprite;
					// The price shown is the coin price of upgrade tier 0 for that resource.
					var price = _cityModel.GetFactoryUpgradeTier(0, type).priceCoins;

					factoryItem.Configure(price, resourceIcon, factoryIcon, type);
					factoryItem.onBuildSignal.AddListener(HandleBuildButtonClicked);
				}
				else
				{
					selectableFactoryItems[i].gameObject.SetActive(false);
				}


			}

			nameLabel.text = L.Format(LocaKeys.CITY_chose_your_factory);
		}

		private void HandleBuildButtonClicked(Resource.Type type)
		{
			if (_isBuilding)
			{
				return;
			}
			_isBuilding = true;
			StartCoroutine(BuildRoutine(type));
		}

		private IEnumerator BuildRoutine(Resource.Type type)
		{
			var buildFactoryCommand = _commandFactory.Get<BuildFactoryCommand>();
			buildFactoryCommand.Configure(type, true);
			yield return buildFactoryCommand.ExecuteAsync(_nodePath);
			_isBuilding = buildFactoryCommand.WasSuccessful;
			if (buildFactoryCommand.WasSuccessful)
			{
				Dismiss(BuildResult.Built(buildFactoryCommand.netCoins, buildFactoryCommand.netResources));
			}
		}

	}
}
