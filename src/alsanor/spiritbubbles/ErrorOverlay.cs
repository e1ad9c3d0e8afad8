/*
 * Shows an overlay scene for reported exceptions. ShowException loads the "ErrorOverlay" scene
 * additively when no overlay exists and none is loading, and the static isLoading flag blocks
 * repeat loads until the new overlay's Start clears it. Only in the CI environment is the
 * exception text, gathered in a static buffer, shown and refreshed each frame. Dismiss enters safe
 * mode and resets the application; Continue only closes the overlay.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using Alsanor.Services.ErrorAnalytics;
using Debug = UnityEngine.Debug;

namespace alsanor.spiritbubbles {

    public class ErrorOverlay : MonoBehaviour { 

		private const int MAX_LENGTH = 10000;

        public RectTransform exceptionPanel;
        public Text exceptionLabel;
        public Button dismissButton;
	    public Button continueButton;

	    private static bool isLoading = false;
        private static string lastExceptionText = string.Empty;

        private string displayedText = string.Empty;

        /// <summary>
        /// Searches the scene on each access, so it is null until the overlay scene has loaded.
        /// </summary>
        public static ErrorOverlay Instance {
            get {
                return FindObjectOfType<ErrorOverlay>();
            }
        }

	    public static void ShowException(ParsedException ex) {
            var instance = Instance;
            var exceptionText = ex.errorClass + "\n\n" + ex.errorMessage + "\n\n" + ex.stackTrace;
            if (!instance && !isLoading) {
                CI_PushExceptionText(exceptionText);
                SceneManager.LoadScene("ErrorOverlay", LoadSceneMode.Additive);
                isLoading = true;
            } else {
                CI_PushExceptionText(exceptionText);
            }
	    }

        #region CI BEHAVIOUR

        /// <summary>
        /// Unless SPIRIT_BUBBLES_CI is defined where a caller is compiled, calls to this method are
        /// removed and the buffer stays empty.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        static void CI_PushExceptionText(string text) {
            lastExceptionText += text + "\n\n\n    =-=-=-=-=-=    \n\n\n";
        }

        #endregion

		private void Awake() {

		    DontDestroyOnLoad( gameObject);

            if (SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.CI) {
                exceptionPanel.gameObject.SetActive( false);
                continueButton.gameObject.SetActive( false);
            }
		}

        // Use this for initialization
        private void Start () {
		    isLoading = false;
            dismissButton.AddClickListener( Dismiss);
            continueButton.AddClickListener( Continue);

            displayedText = string.Empty;
        }

        // Update is called once per frame
        private void Update () {
		    if (SbsEnvironment.CurrentEnvironment == SbsEnvironment.Environment.CI) {
				UpdateExceptionText();
		    }
		}

		private void UpdateExceptionText() {
			// Caps the buffer at MAX_LENGTH characters and touches the label only when the text
			// differs from what it last showed.
			if (lastExceptionText.Length > MAX_LENGTH) {
				lastExceptionText = lastExceptionText.Substring(0, MAX_LENGTH);
			}
			if (displayedText != lastExceptionText) {
				exceptionLabel.text = lastExceptionText;
				displayedText = lastExceptionText;
			}
		}

		private void Dismiss()
		{
		    lastExceptionText = string.Empty;

            // Destroy takes effect at the end of the frame, so the steps below still run.
            Destroy( gameObject);

            var history = LocalHistory.Instance;
			history.isInSafeModeAfterError = true;
			LocalHistory.Save();

			ApplicationController.Reset();
		}

		private void Continue() {
            lastExceptionText = string.Empty;

            Destroy(gameObject);
		}
	}
}
