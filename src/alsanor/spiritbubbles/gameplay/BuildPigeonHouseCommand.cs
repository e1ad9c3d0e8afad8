/*
 * Builds each configured pigeon house: it resolves the house's bubble references, links each
 * bubble back to its house, creates the house through the engine and adds it to the model. Once
 * all houses exist, the lowest one, if there is one, starts its pigeon idle animations.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using gameplay.config;
	using foundation;

	public class BuildPigeonHouseCommand : BaseCommand
	{
		[Inject]
		public IPigeonHouseEngine _pigeonHouseEngine { private get; set; }

		[Inject]
		public PigeonHouseModel _pigeonHouseModel { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			foreach (PigeonHouseConfig config in levelConfig.pigeonHouses)
			{
				var pigeonHouseData = new PigeonHouseData();

				// config.bubbles needs an entry for every position below Max, since each position
				// is read by index.
				for (int i = 0; i < (int) PigeonHouseBubblePosition.Max; i++)
				{
					int reference = config.bubbles[i];
					pigeonHouseData.SetBubble((PigeonHouseBubblePosition) i, SetupBubbleDataFromReference(reference,
						                                                                                      pigeonHouseData, referenceMap

					                         ));
				}

				pigeonHouseData.cameraScrollOffset = config.cameraScrollOffset;
				_pigeonHouseEngine.CreateHouse(pigeonHouseData, config.gridX, config.gridY);

				_pigeonHouseModel.pigeonHouses.Add(pigeonHouseData);
			}

			if (_pigeonHouseModel.LowestPigeonHouse != null)
			{
				_pigeonHouseEngine.ActivatePigeonIdleAnimations(_pigeonHouseModel.LowestPigeonHouse);
			}
		}

		/// <summary>
		/// A reference of -1 yields null for that slot. Any other reference must exist in
		/// createdBubbles, or the Dictionary indexer throws.
		/// </summary>
		private BubbleData SetupBubbleDataFromReference(int reference,
		                                                PigeonHouseData pigeonHouse,
		                                                LevelElementsReferenceMapping referenceMap)
		{
			BubbleData bubble = null;
			if (reference != -1)
			{
				bubble = referenceMap.createdBubbles[reference];
			}

			if (bubble != null)
			{
				bubble.pigeonHouse = pigeonHouse;
			}

			return bubble;
		}
	}
}
