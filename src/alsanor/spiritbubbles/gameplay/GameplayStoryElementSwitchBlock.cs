/*
 * Lets a logic switch show or hide a fixed set of gameplay story elements. Setup resolves each
 * referenced id against the story elements already created and keeps them in order. The on-hook
 * shows each one through the story element engine, and the off-hook hides each one.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayStoryElementSwitchBlock : BaseLogicSwitchBlock
    {
        [Inject]
        public IGameplayStoryElementEngine _gameplayStoryElementEngine { private get; set; }

        private readonly List<GameplayStoryElementData> _controlledElements = new List<GameplayStoryElementData>();

        public void Setup(GameplayStoryElementSwitchConfig gameplayStoryElementSwitchConfig, LogicLineDeserializer logicLineDeserializer,
            Dictionary<int, GameplayStoryElementData> createdStoryElements)
        {
            SetupSwitchBase(gameplayStoryElementSwitchConfig, logicLineDeserializer);

            foreach (int storyElementRef in gameplayStoryElementSwitchConfig.storyElementRefs)
            {
                // Every storyElementRef must exist in the dictionary; otherwise the indexer throws
                // KeyNotFoundException during setup.
                _controlledElements.Add(createdStoryElements[storyElementRef]);
            }
        }

        protected override void HandleOnInternal()
        {
            foreach (GameplayStoryElementData gameplayStoryElement in _controlledElements)
            {
                _gameplayStoryElementEngine.ShowStoryElement(gameplayStoryElement);
            }
        }

        protected override void HandleOffInternal()
        {
            foreach (GameplayStoryElementData gameplayStoryElement in _controlledElements)
            {
                _gameplayStoryElementEngine.HideStoryElement(gameplayStoryElement);
            }
        }
    }
}
