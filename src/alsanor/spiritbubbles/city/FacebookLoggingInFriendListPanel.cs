/*
 * Logging-in panel that also shows the player's level score from scoreData. The label is set once
 * during configuration and is not refreshed afterwards.
 */
using TMPro;
using alsanor.spiritbubbles.application;
using UnityEngine;

namespace alsanor.spiritbubbles.city
{
    public class FacebookLoggingInFriendListPanel : FacebookLoggingInPanel
    {
        public TextMeshProUGUI scoreLabel;

        protected override void OnConfigure()
        {
            base.OnConfigure();
            scoreLabel.text = L.FormatNumber(FacebookUIDataProvider.scoreData.score);
        }
    }
}
