/*
 * Stub flying-icon overlay engine in which nothing animates. The sequence methods return a new,
 * empty DOTween sequence, and the coroutine methods return null.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace alsanor.spiritbubbles.listofscreens
{
    public class MockFlyingIconOverlayEngine : application.IFlyingIconOverlayEngine
    {
        public Sequence AnimateResourcesSequence(ResourceCollection collection, Vector2 from,
                                                 Dictionary<Resource.Type, Vector2> resourceToPosition, bool noBounce = false)
        {
            // Returning an empty sequence instead of null lets callers call Sequence methods on
            // the result without a null check.
            return DOTween.Sequence();
        }

        public Sequence AnimateCoinsSequence(int amount, Vector2 from, Vector2 to, Sprite coinsSprite,
                                             bool noBounce = false, bool withParticles = false)
        {
            return DOTween.Sequence();
        }

        public Sequence AnimateBoostsSequence(List<Boost> boosts, Vector2 from, bool noBounce = false)
        {
            return DOTween.Sequence();
        }

        public Coroutine AnimateFlyingIcon(application.FlyingIconOverlayRoot.SingleIconAnimationType singleFlyingIconType,
                                           Sprite sprite, Vector2 from, Vector2 to, Quaternion startRotation, 
                                           float duration, float delay = 0)
        {
            // Yielding this null inside a Unity coroutine waits a single frame.
            return null;
        }

        public Coroutine AnimateDailyChallengeItem(application.GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
                                            Vector2 from, Vector2 to)
        {
            return null;
        }
    }
}
