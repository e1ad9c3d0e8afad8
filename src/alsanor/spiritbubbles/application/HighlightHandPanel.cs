/*
 * Positions the tutorial hand inside the highlight container and plays an endless tap animation on
 * it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class HighlightHandPanel : MonoBehaviour {

        public RectTransform highlightContainer;
        public Image handImage;
        public Image touchCircleImage;
        
        public void Show(Rect screenHighlightArea, Vector2 handRelativePosition, float handRotation) {

            // The position is the container size times the relative fraction; for example, a
            // 200x100 container with (0.5, 0.5) puts the hand at (100, 50).
            Vector2 handPos = this.highlightContainer.sizeDelta;
            Vector2 handPosition = new Vector2( handPos.x * handRelativePosition.x, highlightContainer.sizeDelta.y * handRelativePosition.y);
            RectTransform handRect = (this.transform as RectTransform);
            handRect.anchoredPosition = handPosition;
            this.transform.rotation = Quaternion.Euler(0, 0, handRotation);

            this.StartTapSequence();
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// One loop runs as follows. The hand moves onto the touch circle and presses at 1.0 s. The
        /// circle pops to 1.5 and shrinks back to 0 by 1.3 s. At 1.5 s the hand returns to the
        /// local position it had when the sequence was built. The empty callback at 3.0 s stretches
        /// each loop to three seconds. The sequence loops forever on unscaled time.
        /// </summary>
        private void StartTapSequence() {
            DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                .SetLoops(-1)
                .Insert(0.0f, this.touchCircleImage.transform.DOScale(0, 0))
                .Insert(0.0f, this.handImage.transform.DOLocalMove(this.touchCircleImage.transform.localPosition, 0.3f))

                .Insert(1.0f, this.handImage.transform.DOScale(0.9f, 0.1f))
                .Insert(1.0f, this.touchCircleImage.DOFade(1.0f, 0.1f))
                
                .Insert(1.1f, this.touchCircleImage.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutSine))
                .Insert(1.2f, this.touchCircleImage.transform.DOScale(0.0f, 0.1f).SetEase(Ease.InSine))

                .Insert(1.5f, this.handImage.transform.DOLocalMove(this.handImage.transform.localPosition, 0.3f))
                .Insert(1.5f, this.handImage.transform.DOScale(1.0f, 0.1f))
                
                .InsertCallback(3.0f, () => { });
        }
    }
}
