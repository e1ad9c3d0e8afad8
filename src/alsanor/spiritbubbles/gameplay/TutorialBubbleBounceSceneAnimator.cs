/*
 * Builds the bubble-bounce demo as one DOTween sequence. A shot bubble travels through three
 * targets, bouncing off the first two and snapping at the third. A star and a text label pop in at
 * each contact, then everything fades out and the aiming line returns.
 */
namespace alsanor.spiritbubbles.gameplay {
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;

    public class TutorialBubbleBounceSceneAnimator: TutorialSceneAnimator {
        public Image bubbleShot;
        public Image bubbleSnap;
        public Image aimingLine;
        public Image firstBounceStar;
        public Image firstBounceText;
        public Image secondBounceStar;
        public Image secondBounceText;
        public Image snapStar;
        public Image snapText;

        public Transform firstBubbleTarget;
        public Transform secondBubbleTarget;
        public Transform thirdBubbleTarget;

        public override Sequence CreateAnimationSequence() {
            // Each leg is a linear 0.3 s move with a 0.1 s pause at the contact point: 1.0–1.3 s,
            // 1.4–1.7 s and 1.8–2.1 s. Each star and text pop starts exactly when its leg ends.
            return DOTween.Sequence()
                .Insert(1f, bubbleShot.transform.DOLocalMove(firstBubbleTarget.localPosition, 0.3f).SetEase(Ease.Linear))
                .Insert(1.3f, firstBounceStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f))
                .Insert(1.3f, firstBounceText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f))
                .Insert(1.4f, bubbleShot.transform.DOLocalMove(secondBubbleTarget.localPosition, 0.3f).SetEase(Ease.Linear))
                .Insert(1.7f, secondBounceStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f))
                .Insert(1.7f, secondBounceText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f))
                .Insert(1.7f, aimingLine.DOFade(0f, 0.3f))
                .Insert(1.8f, bubbleShot.transform.DOLocalMove(thirdBubbleTarget.localPosition, 0.3f).SetEase(Ease.Linear))
                .Insert(2.1f, snapStar.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f))
                .Insert(2.1f, snapText.transform.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack, 10.5f))
                .Insert(2.1f, bubbleShot.transform.DOLocalMove(thirdBubbleTarget.localPosition + Vector3.down * 20f, 0.1f))
                .Insert(2.2f, bubbleShot.transform.DOLocalMove(thirdBubbleTarget.localPosition, 0.5f).SetEase(Ease.OutElastic))
                .Insert(3f, bubbleShot.DOFade(0f, 0.3f))
                .Insert(3f, firstBounceStar.DOFade(0f, 0.3f))
                .Insert(3f, firstBounceText.DOFade(0f, 0.3f))
                .Insert(3f, secondBounceStar.DOFade(0f, 0.3f))
                .Insert(3f, secondBounceText.DOFade(0f, 0.3f))
                .Insert(3f, snapStar.DOFade(0f, 0.3f))
                .Insert(3f, snapText.DOFade(0f, 0.3f))
                .Insert(4f, aimingLine.DOFade(1f, 0.3f));
        }
    }
}
