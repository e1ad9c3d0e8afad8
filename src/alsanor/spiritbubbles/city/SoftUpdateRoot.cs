/*
 * Modal for a soft update: OnPostConstruct wires its two buttons, and the dismiss button just
 * closes it. The update button tracks an event, opens SbsEnvironment.CurrentUpdateURL through
 * Unity's Application.OpenURL, and then closes the modal.
 */
using UnityEngine.UI;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city
{
    public class SoftUpdateRoot : AnimatedModalSceneRoot
    {
        public Button updateButton;
        public Button dismissButton;

        [Inject]
        public ITrackingService _trackingService { private get; set; }

        public override void OnPostConstruct()
        {
            updateButton.AddClickListener(HandleUpdateButton);
            dismissButton.AddClickListener(Dismiss);
        }

        private void HandleUpdateButton()
        {
            _trackingService.TrackEvent("soft_update_clicked");
            var downloadURL = SbsEnvironment.CurrentUpdateURL;
            UnityEngine.Application.OpenURL(downloadURL);
            Dismiss();
        }
    }
}
