/*
 * Stub resource-bar engine. The freeze, unfreeze and refresh calls do nothing, every count-up
 * returns a null coroutine, and the camera and panel getters return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.listofscreens
{
    public class MockResourceBarEngine : application.IResourceBarEngine
    {
        public void FreezeDisplayAmountLabels()
        {
        }

        public void UnfreezeDisplayAmountLabels()
        {
        }

        public void RefreshDailyChallengePanel()
        {
        }

        /// <summary>
        /// Because this returns null, a caller that yields on a count-up resumes after one frame
        /// instead of waiting for an animation.
        /// </summary>
        public Coroutine CountUpResources(ResourceCollection collection, Vector2 origin)
        {
            return null;
        }

        public Coroutine CountUpDailyChallengeItem(application.GameplayResultsParameters.DailyChallengeItem dailyChallengeItem, Vector2 origin)
        {
            return null;
        }

        public Coroutine CountUpCoins(int amount, Vector2 origin)
        {
            return null;
        }

        public Coroutine CountUpBoosts(List<Boost> boosts, Vector2 origin)
        {
            return null;
        }

        public Coroutine CountUpCoinsResourcesAndDailyChallengeItem(int coinAmount, ResourceCollection resourceCollection,
                                                                    application.GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
                                                                    Vector2 origin)
        {
            return null;
        }

        public Camera GetCamera()
        {
            // This engine owns no UI, so callers receive null from this getter and both panel
            // getters.
            return null;
        }

        public application.DailyChallengePanel GetDailyChallengePanel()
        {
            return null;
        }

        public application.ResourceBarPanel GetResourceBarPanel()
        {
            return null;
        }
    }
}
