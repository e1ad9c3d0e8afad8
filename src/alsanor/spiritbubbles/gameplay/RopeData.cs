/*
 * Data for one rope: the grid nodes it joins and its physics culling state.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class RopeData : BehaviourData<RopeBehaviour>
    {
        public List<GridNodeData> connectedGridNodes;
        public PhysicsCullingInfo<RopeData> physicsCullingInfo = default(PhysicsCullingInfo<RopeData>);
    }
}
