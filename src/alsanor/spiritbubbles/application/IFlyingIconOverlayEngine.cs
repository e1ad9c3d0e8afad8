/*
 * Declares flying-icon animations on an overlay. Resources, coins and boosts come back as DOTween
 * Sequences that the caller can chain. A single icon and a daily challenge item come back as
 * Coroutines to yield on. The noBounce and withParticles flags default to false, and delay
 * defaults to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace alsanor.spiritbubbles.application
{
    public interface IFlyingIconOverlayEngine : foundation.IBaseEngine
    {
        Sequence AnimateResourcesSequence(
            ResourceCollection collection,
            Vector2 from,
            Dictionary<Resource.Type, Vector2> resourceToPosition,
            bool noBounce = false);

        Sequence AnimateCoinsSequence(int amount, Vector2 from, Vector2 to,
            Sprite coinsSprite, bool noBounce = false, bool withParticles = false);

        Sequence AnimateBoostsSequence(List<Boost> boosts, Vector2 from, bool noBounce = false);

        Coroutine AnimateFlyingIcon(FlyingIconOverlayRoot.SingleIconAnimationType singleFlyingIconType,
            Sprite sprite, Vector2 from, Vector2 to, Quaternion startRotation,
            float duration, float delay = 0f);

        Coroutine AnimateDailyChallengeItem(GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
            Vector2 from, Vector2 to);
    }
}
