/*
 * Creates each objective collectible at its grid position, adds its grid node to the level's node
 * list and registers both under the config id.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;
	using foundation;

	public class BuildObjectiveCollectiblesCommand : BaseCommand
	{
		[Inject]
		public LevelModel _levelModel { private get; set; }

		[Inject]
		public IObjectiveCollectibleEngine _objectiveCollectibleEngine { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			foreach (var collectibleConfig in levelConfig.objectiveCollectibles)
			{
				ObjectiveCollectibleData collectibleData = new ObjectiveCollectibleData();
				_levelModel.gridNodeList.Add(collectibleData.GridNodeData);

				_objectiveCollectibleEngine.CreateCollectible(
					collectibleData,
					collectibleConfig.gridX,
					collectibleConfig.gridY
				);

				// The node is registered in createdGridNodes as well, so ropes and balloons can
				// look collectibles up by id. An id that is already present is overwritten.
				referenceMap.createdCollectibles[collectibleConfig.id] = collectibleData;
				referenceMap.createdGridNodes[collectibleConfig.id] = collectibleData.GridNodeData;
			}
		}
	}
}
