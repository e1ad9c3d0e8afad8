/*
 * Authored scene component listing the gizmos and assets that the button builder consumes before
 * destroying it. It also serves factory progress bar icons from an injected resource description
 * config.
 */
using UnityEngine;
using System.Collections.Generic;

using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
	[SelectionBase]
	public class BuildingNodeSetupBehaviour : MonoBehaviour
	{
		public string branchName;
		public int level;
		public SpriteRenderer buildingRenderer;
		public Sprite usedBuildingSprite;

		public List<BuildingElementGizmo> gizmos = new List<BuildingElementGizmo>();
		public List<BuildingElementAsset> assets = new List<BuildingElementAsset>();

		private IResourceDescriptionConfig _resourceDescriptionConfig;

		public void SetResourceDescriptionConfig(IResourceDescriptionConfig config)
		{
			_resourceDescriptionConfig = config;
		}

		/// <summary>
		/// SetResourceDescriptionConfig must have been called first. Throws a UnityException when
		/// the resource's description has no progress bar icon.
		/// </summary>
		public Sprite GetFactoryProgressBarIcon(Resource.Type resourceType)
		{
			Sprite result = _resourceDescriptionConfig.GetDescriptionForType(resourceType).factoryProgressBarIcon;
			if (result == null)
			{
				throw new UnityException("Icon is missing for type " + resourceType);
			}
			return result;
		}
	}
}
