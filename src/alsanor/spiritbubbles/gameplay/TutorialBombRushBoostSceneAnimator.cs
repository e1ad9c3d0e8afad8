/*
 * Builds the bomb-rush boost demo as a single DOTween sequence. A hand fades in and taps the
 * inactive button. The bottom bar and button container then slide out while the trigger box slides
 * in. The hand taps the trigger, the box shakes, and the bombs pop in one after another.
 */
namespace alsanor.spiritbubbles.gameplay {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;

    public class TutorialBombRushBoostSceneAnimator: TutorialSceneAnimator {
        public Image hand;
        public Image inactiveButton;
        public Image bottomBar;
        public Image triggerButton;
        public List<Image> bombs;

        public Transform triggerButtonTarget;
        public Transform triggerBoxContainer;
        public Transform handTarget;
        public Transform handTargetTrigger;
        public Transform bottomBarOutTarget;
        public Transform buttonContainer;
        public Transform buttonOutTarget;
        public Transform triggerBoxOutTarget;

        readonly Color CLEAR_COLOR = new Color(1f, 1f, 1f, 0f);

        public override Sequence CreateAnimationSequence() {
            var animation = DOTween.Sequence();
            // The hand is made transparent each time the sequence is built, so the fade-in at 0 s
            // always starts from invisible.
            hand.color = CLEAR_COLOR;
            animation.Insert(0f, hand.DOFade(1f, 0.3f))
                     .Insert(0.3f, hand.transform.DOLocalMove(handTarget.transform.localPosition, 0.5f))
                     .Insert(1f, hand.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InSine))
                     .Insert(1.2f, hand.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine))
                     .Insert(1.2f, inactiveButton.DOFade(0f, 0.1f))
                     .Insert(1.5f, bottomBar.transform.DOLocalMove(bottomBarOutTarget.localPosition, 0.5f))
                     .Insert(1.5f, buttonContainer.DOLocalMove(buttonOutTarget.localPosition, 0.5f))
                     .Insert(1.5f, triggerBoxContainer.DOLocalMove(triggerBoxOutTarget.localPosition, 0.5f).From())
                     .Insert(2.0f, hand.transform.DOLocalMove(handTargetTrigger.transform.localPosition, 0.5f))
                     .Insert(2.5f, hand.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InSine))
                     .Insert(2.7f, triggerButton.transform.DOLocalMove(triggerButtonTarget.localPosition, 1f))
                     .Insert(2.7f, hand.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine))
                     .Insert(3.0f, triggerBoxContainer.transform.DOShakePosition(2f, 10f, 10, 90f))
                     .Insert(3.0f, hand.transform.DOLocalMove(new Vector3(100, -100, 0), 0.3f).SetRelative())
                     .Insert(3.0f, hand.DOFade(0f, 0.3f))
                     .InsertCallback(7.0f, () => { });
            // Bomb i starts at 3 + 0.3·i s: with four bombs the starts are 3.0, 3.3, 3.6 and 3.9
            // s. Each bomb shrinks from 4× scale with OutBack while fading in from transparent.
            for(int i = 0; i < bombs.Count; i++) {
                animation.Insert(3f + i * 0.3f, bombs[i].transform.DOScale(4f, 0.5f).From().SetEase(Ease.OutBack));
                animation.Insert(3f + i * 0.3f, bombs[i].DOFade(0f, 0.3f).From());
            }
            return animation;
        }
    }
}
