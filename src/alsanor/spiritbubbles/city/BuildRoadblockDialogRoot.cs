/*
 * Shows how many builders a roadblock node has collected against how many it needs, and lets the
 * player build once enough are in. Configure reads the builder type and both counts from the city
 * model. It fills the name, an "x of y" counter, a construction-style icon and the beaver counter
 * panel. The build button is enabled only when collected reaches needed. A click runs
 * BuildRoadblockCommand in a coroutine and closes the dialog with its net result.
 */
using System.Collections;
using System.Collections.Generic;
using Substance.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;
using Trampoline.i18n;

namespace alsanor.spiritbubbles.city
{
	public class BuildRoadblockDialogRoot : BaseBuildDialogRoot
	{
		public Button closeButton;
		public TextMeshProUGUI nameLabel;
		public RawImage monumentIconRaw;
		public TextMeshProUGUI counterLabel;
		public TextMeshProUGUI buildersLocationLabel;
		public Button buildButton;

		public BuildingConstructionTextureHelper buildingConstructionTextureHelper;

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public CityModel _cityModel { private get; set; }

		[Inject]
		public IBuilderDescriptionsConfig _builderDescriptionsConfig { private get; set; }

		public List<GameObject> readyToBuildObjects;

		public BeaverCounterPanel beaverCounterPanel;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			buildButton.AddClickListener(HandleBuildButtonClicked);

			//hide icon until texture is shown
			monumentIconRaw.color = Color.clear;
		}

		private NodePath _nodePath;

		public override void Configure(NodePath nodePath)
		{
			// Uses the parameter rather than _nodePath, which is assigned just after. The builder
			// type selects the description handed to the counter panel.
			BuildingType type = _cityModel.GetBuilderDependentConfig(nodePath).GetBuilderType();

			_nodePath = nodePath;
			var roadblockNodeConfig = _cityModel.cityConfig.GetRoadblockNodeConfig(_nodePath);
			var builderCounterAmount = _cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath);
			var builderNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
			nameLabel.text = LocalizationHelpers.GetBuildingName(_cityModel, nodePath);
			// Fills the localized "x of y" text with the collected count first and the needed
			// count second, for example 3 and 5.
			counterLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, builderCounterAmount, builderNeeded);

			var buildingSprite = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);
			buildingConstructionTextureHelper.ApplyToRawImage(monumentIconRaw, buildingSprite);

			var builderConfig = _builderDescriptionsConfig.GetDescriptionForType(type);

			beaverCounterPanel.Configure(builderCounterAmount, builderNeeded, builderConfig, roadblockNodeConfig);

			// Collected meeting or passing needed unlocks building. At 3 of 5 the button stays off
			// and the ready objects stay hidden; at 5 of 5 both turn on.
			var hasEnoughStuffToBuild = builderCounterAmount >= builderNeeded;
			buildButton.interactable = hasEnoughStuffToBuild;

			foreach (var readyToBuildObject in readyToBuildObjects)
			{
				readyToBuildObject.SetActive(hasEnoughStuffToBuild);
			}
		}

		private void HandleBuildButtonClicked()
		{
			// Disabled before the command starts so only one build coroutine runs. The dialog is
			// dismissed when that coroutine finishes.
			buildButton.interactable = false;
			StartCoroutine(BuildRoutine());
		}

		private IEnumerator BuildRoutine()
		{
			var command = _commandFactory.Get<BuildRoadblockCommand>();
			yield return command.ExecuteAsync(_nodePath);
			Dismiss(BuildResult.Built(command.netCoins, command.netResources));
		}
	}
}
