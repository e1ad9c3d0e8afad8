/*
 * Asks the player to confirm quitting. Quit records a tracking event and then dismisses with Quit;
 * the close button and the back button dismiss with Back.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace alsanor.spiritbubbles.city {
	public class QuitDialogRoot : foundation.AnimatedModalSceneRoot<QuitDialogRoot.UserAction> {
		public enum UserAction {
			Back,
			Quit
		}
		
		[Inject]
		public application.ITrackingService _trackingService { private get; set; }

		public Button closeButton;
		public Button quitButton;

		public override void OnPostConstruct() {
			closeButton.AddClickListener(HandleCloseButton);
			quitButton.AddClickListener(HandleQuitButton);
		}
		
		void HandleQuitButton() {
			// The event is sent before the dialog is dismissed, with null passed as its second
			// argument.
			_trackingService.TrackEvent("quit", null);
			Dismiss(UserAction.Quit);
		}

		void HandleCloseButton() {
			Dismiss(UserAction.Back);
		}
		
		protected override bool HandleBackButton() {
			HandleCloseButton();
			return true;
		}
	}
	
}
