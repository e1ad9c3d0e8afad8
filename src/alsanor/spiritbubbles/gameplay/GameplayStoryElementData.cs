/*
 * Data record that links a story element's type to its attached behaviour.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayStoryElementData : BehaviourData<GameplayStoryElementBehaviour>
    {
        public config.GameplayStoryElementType elementType;
    }
}
