/*
 * Creates every grid bubble in the level config. Each bubble's color group is drawn from the
 * level's group probabilities, limited by the bubble's mask, and turned into a color through the
 * bubble color model. The bubble is then registered in the level model and the reference map and
 * given its hinge. Groups must already have colors assigned before this runs.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using strange.extensions.command.impl;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class BuildGridBubblesCommand : BaseCommand
	{
		[Inject]
		public LevelModel _levelModel { private get; set; }

		[Inject]
		public BubbleColorModel _bubbleColorModel { private get; set; }

		[Inject]
		public IBubblesEngine _bubblesEngine { private get; set; }

		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			var bubbleCount = levelConfig.bubbles.Count;

			for (int i = 0; i < bubbleCount; i++)
			{
				var bubbleConfig = levelConfig.bubbles[i];

				// Each bubble gets mapped to a color
				var colorGroup = (ColorGroup)RandomIndexGenerator.GetIndex(levelConfig.levelColorGroupProbabilties, bubbleConfig.colorGroupsMask);

				// Create bubble, its data and add the behaviour
				BubbleData createdBubble = BuildBubble(bubbleConfig, colorGroup);

				// Each mapped object in the editor is registered so that we can reference it later.
				referenceMap.createdBubbles[i] = createdBubble;
				// Both maps are keyed by the bubble's index in the config list, while iron bubbles
				// use their config id in the same node map.
				referenceMap.createdGridNodes[i] = createdBubble.GridNodeData;
				// The hinge command runs for each bubble after it is registered and receives the
				// created bubble data.
				_commandFactory.Get<BuildHingeForBubbleCommand>().Execute(bubbleConfig.hinge.type, createdBubble);
			}
		}

		private BubbleData BuildBubble(BubbleConfig bubbleConfig, ColorGroup group)
		{
			var bubble = new BubbleData();
			BubbleColor color = _bubbleColorModel.groupToColorMap[group];
			
			bubble.color = color;
			bubble.GridNodeData.isWeakConnecting = bubbleConfig.isWeakConnecting;
			bubble.state = BubbleState.Grid;

			_levelModel.gridNodeList.Add(bubble.GridNodeData);
			_bubblesEngine.CreateBubble(new BubblesEngine.GridBubbleVO()
			{
				bubble = bubble,
				gridX = bubbleConfig.gridX,
				gridY = bubbleConfig.gridY
			});

			return bubble;
		}
	}
}
