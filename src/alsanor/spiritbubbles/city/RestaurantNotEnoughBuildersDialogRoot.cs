/*
 * Modal dialog telling the player a restaurant node still lacks builders. Configure takes the node
 * and the builder type from its caller and draws the building through the construction texture
 * helper. It then hands the beaver counter panel the collected and needed builder counts, the
 * builder description and the node's builder-dependent data.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
	public class RestaurantNotEnoughBuildersDialogRoot : AnimatedModalSceneRoot
	{
		public Button closeButton;
		public RawImage buildingIconRaw;
		public BuildingConstructionTextureHelper buildingConstructionTextureHelper;

		public BeaverCounterPanel beaverCounterPanel;

		[Inject]
		public CityModel _cityModel { private get; set; }

		[Inject]
		public IBuilderDescriptionsConfig _builderDescriptionsConfig { private get; set; }

		[Inject]
		public IBuildingSpriteHelper _buildingSpriteHelper { private get; set; }

		public override void OnPostConstruct()
		{
			// The close button is the only listener wired here, and it dismisses the dialog
			// directly.
			closeButton.AddClickListener(Dismiss);

			//hide icon until texture is shown
			buildingIconRaw.color = Color.clear;
		}

		public void Configure(NodePath nodePath, BuildingType builderType)
		{
			var builderDependentNode = _cityModel.GetBuildersDependentNodeAt(nodePath);

			var buildingSprite = _buildingSpriteHelper.GetSprite(nodePath, _cityModel);

			buildingConstructionTextureHelper.ApplyToRawImage(buildingIconRaw, buildingSprite);

			var builderCounterAmount = _cityModel.GetAmountOfBuildersCollectedForBuilding(nodePath);
			var builderNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);

			var builderConfig = _builderDescriptionsConfig.GetDescriptionForType(builderType);

			beaverCounterPanel.Configure(builderCounterAmount, builderNeeded, builderConfig, builderDependentNode);
		}
	}
}
