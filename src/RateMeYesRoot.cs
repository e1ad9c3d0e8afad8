/*
 * Follow-up shown to players who answered Yes, reporting RateNow, Never or AskLater.
 */
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;
using UnityEngine.UI;

public class RateMeYesRoot : AnimatedModalSceneRoot<RateMeYesRoot.Result>
{
	public enum Result
	{
		AskLater,
		RateNow,
		Never
	}

	public Button closeButton;
	public Button rateNowButton;
	public Button laterButton;
	public Button neverButton;

	public override void OnPostConstruct()
	{
		rateNowButton.AddClickListener(HandleRateNowButtonClicked);
		neverButton.AddClickListener(HandleNeverButtonClicked);
		closeButton.AddClickListener(HandleCloseButtonClicked);
		// The later and close buttons share one handler, so both produce AskLater and the caller
		// cannot tell them apart.
		laterButton.AddClickListener(HandleCloseButtonClicked);
	}

	void HandleRateNowButtonClicked()
	{
		Dismiss(Result.RateNow);
	}

	void HandleNeverButtonClicked()
	{
		Dismiss(Result.Never);
	}

	void HandleCloseButtonClicked()
	{
		Dismiss(Result.AskLater);
	}

	protected override bool HandleBackButton()
	{
		return false; // we dont want to use the back button 
	}
}
