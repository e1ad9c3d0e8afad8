/*
 * Holds one pigeon house's state: five bubble slots indexed by position, where null marks an empty
 * slot, plus a scroll offset and a penalty counter. The public read-only view wraps the private
 * list, so changes made through SetBubble show through it.
 */
using System.Collections.ObjectModel;
using alsanor.spiritbubbles.foundation;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay
{
    public class PigeonHouseData : BehaviourData<PigeonHouseBehaviour>
    {
        public readonly ReadOnlyCollection<BubbleData> connectedBubbles;
        public float cameraScrollOffset;
        public int penaltyCounter;

        public bool HasValidBubble => _connectedBubbles.Exists(b => b != null);

        private readonly List<BubbleData> _connectedBubbles = new List<BubbleData> { null, null, null, null, null };

        public PigeonHouseData()
        {
            this.connectedBubbles = _connectedBubbles.AsReadOnly();
        }

        public void SetBubble(PigeonHouseBubblePosition index, BubbleData data)
        {
            _connectedBubbles[(int) index] = data;
        }
    }
}
