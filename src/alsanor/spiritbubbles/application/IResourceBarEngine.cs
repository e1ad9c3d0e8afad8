/*
 * Declares the resource bar engine: its camera and panels, a pair of calls that freeze and
 * unfreeze the displayed amounts, and count-up effects. The count-ups cover resources, coins,
 * boosts and a combined coins, resources and daily challenge reward. Each count-up starts from an
 * origin point and returns a Coroutine to yield on.
 */
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public interface IResourceBarEngine : IBaseEngine
    {
        Camera GetCamera();
        ResourceBarPanel GetResourceBarPanel();
        DailyChallengePanel GetDailyChallengePanel();
        void FreezeDisplayAmountLabels();
        void UnfreezeDisplayAmountLabels();
        void RefreshDailyChallengePanel();
        Coroutine CountUpResources(ResourceCollection collection, Vector2 origin);
        Coroutine CountUpCoins(int amount, Vector2 origin);
        Coroutine CountUpBoosts(List<Boost> boosts, Vector2 origin);
        Coroutine CountUpCoinsResourcesAndDailyChallengeItem(int coinAmount,
            ResourceCollection resourceCollection, GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
            Vector2 origin);
    }
}
