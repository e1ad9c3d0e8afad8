/*
 * Turns an authored setup object into a working building button. It adds the button subtype
 * matching the building type and replaces each gizmo with a prefab instance. Those instances and
 * the pre-placed assets go into one type-to-object map. It then adds click buttons, including an
 * upgrade button for factories, and passes everything to Setup. Finally it destroys the gizmos and
 * the setup behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.city
{
	public static class BuildingNodeButtonBuilder
	{
		public struct Data
		{
			public BuildingType type;
			public NodePath path;
			public BuildingNodeSetupBehaviour setupBehaviour;
			public BuildingElementsConfig buildingElementsConfig;
			public BuildingInfoLabel buildingInfoLabelPrefab;
		}

		public static BaseBuildingNodeButton Build(Data data)
		{
			GameObject gameObject = data.setupBehaviour.gameObject;

			BaseBuildingNodeButton buildingButton = AddBuildingComponentForType(gameObject, data.type);

			// Must run before the upgrade button setup, which reads the progress bar from this
			// map.
			Dictionary<BuildingElementType, GameObject> buildingElements = PrepareBuildingElements(data);

			Collider2DButton upgradeButton = SetupFactoryUpgradeButton(data, buildingElements);
			Collider2DButton button = AddCollider2DButton(gameObject, data.setupBehaviour.buildingRenderer);

			var setupData = new BaseBuildingNodeButton.SetupData
			{
				buildingRenderer = data.setupBehaviour.buildingRenderer,
				button = button,
				upgradeButton = upgradeButton,
				path = data.path,
				type = data.type,
				buildingElements = buildingElements,
				usedBuildingSprite = data.setupBehaviour.usedBuildingSprite,
				buildingInfoLabelPrefab = data.buildingInfoLabelPrefab
			};
			buildingButton.Setup(setupData);

			// Cleanup comes last because every earlier step reads the setup behaviour's fields and
			// gizmos; Unity defers Object.Destroy until the end of the frame.
			Cleanup(data.setupBehaviour);

			return buildingButton;
		}

		private static BaseBuildingNodeButton AddBuildingComponentForType(GameObject gameObject, BuildingType buildingType)
		{
			BaseBuildingNodeButton buildingButton = null;

			switch (buildingType)
			{
				case BuildingType.Monument:
					buildingButton = gameObject.AddComponent<MonumentNodeButton>();
					break;
				case BuildingType.Restaurant:
					buildingButton = gameObject.AddComponent<RestaurantNodeButton>();
					break;
				case BuildingType.Trader:
					buildingButton = gameObject.AddComponent<TraderNodeButton>();
					break;
				case BuildingType.Roadblock:
					buildingButton = gameObject.AddComponent<RoadblockNodeButton>();
					break;
				case BuildingType.Factory:
					buildingButton = gameObject.AddComponent<FactoryNodeButton>();
					break;
				default:
					throw new UnityEngine.UnityException("Unknown buidling type: " + buildingType);
			}

			return buildingButton;
		}

		/// <summary>
		/// Each gizmo is replaced by a prefab instance under the same parent at the same world
		/// position, then each authored asset is added as it is. Dictionary.Add throws when two
		/// entries share a type.
		/// </summary>
		private static Dictionary<BuildingElementType, GameObject> PrepareBuildingElements(Data data)
		{
			var buildingElements = new Dictionary<BuildingElementType, GameObject>();

			foreach (var gizmo in data.setupBehaviour.gizmos)
			{
				GameObject prefab = data.buildingElementsConfig.GetEntryForType(gizmo.type).prefab;
				GameObject instance = Object.Instantiate(prefab);
				// align the new element with its gizmo
				instance.transform.SetParent(gizmo.transform.parent);
				instance.transform.position = gizmo.transform.position;
				// remember it and remove the gizmo
				buildingElements.Add(gizmo.type, instance);
				// Removes only the gizmo component; its GameObject is destroyed later in Cleanup.
				Object.Destroy(gizmo);
			}

			foreach (var component in data.setupBehaviour.assets)
			{
				buildingElements.Add(component.type, component.asset);
			}

			return buildingElements;
		}

		/// <summary>
		/// Only factories get an upgrade button, built on the progress bar's upgrade renderer. A
		/// factory without a ResourceProgressBar element makes the indexer throw
		/// KeyNotFoundException. Other types return null.
		/// </summary>
		private static Collider2DButton SetupFactoryUpgradeButton(Data data, Dictionary<BuildingElementType, GameObject> buildingElements)
		{
			Collider2DButton upgradeButton = null;

			if (data.type == BuildingType.Factory)
			{
				var resourceBar = buildingElements[BuildingElementType.ResourceProgressBar].GetComponent<ResourceProgressBar>();

				var buttonRenderer = resourceBar.upgradeButtonRenderer;

				upgradeButton = AddCollider2DButton(buttonRenderer.gameObject, buttonRenderer);
			}

			return upgradeButton;
		}

		/// <summary>
		/// Adds the click component to the object and uses the renderer's current sprite as the
		/// button's normal sprite.
		/// </summary>
		private static Collider2DButton AddCollider2DButton(GameObject buttonGameObject, SpriteRenderer renderer)
		{
			var button = buttonGameObject.AddComponent<Collider2DButton>();
			button.targetGraphic = renderer;
			button.normalSprite = renderer.sprite;
			return button;
		}

		private static void Cleanup(BuildingNodeSetupBehaviour setupBehaviour)
		{
			foreach (var gizmo in setupBehaviour.gizmos)
			{
				Object.Destroy(gizmo.gameObject);
			}

			Object.Destroy(setupBehaviour);
		}
	}
}
