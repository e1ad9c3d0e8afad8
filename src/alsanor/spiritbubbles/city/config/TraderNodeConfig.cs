/*
 * Trader node terms: the coins and resources it asks for, and the coins, resources and boosts it
 * gives in return.
 */
using System;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.city.config
{
    [Serializable]
    public class TraderNodeConfig : BaseCityNodeConfig
    {
        public int coinsRequest;
        public int coinsReward;
        public List<Resource> resourceRequest = new List<Resource>();
        public List<Resource> resourceReward = new List<Resource>();
        public List<Boost> boostRewards = new List<Boost>();

        /// <summary>
        /// Each getter wraps its list in a new ResourceCollection on every call.
        /// </summary>
        public ResourceCollection GetResourceRequest()
        {
            return new ResourceCollection(resourceRequest);
        }

        public ResourceCollection GetResourceReward()
        {
            return new ResourceCollection(resourceReward);
        }
    }
}
