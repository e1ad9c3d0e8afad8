/*
 * Scene root for the forced-update screen. It persists across scene loads and zeroes the loading
 * screen's display count on Awake, so an open loading screen dismisses itself. The button opens
 * the update URL for the current environment and plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles
{
    public class ForceUpdateRoot : SceneRoot
    {
        public Button updateButton;

        void Awake()
        {
	        DontDestroyOnLoad( gameObject );
		    // The loading root watches this count in its Update and dismisses itself once it reads
		    // zero.
		    LoadingRoot.ForceHide();
        }

        void Start()
        {
            updateButton.onClick.AddListener(HandleUpdateButton);
        }

        private void HandleUpdateButton()
        {
            string updateUrl = SbsEnvironment.CurrentUpdateURL;
            Application.OpenURL(updateUrl);
            AudioEngine.Instance.PlaySFX(Sounds.UI.BIG_BUTTON_CLICK);
        }
    }
}
