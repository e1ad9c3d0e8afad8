/*
 * Base for tutorial overlays that sit outside the modal stack. Open fades the canvas group in,
 * WaitForCompletion holds a coroutine until the continue button is clicked, and Close fades it
 * out. While open or waiting, it registers as a back-button handler and does nothing on a press.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class NonModalTutorialSceneRoot : SceneRoot , IBackButtonHandler {

        public Canvas canvas;
        public CanvasGroup canvasGroup;
        public Button continueButton;

        protected bool _isCompleted;

		public override void OnPostConstruct() {
			this.continueButton.AddClickListener(this.HandleContinueButtonClicked);
		}

		/// <summary>
		/// Open's push has no matching pop in Close, so the registration is removed here when the
		/// object is destroyed.
		/// </summary>
		private void OnDestroy() {
			BackButtonHandler.PopBackButtonHandler(this);
		}

		protected virtual void HandleContinueButtonClicked() {
            this._isCompleted = true;
        }

        public bool IsCompleted {
            get {
                return this._isCompleted;
            }
        }

        public virtual void SetZIndex(int zIndex) {
            this.canvas.sortingOrder = zIndex;
        }

        public virtual IEnumerator WaitForCompletion() {

            BackButtonHandler.PushBackButtonHandler(this);

            // The flag is reset before waiting, so a click made earlier does not count.
            this._isCompleted = false;
            while (this._isCompleted == false) {
                yield return null;
            }

            BackButtonHandler.PopBackButtonHandler(this);
        }

        public virtual IEnumerator Open() {

            BackButtonHandler.PushBackButtonHandler(this);

            // Starts fully transparent so that the 0.3-second fade to full opacity is visible.
            this.canvasGroup.alpha = 0;

            yield return this.CreateOpenSequence().WaitForCompletion();
        }

        public virtual IEnumerator Close() {
            yield return this.CreateCloseSequence().WaitForCompletion();
        }

        /// <summary>
        /// SetUpdate(true) runs the fades on unscaled time, so they still play when the game's time
        /// scale is zero.
        /// </summary>
        protected virtual Sequence CreateOpenSequence() {
            return DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                
                .Insert(0.0f, this.canvasGroup.DOFade(1.0f, 0.3f));
        }

        protected virtual Sequence CreateCloseSequence() {
            return DOTween.Sequence()
                .SetRecyclable(true)
                .SetAutoKill(true)
                .SetUpdate(true)
                
                .Insert(0.0f, this.canvasGroup.DOFade(0.0f, 0.3f));
        }

        #region IBackButtonHandler

        /// <summary>
        /// Gets triggered when pressing the back button on a device.
        /// </summary>
        public void OnBackButton() {
            //Intentionally this does not do anything
        }

        #endregion
    }
}
