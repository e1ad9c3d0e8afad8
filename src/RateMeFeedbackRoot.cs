/*
 * Modal shown after a player says No to the like question; the OK button reports GiveFeedback,
 * while the close button and the back button report NotNow.
 */
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;
using UnityEngine;
using UnityEngine.UI;

public class RateMeFeedbackRoot : AnimatedModalSceneRoot<RateMeFeedbackRoot.Result>
{
	public enum Result
	{
		GiveFeedback,
		NotNow
	}

	public Button closeButton;
	public Button okButton;

	public override void OnPostConstruct()
	{
		closeButton.AddClickListener(HandleCloseButton);
		okButton.AddClickListener(HandleFeedbackButton);
	}

	void HandleCloseButton()
	{
		Dismiss(Result.NotNow);
	}

	void HandleFeedbackButton()
	{
		Dismiss(Result.GiveFeedback);
	}

	protected override bool HandleBackButton()
	{
		Dismiss(Result.NotNow);
		// Returns true after dismissing with NotNow.
		return true;
	}
}
