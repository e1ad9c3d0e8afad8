using System.Collections.Generic;

namespace alsanor.spiritbubbles.gameplay.config
{
    [System.Serializable]
    public class GridGroupConfig : BaseTransformableConfig
    {
        public string name;
        public List<int> bubbleIds = new List<int>();
        public List<int> collectibleIds = new List<int>();
        /// <summary>
        /// Defaults to -1, the 'no id' value of the logic switch configs.
        /// </summary>
        public int onDestroyedAllSenderId = -1;
        public int onDestroyedAnySenderId = -1;
    }
}
