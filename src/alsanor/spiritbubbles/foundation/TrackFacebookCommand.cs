/*
 * Packs the given action string into a dictionary under the "action" key and passes it to the
 * injected tracking service's Facebook tracking call.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.foundation
{
    public class TrackFacebookCommand : BaseCommand
    {
        [Inject]
        public ITrackingService _trackingService { private get; set; }

        public void Execute(string action)
        {
            var customData = new Dictionary<string, object>();
            customData["action"] = action;
            _trackingService.TrackFacebook(customData);
        }
    }
}
