/*
 * Fades a UI dialog in and out through a CanvasGroup, then destroys its own GameObject once it is
 * hidden. Awake makes it fully transparent and Show fades it to opaque after a one-second delay.
 * Hide cancels any pending show before fading out. Both tweens run on unscaled time, so they play
 * even while time scale is zero.
 */
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class GameplayScrollSkipDialogRoot : SceneRoot
    {
        //--------------------------------------
        // Drag n drop properties
        //--------------------------------------

        public Camera uiCamera;
        public CanvasGroup canvasGroup;
        //--------------------------------------
        // NonSerializable variables
        //--------------------------------------
        private Sequence _showSequence;

        //--------------------------------------
        // Methods
        //--------------------------------------
        public override void OnPostConstruct()
        {
            // The camera's draw order comes from this scene root, not from a value set in the
            // prefab.
            uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);

        }

        public void Show()
        {
            // Inserting at time 1 delays the fade by one second. OnKill clears the field, so Hide
            // only kills a sequence that is still alive.
            _showSequence = DOTween.Sequence()
                .Insert(1, canvasGroup.DOFade(1, 0.3f))
                .SetAutoKill()
                .SetRecyclable()
                .SetUpdate(true)
                .OnKill(() => _showSequence = null);

        }
        public void Hide()
        {
            // The show sequence is killed first so it cannot keep fading the dialog back in while
            // the hide fade runs.
            _showSequence?.Kill();

            canvasGroup.DOFade(0, 0.3f)
                .OnComplete(DestroyScene)
                .SetAutoKill()
                .SetRecyclable()
                .SetUpdate(true);
        }
        private void DestroyScene()
        {
            Destroy(gameObject);
        }
        private void Awake()
        {
            // The dialog stays invisible until Show fades it in.
            canvasGroup.alpha = 0;
        }
    }
}
