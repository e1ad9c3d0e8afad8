/*
 * Replaces the base open animation with one where the popup background unfolds vertically while
 * its content fades in. The non-generic variant again maps dismissal and the back button to
 * DefaultModalUserAction.Ok.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.foundation
{
    public abstract class AnimatedUnfoldingModalSceneRoot<TUserAction> : AnimatedModalSceneRoot<TUserAction>
    {
        protected const float CONTENT_START_TIME = 0.2f;

        public Image popupBackground;

        public CanvasGroup contentCanvasGroup;

        protected override Sequence CreateOpenSequence()
        {
            // Captures the full size and Y, then collapses the height to 100. The background then
            // grows to half height while rising a quarter of the height in 0.1 seconds, and
            // reaches full size and the original Y over the next 0.2 seconds with OutBack. For
            // example, height 800 at Y 0 becomes 100, then 400 at Y 200, then 800 at Y 0.
            var size = popupBackground.rectTransform.sizeDelta;
            var startY = popupBackground.rectTransform.localPosition.y;
            popupBackground.rectTransform.sizeDelta = new Vector2(popupBackground.rectTransform.sizeDelta.x, 100);

            return DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                .InsertCallback(0, () => { AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN); })
                .Insert(0, CreateOpenContentSequence())
                .Insert(0,
                    popupBackground.rectTransform.DOSizeDelta(new Vector2(size.x, size.y * 0.5f), 0.1f)
                )
                .Insert(0,
                    popupBackground.rectTransform.DOLocalMoveY(startY + size.y * 0.25f, 0.1f)
                )
                .Insert(0.1f,
                    popupBackground.rectTransform.DOSizeDelta(new Vector2(size.x, size.y), CONTENT_START_TIME)
                        .SetEase(Ease.OutBack)
                )
                .Insert(0.1f,
                    popupBackground.rectTransform.DOLocalMoveY(startY, CONTENT_START_TIME)
                        .SetEase(Ease.OutBack)
                );
        }

        protected virtual Sequence CreateOpenContentSequence()
        {
            // This sequence is nested at time 0 of the open sequence, so the content fades in from
            // 0 between 0.2 and 0.4 seconds, overlapping the second unfold step.
            return DOTween.Sequence()
                .Insert(CONTENT_START_TIME, contentCanvasGroup.DOFade(0, CONTENT_START_TIME).From());
        }
    }

    public abstract class AnimatedUnfoldingModalSceneRoot : AnimatedUnfoldingModalSceneRoot<DefaultModalUserAction>
    {
        public void Dismiss()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }

        public void DismissOnResume()
        {
            DismissOnResume(DefaultModalUserAction.Ok);
        }

        protected override bool HandleBackButton()
        {
            Dismiss();
            return true;
        }
    }
}
