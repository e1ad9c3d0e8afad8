/*
 * Animates sprites that fly across the UI overlay between screen positions, for collected
 * resources, coins, boosts and single items. Screen points are turned into world points one unit
 * in front of cam. Icons are taken from one of two pools and driven by DOTween sequences. Each
 * tween's OnComplete hands its icon back to the same pool. The multi-icon methods merge every
 * icon's sub-sequence into one Sequence at time 0, with a per-icon delay, and return it to the
 * caller. The single-icon methods run as coroutines that end when their sequence completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace alsanor.spiritbubbles.application
{
    public class FlyingIconOverlayRoot : foundation.SceneRoot, IFlyingIconOverlayEngine
    {
        [Inject]
        public foundation.CommandFactory _commandFactory { private get; set; }

        [Inject]
        public IBoostDescriptionConfig _boostDescriptionConfig { private get; set; }

        [Inject]
        public IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionsConfig
        { private get; set; }

        public Camera cam;
        public FlyingIconPool pool;
        public FlyingIconWithParticlesPool poolWithParticles;

        public alsanor.spiritbubbles.application.ResourceDescriptionConfig resourceDescriptionConfig;

        /// <summary>
        /// Base scale that the multi-icon tweens scale relative to. SpawnElementSetUp resets each
        /// pooled icon to it, because a reused icon keeps whatever scale its last tween left.
        /// </summary>
        private readonly Vector3 _originalIconScale = 0.25f * Vector3.one;

        public override void OnPostConstruct()
        {
            cam.depth = alsanor.spiritbubbles.city.UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);
        }

        /// <summary>
        /// Adds a SqueezeFly burst for every resource type into one sequence, each flying to that
        /// type's entry in resourceToPosition. Types with a zero amount add nothing. The dictionary
        /// must hold every type from Resource.GetAllTypes, or the indexer throws.
        /// </summary>
        public Sequence AnimateResourcesSequence(
            ResourceCollection collection,
            Vector2 from,
            Dictionary<Resource.Type, Vector2> resourceToPosition,
            bool noBounce = false
        )
        {
            Sequence sequence = DOTween.Sequence();

            foreach (Resource.Type type in Resource.GetAllTypes())
            {
                Sprite sprite = resourceDescriptionConfig.GetDescriptionForType(type).icon;
                Vector2 to = resourceToPosition[type];

                int amount = collection.GetAmountOfType(type);

                sequence = AnimateIconsSequence(
                    MultiIconAnimationType.SqueezeFly,
                    sequence,
                    amount,
                    sprite,
                    from,
                    to,
                    noBounce
                );
            }

            return sequence;
        }

        /// <summary>
        /// Coin burst with a curved flight; withParticles picks the particle pool, and the same
        /// flag later decides where each icon is despawned.
        /// </summary>
        public Sequence AnimateCoinsSequence(int amount, Vector2 from, Vector2 to,
            Sprite coinsSprite, bool noBounce = false, bool withParticles = false)
        {
            return AnimateIconsSequence(
                MultiIconAnimationType.CurveFly,
                DOTween.Sequence(),
                amount,
                coinsSprite,
                from,
                to,
                noBounce,
                withParticles
            );
        }

        /// <summary>
        /// Boosts fade out where they appear, after the optional bounce, so the Vector2.zero target
        /// does not affect the shown motion for positive amounts.
        /// </summary>
        public Sequence AnimateBoostsSequence(List<Boost> boosts, Vector2 from, bool noBounce = false)
        {
            var sequence = DOTween.Sequence();
            for (var i = 0; i < boosts.Count; ++i)
            {
                var sprite = _boostDescriptionConfig.GetDescriptionForType(boosts[i].boostType).icon;
                sequence = AnimateIconsSequence(MultiIconAnimationType.FadeOut, sequence,
                    boosts[i].amount, sprite, from, Vector2.zero, noBounce);
            }
            return sequence;
        }

        /// <summary>
        /// The icon count grows with amount but is capped. The formula is min(|amount|, 5) +
        /// min(10, floor(|amount| / 2000)). For example, 3 gives 3 icons, 4500 gives 5 + 2 = 7, and
        /// 20000 or more gives the maximum of 15. A negative amount uses its absolute value but
        /// reverses the flight.
        /// </summary>
        private Sequence AnimateIconsSequence(MultiIconAnimationType flyingAnimationType, Sequence sequence, int amount, Sprite sprite,
            Vector2 from, Vector2 to, bool noBounce, bool withParticles = false)
        {
            if (amount == 0)
            {
                return sequence;
            }

            int amountAbs = Mathf.Abs(amount);

            int amountOfIconsToAnimate = Mathf.Min(amountAbs, 5)
                + Mathf.Min(10, Mathf.FloorToInt(amountAbs / 2000f));

            for (int i = 0; i < amountOfIconsToAnimate; i++)
            {
                // Each icon starts at its own random offset around from, so the icons spread out
                // instead of stacking; the target is shared.
                var fromInWorld = cam.ScreenToWorldPoint(
                     new Vector3(from.x, from.y, 1f) + GetScreenDeviation());
                var toInWorld = cam.ScreenToWorldPoint(new Vector3(to.x, to.y, 1f));

                // Staggers the icons by 0.07 s each plus up to 0.2 s of jitter. For example, icon
                // 3 starts between 0.21 and 0.41 s.
                float delay = 0.07f * i + Random.Range(0f, 0.2f);
                var isSubtraction = amount < 0;

                // A negative amount flies from the target back to the source and never bounces.
                if (isSubtraction)
                {
                    SwapFromAndTo(ref fromInWorld, ref toInWorld);
                }

                FlyingIcon element = SpawnElementSetUp(sprite, fromInWorld, withParticles);

                // The icon scales up from zero over its delay, so it grows into view while waiting
                // for its flight to start.
                sequence = InsertEntranceAnimation(sequence, element, delay);

                if (!noBounce && !isSubtraction)
                {
                    // delay is passed by ref and replaced by the bounce's full duration, so the
                    // flight starts only after the bounce settles. With delay 0.3, the bounce runs
                    // from 0.3 to 1.2 (0.3 + 0.1 + 0.8), so the flight then starts at 1.2.
                    sequence = InsertBouncingAnimation(sequence, element, fromInWorld, ref delay);
                }

                switch (flyingAnimationType)
                {
                    case MultiIconAnimationType.SqueezeFly:
                        sequence = InsertSqueezeFlyAnimation(sequence, element, fromInWorld, toInWorld, delay);
                        break;
                    case MultiIconAnimationType.CurveFly:
                        sequence = InsertCurveFlyAnimation(sequence, element, toInWorld, delay, withParticles);
                        break;
                    case MultiIconAnimationType.FadeOut:
                        sequence = InsertFadeOutAnimation(sequence, element, delay);
                        break;
                    default:
                        throw new UnityException("No known flying icon animation for: " + flyingAnimationType);
                }
                // Independent update makes the whole sequence ignore Time.timeScale, so the icons
                // still animate while the game is paused.
                sequence.SetUpdate(true);
            }
            return sequence;
        }

        /// <summary>
        /// Points the icon along its path and stretches it along X (2x wide, 0.75x tall) while it
        /// accelerates toward the target over 0.5 s. It then shrinks at 0.4 s and shrinks and fades
        /// at 0.5 s. Completion restores rotation and colour, because SpawnElementSetUp resets only
        /// scale, position and sprite on reuse.
        /// </summary>
        private Sequence InsertSqueezeFlyAnimation(Sequence sequence, FlyingIcon element,
            Vector3 fromInWorld, Vector3 toInWorld, float delay)
        {
            var direction = toInWorld - fromInWorld;
            var originalColor = element.image.color;

            element.transform.rotation = Quaternion.LookRotation(direction);
            element.transform.Rotate(Vector3.up, -90f, Space.World);

            return sequence.Insert(0f,
                        DOTween.Sequence()
                            .InsertCallback(delay, () => _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true))
                            .Insert(delay, element.transform.DOMove(toInWorld, 0.5f).SetEase(Ease.InSine))
                            .Insert(delay, element.transform.DOScaleY(_originalIconScale.y * 0.75f, 0.5f).SetEase(Ease.InSine))
                            .Insert(delay, element.transform.DOScaleX(_originalIconScale.x * 2f, 0.5f).SetEase(Ease.InSine))
                            .Insert(delay + 0.4f, element.transform.DOScale(_originalIconScale * 0.5f, 0.1f))
                            .Insert(delay + 0.5f, element.transform.DOScale(0.2f, 0.1f))
                            .Insert(delay + 0.5f, element.image.DOFade(0f, 0.1f))
                            .OnComplete(() =>
                            {
                                pool.Despawn(element);
                                element.transform.rotation = Quaternion.Euler(Vector3.zero);
                                element.image.color = originalColor;
                            }
                        )
                    );
        }

        /// <summary>
        /// X eases out while Y eases in over the same 0.5 s, which bends the straight path into a
        /// curve. Scale pulses to 1.5x and back. Completion despawns into the pool the icon came
        /// from, which is why the particles flag is passed through.
        /// </summary>
        private Sequence InsertCurveFlyAnimation(Sequence sequence, FlyingIcon element,
            Vector3 toInWorld, float delay, bool particlesActive)
        {
            return sequence.Insert(0f,
                DOTween.Sequence()
                    .InsertCallback(delay, () => _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true))
                    .Insert(delay, element.transform.DOMoveX(toInWorld.x, 0.5f).SetEase(Ease.OutSine))
                    .Insert(delay, element.transform.DOMoveY(toInWorld.y, 0.5f).SetEase(Ease.InSine))
                    .Insert(delay, element.transform.DOScale(1.5f * _originalIconScale, 0.25f))
                    .Insert(delay + 0.25f, element.transform.DOScale(_originalIconScale, 0.25f))
                    .OnComplete(() =>
                    {
                        if (particlesActive)
                        {
                            poolWithParticles.Despawn(element);
                        }
                        else
                        {
                            pool.Despawn(element);
                        }
                    }
                )
            );
        }

        /// <summary>
        /// The sound plays at time 0 whatever the delay. The icon grows to 5x and fades over 0.5 s,
        /// starting half a second after its delay. The colour is restored on completion for the
        /// next reuse.
        /// </summary>
        private Sequence InsertFadeOutAnimation(Sequence sequence, FlyingIcon element, float delay)
        {
            var originalColor = element.image.color;
            return sequence.Insert(0f,
                DOTween.Sequence()
                    .InsertCallback(0f, () => _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true))
                    .Insert(delay + 0.5f, element.transform.DOScale(5f * _originalIconScale, 0.5f))
                    .Insert(delay + 0.5f, element.image.DOFade(0f, 0.5f))
                    .OnComplete(() =>
                    {
                        pool.Despawn(element);
                        element.image.color = originalColor;
                    })
                );
        }

        /// <summary>
        /// From() tweens from scale 0 up to the scale already set. With a delay of zero this takes
        /// no time.
        /// </summary>
        private Sequence InsertEntranceAnimation(Sequence sequence, FlyingIcon element, float delay)
        {
            return sequence.Insert(0f,
                    DOTween.Sequence()
                        .Insert(0f, element.transform.DOScale(0f, delay).From())
                );
        }

        private Sequence InsertBouncingAnimation(Sequence sequence, FlyingIcon element,
            Vector3 fromInWorld, ref float delay)
        {
            Vector3 bounceTo = GetBounceCoordinates(fromInWorld);
            var bounceSequence = DOTween.Sequence()
                .Insert(delay, element.transform.DOMoveX(bounceTo.x, 0.8f).SetEase(Ease.OutSine))
                .Insert(delay, element.transform.DOMoveY(bounceTo.y, 0.1f).SetEase(Ease.OutSine))
                .Insert(delay + 0.1f, element.transform.DOMoveY(fromInWorld.y, 0.8f).SetEase(Ease.OutBounce));

            delay = bounceSequence.Duration();

            return sequence.Insert(0f, bounceSequence);
        }

        /// <summary>
        /// Picks a bounce apex in screen space: 15–35% of screen width to a random side, and 5–15%
        /// of screen height upward. Only X is clamped, to 5–95% of width. For example, with width
        /// 1000, start x 900 and offset +300, x becomes 1200 and is clamped to 950.
        /// </summary>
        private Vector3 GetBounceCoordinates(Vector3 fromInWorld)
        {
            var fromInScreen = cam.WorldToScreenPoint(fromInWorld);
            var bouncingOffsetX = (0.15f + Random.value * 0.2f) * Screen.width;
            bouncingOffsetX = Random.value > 0.5f
                ? bouncingOffsetX * 1f
                : bouncingOffsetX * -1f;

            var bouncingOffsetY = (0.05f + Random.value * 0.1f) * Screen.height;

            float bounceToX = Mathf.Clamp(fromInScreen.x + bouncingOffsetX,
                Screen.width * 0.05f, Screen.width * 0.95f);

            Vector3 bounceTo = cam.ScreenToWorldPoint(
                new Vector3(bounceToX, fromInScreen.y + bouncingOffsetY, 1f));

            return bounceTo;
        }

        public enum SingleIconAnimationType
        {
            DirectFly,
            RotatingFly,
            CurveFly
        }

        private enum MultiIconAnimationType
        {
            SqueezeFly,
            CurveFly,
            FadeOut
        }

        /// <summary>
        /// The returned Coroutine can be yielded on to wait until the icon has arrived and been
        /// despawned.
        /// </summary>
        public Coroutine AnimateFlyingIcon(SingleIconAnimationType singleFlyingIconType,
            Sprite sprite, Vector2 from, Vector2 to, Quaternion startRotation,
            float duration, float delay = 0f)
        {
            return StartCoroutine(
                AnimateIconRoutine(singleFlyingIconType, sprite, from, to,
                    startRotation, duration, delay)
            );
        }

        /// <summary>
        /// Returns null when the item was not found. Yielding that null in a Unity coroutine only
        /// waits one frame.
        /// </summary>
        public Coroutine AnimateDailyChallengeItem(GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
            Vector2 from, Vector2 to)
        {
            if (!dailyChallengeItem.wasItemFound)
            {
                return null;
            }

            var sprite = _dailyChallengeItemDescriptionsConfig.GetDescriptionByIndex(dailyChallengeItem.objectiveIndex).hudIcon;

            return StartCoroutine(
                AnimateIconRoutine(SingleIconAnimationType.CurveFly, sprite, from, to,
                    Quaternion.identity, 0.75f, 0f)
            );
        }

        /// <summary>
        /// Single icons never use the particle pool. Only DirectFly honours delay; the other two
        /// start at once.
        /// </summary>
        private IEnumerator AnimateIconRoutine(SingleIconAnimationType singleFlyingIconType,
            Sprite sprite, Vector2 from, Vector2 to, Quaternion startRotation,
            float duration, float delay)
        {
            Vector3 fromInWorld = cam.ScreenToWorldPoint(new Vector3(from.x, from.y, 1f));
            Vector3 toInWorld = cam.ScreenToWorldPoint(new Vector3(to.x, to.y, 1f));

            var element = SpawnElementSetUp(sprite, fromInWorld, false);

            // The start rotation is applied before tweening; CurveFly rotates it back to identity
            // over its flight.
            element.transform.rotation = startRotation;

            var sequence = DOTween.Sequence();
            switch (singleFlyingIconType)
            {
                case SingleIconAnimationType.DirectFly:
                    sequence = DirectFlySequence(element, toInWorld, duration, delay);
                    break;
                case SingleIconAnimationType.RotatingFly:
                    sequence = RotatingFlySequence(element, toInWorld, duration);
                    break;
                case SingleIconAnimationType.CurveFly:
                    sequence = CurveFlySequence(element, toInWorld, duration);
                    break;
                default:
                    SBDebug.LogError("No known single icon animation found for type",
                        singleFlyingIconType.ToString());
                    break;
            }

            yield return sequence.WaitForCompletion();
        }

        /// <summary>
        /// Moves in a straight line for duration, scaling up to 1.5x in the first half and back
        /// down in the second.
        /// </summary>
        private Sequence DirectFlySequence(FlyingIcon element, Vector3 toInWorld, float duration, float delay)
        {
            return DOTween.Sequence()
                    .InsertCallback(delay, () => _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true))
                    .Insert(delay, element.transform.DOMove(toInWorld, duration))
                    .Insert(delay, element.transform.DOScale(1.5f * _originalIconScale, duration / 2f))
                    .Insert(delay + duration / 2, element.transform.DOScale(_originalIconScale, duration / 2f))
                    .OnComplete(() =>
                    {
                        pool.Despawn(element);
                    }
                );
        }

        /// <summary>
        /// Sets an absolute scale of 0.5, twice the 0.25 base, and spins 1000 degrees about Z.
        /// FastBeyond360 keeps the full turns instead of reducing the angle to under 360.
        /// </summary>
        private Sequence RotatingFlySequence(FlyingIcon element, Vector3 toInWorld, float duration)
        {
            element.transform.localScale = 0.5f * Vector3.one;
            return DOTween.Sequence()
                    .Insert(0f, element.transform.DOMoveX(toInWorld.x, duration).SetEase(Ease.OutSine))
                    .Insert(0f, element.transform.DOMoveY(toInWorld.y, duration).SetEase(Ease.InSine))
                    .Insert(0f, element.transform.DOLocalRotate(Vector3.forward * 1000f, duration, RotateMode.FastBeyond360))
                    .OnComplete(() =>
                    {
                        pool.Despawn(element);
                    }
                );
        }

        /// <summary>
        /// Pops from 0.5 to 0.55 over 0.2 s, then curves to the target while unrotating. The total
        /// length is duration + 0.2.
        /// </summary>
        private Sequence CurveFlySequence(FlyingIcon element, Vector3 toInWorld, float duration)
        {
            element.transform.localScale = 0.5f * Vector3.one;

            return DOTween.Sequence()
                    .Insert(0f, element.transform.DOScale(Vector3.one * 0.55f, 0.2f))
                    .Insert(0.2f, element.transform.DOLocalRotate(Vector3.zero, duration, RotateMode.Fast).SetEase(Ease.InSine))
                    .Insert(0.2f, element.transform.DOMoveX(toInWorld.x, duration).SetEase(Ease.OutSine))
                    .Insert(0.2f, element.transform.DOMoveY(toInWorld.y, duration).SetEase(Ease.InSine))
                    .OnComplete(() =>
                    {
                        pool.Despawn(element);
                    }
                );
        }

        /// <summary>
        /// Every spawned icon is parented to this overlay and reset to base scale, the start
        /// position and the new sprite. The particle branch casts, so the particle pool must only
        /// hold FlyingParticleSystem objects.
        /// </summary>
        private FlyingIcon SpawnElementSetUp(Sprite sprite, Vector3 fromInWorld, bool withParticles)
        {
            var element = withParticles
                ? poolWithParticles.Spawn(transform)
                : pool.Spawn(transform);
            element.transform.localScale = _originalIconScale;
            element.transform.position = fromInWorld;
            element.image.sprite = sprite;
            element.gameObject.SetActive(true);

            if (withParticles)
            {
                ((FlyingParticleSystem)element).PlayParticles();
            }

            return element;
        }

        private void SwapFromAndTo(ref Vector3 from, ref Vector3 to)
        {
            var helper = to;
            to = from;
            from = helper;
        }

        /// <summary>
        /// Gives a random direction with a random length of up to 10% of screen width, in pixels.
        /// For example, width 1080 gives up to 108 px. Its z is 0, so the depth of 1 is kept.
        /// </summary>
        private Vector3 GetScreenDeviation()
        {
            return Random.Range(0f, Screen.width * 0.1f) * Random.insideUnitCircle.normalized;
        }
    }
}
