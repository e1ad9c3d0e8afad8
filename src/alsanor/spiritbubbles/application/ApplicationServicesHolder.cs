/*
 * Exposes the injected config, tracking and payment services through a scene object, so static
 * code such as ApplicationController.Reset can reach them with FindInstance.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application {
    public class ApplicationServicesHolder : MonoBehaviour {
        [Inject]
        public ConfigService ConfigService { get; set; }
        [Inject]
        public ITrackingService TrackingService { get; set; }
        [Inject]
        public IPaymentService PaymentService { get; set; }

        public static ApplicationServicesHolder FindInstance() {
            return FindObjectOfType<ApplicationServicesHolder>();
        }
    }
}
