/*
 * Creates a story element from its data and a GameplayStoryElementConfig; showing and hiding take
 * only the data, so the config is given once.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using config;
    using foundation;

    public interface IGameplayStoryElementEngine : IBaseEngine
    {
        void CreateStoryElement(GameplayStoryElementData elementData, GameplayStoryElementConfig config);
        void ShowStoryElement(GameplayStoryElementData elementData);
        void HideStoryElement(GameplayStoryElementData elementData);
    }
}
