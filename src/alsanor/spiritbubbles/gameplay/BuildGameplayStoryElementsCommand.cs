/*
 * Creates one data object per story element in the level config, keyed in the reference map by the
 * element's config id. The engine then builds each element from that data and its config.
 */
namespace alsanor.spiritbubbles.gameplay
{
	using strange.extensions.command.impl;
	using alsanor.spiritbubbles.foundation;
	using alsanor.spiritbubbles.gameplay.config;

	public class BuildGameplayStoryElementsCommand : BaseCommand
	{
		[Inject]
		public IGameplayStoryElementEngine _gameplayStoryElementEngine { private get; set; }

		public void Execute(LevelConfig levelConfig, LevelElementsReferenceMapping referenceMap)
		{
			foreach (var gameplayStoryElement in levelConfig.storyElements)
			{
				var elementData = new GameplayStoryElementData()
				{
					elementType = gameplayStoryElement.elementType
				};
				// A repeated id replaces the earlier map entry, but the engine still creates both
				// elements.
				referenceMap.createdStoryElements[gameplayStoryElement.id] = elementData;
				_gameplayStoryElementEngine.CreateStoryElement(elementData, gameplayStoryElement);
			}
		}
	}
}
