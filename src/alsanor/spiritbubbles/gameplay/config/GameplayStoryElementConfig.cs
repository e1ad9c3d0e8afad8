using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay.config
{
    // Grass Element of animal in story
    [System.Serializable]
    public class GameplayStoryElementConfig : BaseTransformableConfig
    {
        public GameplayStoryElementType elementType;
    }

    // Logic switch to enable grass switches when the associated animal is freed
    [System.Serializable]
    public class GameplayStoryElementSwitchConfig : BaseLogicSwitchConfig
    {
        /// <summary>
        /// Story element ids. The list starts empty rather than null.
        /// </summary>
        public List<int> storyElementRefs = new List<int>();
    }
}
