/*
 * Creates each iron bubble through the engine at its grid cell, adds its grid node to the level
 * model, and registers that node in the reference map.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using strange.extensions.command.impl;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class BuildIronBubblesCommand : BaseCommand
	{
		[Inject]
		public IIronBubbleEngine _ironBubbleEngine { private get; set; }

		[Inject]
		public LevelModel _levelModel { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			foreach (IronBubbleConfig config in levelConfig.ironBubbles)
			{
				IronBubbleData ironBubbleData = CreateDataFromConfig(config);
				_ironBubbleEngine.CreateIronBubble(ironBubbleData, config.gridX, config.gridY);
				_levelModel.gridNodeList.Add(ironBubbleData.GridNodeData);

				// This is keyed by config.id, while grid bubbles use their list index in the same
				// map, so the two kinds of key must not collide.
				referenceMap.createdGridNodes[config.id] = ironBubbleData.GridNodeData;
			}
		}

		private IronBubbleData CreateDataFromConfig(IronBubbleConfig config)
		{
			var ironBubbleData = new IronBubbleData();
			ironBubbleData.GridNodeData.isWeakConnecting = config.isWeakConnecting;
			return ironBubbleData;
		}
	}
}
