/*
 * Shows the time left as hours:minutes:seconds and switches to lowTimeColor under ten minutes or
 * once time has run out. The label's text and colour are written only when they change.
 */
using TMPro;
using UnityEngine;
using Alsanor.Signals;

namespace alsanor.spiritbubbles.city {
    public class DailyChallengeTimerPanel : MonoBehaviour {
        public TextMeshProUGUI timerLabel;

        /// <summary>
        /// The last text and colour written, used to skip redundant writes to the label.
        /// </summary>
        private string _timerTextDisplayed;
        private Color _timerColorDisplayed;

        public Color standardColor = Color.white;
        public Color lowTimeColor = Color.red;
        public Signal timeUpSignal = new Signal();

        public void Setup(System.DateTime refreshTime) {
            // The label is set to white rather than standardColor. Because the cached colour
            // starts at the default value, the first update still writes the computed colour.
            timerLabel.color = Color.white;
            // Remaining time is measured against the local clock.
            UpdateTimerLabel(refreshTime.Subtract(System.DateTime.Now));
        }

        public void UpdateTimerLabel(System.TimeSpan timeRemaining) {
            string timerText = string.Empty;
            Color timerColor = standardColor;

            // Negative time is clamped to 00:00:00 and shown in the low colour; anything below ten
            // minutes gets the low colour as well.
            if (timeRemaining.TotalMilliseconds < 0) {
                timeRemaining = new System.TimeSpan(0, 0, 0);
                timerColor = lowTimeColor;
            } else if (timeRemaining.TotalMinutes < 10) {
                timerColor = lowTimeColor;
            }

            // Only the Hours component is shown, so whole days drop out: 1 day 2 h 3 m 4 s
            // displays as 02:03:04.
            timerText = string.Format(
                "{0:D2}:{1:D2}:{2:D2}",
                timeRemaining.Hours,
                timeRemaining.Minutes,
                timeRemaining.Seconds
            );

            if (timerText != _timerTextDisplayed) {
                timerLabel.text = timerText;
                _timerTextDisplayed = timerText;
            }

            if (timerColor != _timerColorDisplayed) {
                timerLabel.color = timerColor;
                _timerColorDisplayed = timerColor;
            }
        }
    }
}
