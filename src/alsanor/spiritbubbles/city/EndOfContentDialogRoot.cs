using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace alsanor.spiritbubbles.city {
	/// <summary>
	/// Closes only through its close button, since back presses are passed on unhandled.
	/// </summary>
	public class EndOfContentDialogRoot : foundation.AnimatedModalSceneRoot {
		public Button closeButton;
		public Image leftCharacter;
		public Image rightCharacter;
		public Image pawImage;
		public TextMeshProUGUI label;
		public CanvasGroup closeButtonCanvasGroup;

		public override void OnPostConstruct() {
			closeButton.AddClickListener(HandleCloseButton);
		}
		
		protected override bool HandleBackButton() {
			// We need to be able to go back to the city, so we are not going to handle the back button
			return false;
		}

		void HandleCloseButton() {
			Dismiss();
		}
		
	}
}
