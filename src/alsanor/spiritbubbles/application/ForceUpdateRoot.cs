/*
 * Scene root for the force-update screen; its only action opens the current update URL and plays a
 * click sound.
 */
using alsanor.spiritbubbles.foundation;

using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class ForceUpdateRoot : SceneRoot
    {
        public Button updateButton;

        private void Awake()
        {
            // The object is kept across scene loads, and the loading overlay is hidden as soon as
            // it wakes.
            DontDestroyOnLoad(gameObject);
            LoadingRoot.ForceHide();
        }

        private void Start()
        {
            updateButton.AddClickListener(HandleUpdateButton);
        }

        private void HandleUpdateButton()
        {
            var url = SbsEnvironment.CurrentUpdateURL;
            Application.OpenURL(url);

            AudioEngine.Instance.PlaySFX(Sounds.UI.BIG_BUTTON_CLICK);
        }
    }
}
