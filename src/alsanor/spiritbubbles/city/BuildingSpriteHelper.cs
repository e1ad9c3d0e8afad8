/*
 * Returns the sprite the city background draws for a node. It resolves the node's branch to a
 * branch name, finds that branch level's setup behaviour in the CityBackgroundRoot instance, and
 * reads its building renderer's sprite.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.city.config;

namespace alsanor.spiritbubbles.city
{
	public class BuildingSpriteHelper : IBuildingSpriteHelper
	{
		public Sprite GetSprite(NodePath nodePath, CityModel cityModel)
		{
			var cityBackgroundRoot = SceneRoot.GetInstance<CityBackgroundRoot>();
			var branchRootConfig = cityModel.GetBranchRootConfig(nodePath.branch);
			var nodeSetupBehaviour = cityBackgroundRoot.GetBuildingSetupBehaviour(branchRootConfig.branchName, nodePath.level);
			var buildingSprite = nodeSetupBehaviour.buildingRenderer.sprite;
			return buildingSprite;
		}
	}
}
