/*
 * Transformable logic config pairing one sender id, -1 by default, with a list of torch ids.
 */
using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class LitFireLogicConfig : BaseTransformableConfig
    {
        public int senderRef = -1;
        public List<int> torchRefs = new List<int>();
    }
}
