/*
 * Transformable rope config that lists referenced bubble ids, empty by default.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class RopeConfig : BaseTransformableConfig
    {
        public List<int> bubbleRefs = new List<int>();
    }
}
