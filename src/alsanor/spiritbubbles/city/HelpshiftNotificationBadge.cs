/*
 * Shows the badge image only while the help service reports one or more notifications, checking
 * the count every frame after Setup stores the service.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.city {
	
	public class HelpshiftNotificationBadge : MonoBehaviour {
		public Image image;
		
		IHelpshiftService _helpshiftService;

		public void Setup( IHelpshiftService helpshiftService ) {
			_helpshiftService = helpshiftService;
			image.enabled = false;
			
			// With the flag off no polling starts, and the image stays hidden as set above.
			if(FeatureFlagsContainer.Instance.helpshift)
				StartCoroutine(UpdateNotificationBadge());
		}

		IEnumerator UpdateNotificationBadge() {
			while(true) {
				int notificationCount = _helpshiftService.GetNotificationCount();
				image.enabled = notificationCount > 0;
				yield return null;
			}
		}
	}
}
