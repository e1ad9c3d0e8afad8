/*
 * Thank-you modal with no result value; both buttons dismiss it, and HandleBackButton dismisses
 * nothing and returns false.
 */
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;
using UnityEngine.UI;

public class RateMeThankYouRoot : AnimatedModalSceneRoot
{

	public Button closeButton;
	public Button okButton;

	public override void OnPostConstruct()
	{
		closeButton.AddClickListener(HandleCloseButton);
		okButton.AddClickListener(HandleCloseButton);
	}

	void HandleCloseButton()
	{
		Dismiss();
	}

	protected override bool HandleBackButton()
	{
		return false;
	}
}
