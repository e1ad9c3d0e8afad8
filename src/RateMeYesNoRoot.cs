/*
 * First rate-me question, asking whether the player likes the game; Configure picks the wording,
 * and the three buttons report Yes, No or Cancel.
 */
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;
using UnityEngine.UI;
using TMPro;

public class RateMeYesNoRoot : AnimatedModalSceneRoot<RateMeYesNoRoot.Result>
{
	public TextMeshProUGUI label;
	public Button yesButton;
	public Button noButton;
	public Button closeButton;

	public enum Result
	{
		Cancel,
		Yes,
		No
	}

	public override void OnPostConstruct()
	{
		yesButton.AddClickListener(HandleYesButtonClicked);
		noButton.AddClickListener(HandleNoButtonClicked);
		closeButton.AddClickListener(HandleCloseButtonClicked);
	}

	/// <summary>
	/// Called from ShowRateMeDialogCommand's ExecuteAsync callback; isUpdate true selects the
	/// update-specific text key instead of the general one.
	/// </summary>
	public void Configure(bool isUpdate)
	{
		if (isUpdate)
		{
			label.text = L.Format(LocaKeys.RATE_ME_do_you_like_update);
		}
		else
		{
			label.text = L.Format(LocaKeys.RATE_ME_do_you_like);
		}
	}

	void HandleYesButtonClicked()
	{
		Dismiss(Result.Yes);
	}

	void HandleNoButtonClicked()
	{
		Dismiss(Result.No);
	}

	void HandleCloseButtonClicked()
	{
		Dismiss(Result.Cancel);
	}

	protected override bool HandleBackButton()
	{
		return false; // we dont want to use the back button 
	}
}
