/*
 * Shows what it costs to build a monument at one city node and runs the build. Configure reads the
 * node's monument config and the city's resources. It fills in the name, a construction-style icon
 * and the cost list. Building is enabled only when the city holds the full cost. A click runs
 * BuildMonumentCommand in a coroutine and then closes the dialog with the command's net result.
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

namespace alsanor.spiritbubbles.city
{
	public class BuildMonumentDialogRoot : BaseBuildDialogRoot
	{
		public Button closeButton;
		public TextMeshProUGUI nameLabel;
		public RawImage monumentIconRaw;

		public Button buildButton;

		public BuildingConstructionTextureHelper buildingConstructionTextureHelper;

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		[Inject]
		public CityModel _cityModel { private get; set; }
		[Inject]
		public IResourceDescriptionConfig _resourceDescriptions { private get; set; }

		[UnityEngine.Header("Build")]
		public GameObject buildPanel;
		public ResourceListPanel buildPanelResourceList;
		public List<GameObject> readyToBuildObjects;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			buildButton.AddClickListener(HandleBuildButtonClicked);

			//hide icon until texture is shown
			monumentIconRaw.color = Color.clear;
		}

		/// <summary>
		/// Set by Configure and read later by BuildRoutine, so Configure must run before the build
		/// button acts on the intended node.
		/// </summary>
		private NodePath _nodePath;
		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;
			var monumentNodeConfig = _cityModel.cityConfig.GetMonumentNodeConfig(_nodePath);

			nameLabel.text = LocalizationHelpers.GetBuildingName(_cityModel, _nodePath);
			var buildingSprite = _buildingSpriteHelper.GetSprite(_nodePath, _cityModel);
			buildingConstructionTextureHelper.ApplyToRawImage(monumentIconRaw, buildingSprite);

			var monumentCost = monumentNodeConfig.GetBuildPrice();
			var cityResources = _cityModel.GetResources();
			var hasEnoughResources = cityResources.ContainsResourceCollection(monumentCost);

			var missingResources = cityResources.GetMissingResources(monumentCost);
			// Reduces the missing resources to just their types for the cost list. For example, a
			// cost of 5 wood and 2 stone against a stock of 3 wood and 4 stone leaves only wood.
			var highlightedResourceTypes = missingResources.GetResources().ConvertAll(resource => resource.type);
			buildPanelResourceList.UpdateWithResources(monumentCost, _resourceDescriptions,false, highlightedResourceTypes);
			buildButton.interactable = hasEnoughResources;

			foreach (var readyToBuildObject in readyToBuildObjects)
			{
				readyToBuildObject.SetActive(hasEnoughResources);
			}
		}

		private void HandleBuildButtonClicked()
		{
			// Disabled at once so a second click can't start another build coroutine while the
			// command is still running. It is not re-enabled because the dialog closes when the
			// routine ends.
			buildButton.interactable = false;
			StartCoroutine(BuildRoutine());
		}

		private IEnumerator BuildRoutine()
		{
			var command = _commandFactory.Get<BuildMonumentCommand>();
			yield return command.ExecuteAsync(_nodePath);
			// Closes once the command has finished, passing on its net coins and resources through
			// BuildResult.Built.
			Dismiss(BuildResult.Built(command.netCoins, command.netResources));
		}
	}
}
