/*
 * Builds hinge data for a bubble: it links the hinge and bubble both ways, records the hinge in
 * the level model, then asks the hinges engine to spawn its view.
 */
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class BuildHingeForBubbleCommand : BaseCommand
	{
		[Inject]
		public LevelModel _levelModel { private get; set; }

		[Inject]
		public IHingesEngine _hingesEngine { private get; set; }

		public void Execute(HingeType hingeType, BubbleData bubbleData)
		{
			// HingeType.None means the bubble gets no hinge, so nothing is created or registered.
			if (hingeType != HingeType.None)
			{
				var hingeData = new HingeData
				{
					hingeType = hingeType,
					connectedBubble = bubbleData
				};

				bubbleData.hinge = hingeData;
				_levelModel.hingeDataList.Add(hingeData);

				_hingesEngine.Create(hingeData);
			}
		}
	}
}
