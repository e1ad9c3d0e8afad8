/*
 * Data for an iron bubble: grid node data bound to this instance at construction, plus a flag
 * marking it as forced to fall.
 */
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class IronBubbleData : BehaviourData<IronBubbleBehaviour>, IGridNodeData
    {
        public GridNodeData GridNodeData { get; private set; }

        public bool isForcedToFall;

        public IronBubbleData()
        {
            GridNodeData = new GridNodeData(this);
        }
    }
}
