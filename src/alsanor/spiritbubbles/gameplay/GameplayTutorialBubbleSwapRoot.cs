/*
 * Tutorial modal for swapping bubbles. The open sequence widens the text background and fades the
 * text in, then starts a looping arrow rock-and-fade animation. The close sequence shrinks and
 * fades the text and kills that loop. Every tween here uses SetUpdate(true), so it runs on
 * unscaled time.
 */
using DG.Tweening;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayTutorialBubbleSwapRoot : AnimatedModalSceneRoot
    {
        public Image textBackgroundImage;
        public CanvasGroup arrowContainer;
        public TextMeshProUGUI textMesh;
        
        private Sequence _swapSequence;

        protected override bool HandleBackButton()
        {
            return false;
        }
        
        public override bool RequiresDarkBackground { get { return false; } }

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // The arrow stays hidden until the swap loop fades it in.
            arrowContainer.alpha = 0f;
        }
        
        protected override Sequence CreateOpenSequence()
        {
            // The text background grows from zero width at 0.3 s and the text fades in from 0.5 s.
            // The callback appended after both, at 0.8 s, starts the arrow loop.
            return DOTween.Sequence().SetRecyclable(true)
                                     .SetAutoKill(true)
                                     .SetUpdate(true)
                                     .Insert(0.3f, textBackgroundImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.3f).From().SetEase(Ease.OutBack))
                                     .Insert(0.5f, DOTween.To(() => textMesh.alpha, a => textMesh.alpha = a, 0, 0.3f).From())
                                     .AppendCallback(StartAnimationAndWaitForSwap);
        }

        protected override Sequence CreateCloseSequence()
        {
            // Shrinks the text background to zero width and fades the text out together over 0.3
            // s, then stops the arrow loop.
            return DOTween.Sequence().SetRecyclable(true)
                                     .SetAutoKill(true)
                                     .SetUpdate(true)
                                     .Insert(0f, textBackgroundImage.transform.DOScale(new Vector3(0f, 1f, 1f), 0.3f).SetEase(Ease.InBack))
                                     .Insert(0f, DOTween.To(() => textMesh.alpha, a => textMesh.alpha = a, 0, 0.3f))
                                     .AppendCallback(KillSwapSequence);
        }

        private void StartAnimationAndWaitForSwap()
        {
            StartSwapSequence();
        }

        private void StartSwapSequence()
        {
            // Each 3 s cycle waits 1.5 s, then snaps the arrow to -20 degrees and rotates it to
            // +20 over 1 s. The arrow fades in over 0.5 s and fades out from 2 s, and the empty
            // callback at 3 s sets the cycle length.
            _swapSequence = DOTween.Sequence().SetRecyclable(true)
                                              .SetAutoKill(true)
                                              .SetUpdate(true)
                                              .SetLoops(-1)
                                              .Insert(1.5f, arrowContainer.transform.DOLocalRotate(new Vector3(0, 0, -20), 0))
                                              .Insert(1.5f, arrowContainer.transform.DOLocalRotate(new Vector3(0, 0, 20), 1))
                                              .Insert(1.5f, arrowContainer.DOFade(1, 0.5f))
                                              .Insert(2, arrowContainer.DOFade(0, 0.5f))
                                              .InsertCallback(3, () =>
                                              {

                                              });
        }

        private void KillSwapSequence()
        {
            _swapSequence.Kill();
        }
    }
}
