/*
 * Runs the whole rate-me flow as a coroutine. It records that the prompt was shown, asks whether
 * the player likes the game, and then branches into the rate dialog or the feedback dialog. Each
 * dialog is fetched from the command factory and awaited with yield return before its UserAction
 * is read. Every step is reported to the tracking service with a running step number. Choices that
 * should stop future prompts are written to LocalHistory and saved at once.
 */
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using System.Collections;

public class ShowRateMeDialogCommand : AsyncCommand
{
	[Inject]
	public CommandFactory _commandFactory { protected get; set; }
	
	[Inject]
	public IHelpshiftService _helpshiftService { protected get; set; }

	[Inject]
	public ITrackingService _trackingService { protected get; set; }

	protected override IEnumerator Run()
	{
		SBDebug.AddBreadcrumb("ShowRateMeDialog");
		// This is read before OnShowRateMe updates the history. The history is saved before any
		// dialog appears, so the showing is recorded even if the flow is never answered.
		bool isUpdate = LocalHistory.Instance.ShouldRateMeBeConsideredUpdate();
		LocalHistory.Instance.OnShowRateMe();
		LocalHistory.Save();
					
		// Incremented after each tracked event, so a Yes then RateNow run sends start 0, yes_like
		// 1 and rate_app_now 2.
		int stepIndex = 0;

		_trackingService.TrackRatingFunnel("start", stepIndex);
		stepIndex++;

		ShowModalDialogCommand<RateMeYesNoRoot, RateMeYesNoRoot.Result> yesNoDialog = _commandFactory.Get<ShowModalDialogCommand<RateMeYesNoRoot, RateMeYesNoRoot.Result>>();

		yield return yesNoDialog.ExecuteAsync(root =>
			{
				root.Configure(isUpdate);
			});

		switch (yesNoDialog.UserAction)
		{
			case RateMeYesNoRoot.Result.Yes:
				SBDebug.AddBreadcrumb("RateMe:Yes");

				_trackingService.TrackRatingFunnel("yes_like", stepIndex);
				stepIndex++;

				ShowModalDialogCommand<RateMeYesRoot, RateMeYesRoot.Result> yesDialog = _commandFactory.Get<ShowModalDialogCommand<RateMeYesRoot, RateMeYesRoot.Result>>();

				yield return yesDialog.ExecuteAsync(null);

				bool neverAskAgain = false;
				switch (yesDialog.UserAction)
				{
					case RateMeYesRoot.Result.Never:
						_trackingService.TrackRatingFunnel("never", stepIndex);
						stepIndex++;
						neverAskAgain = true;
						break;
					case RateMeYesRoot.Result.AskLater:
						_trackingService.TrackRatingFunnel("later", stepIndex);
						stepIndex++;
						break;
					case RateMeYesRoot.Result.RateNow:
						_trackingService.TrackRatingFunnel("rate_app_now", stepIndex);
						stepIndex++;

						string url = SbsEnvironment.CurrentUpdateURL;

						UnityEngine.Application.OpenURL(url);
						
						// On Android, opening the store link also sets neverShowAgain; on other
						// platforms RateNow leaves the prompt eligible again.
						if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
						{
							neverAskAgain = true;
						}
						break;
				}

				if (neverAskAgain)
				{
					// Persist "never" state in local history
					LocalHistory.Instance.rateMe.neverShowAgain = true;
					LocalHistory.Save();
				}
				
				break;

			case RateMeYesNoRoot.Result.No:
				SBDebug.AddBreadcrumb("RateMe:No");

				_trackingService.TrackRatingFunnel("no_dont_like", stepIndex);
				stepIndex++;

				// Persist "no" state in local history
				LocalHistory.Instance.rateMe.didNotLikeCurrentVersion = true;
				LocalHistory.Save();

				// The dislike flag is already saved at this point, so it stays set whichever
				// button closes the feedback dialog.
				ShowModalDialogCommand<RateMeFeedbackRoot, RateMeFeedbackRoot.Result> feedbackDialog = _commandFactory.Get<ShowModalDialogCommand<RateMeFeedbackRoot, RateMeFeedbackRoot.Result>>();

				yield return feedbackDialog.ExecuteAsync(null);

				RateMeFeedbackRoot.Result feedbackResult = feedbackDialog.UserAction;

				switch (feedbackResult)
				{
					case RateMeFeedbackRoot.Result.GiveFeedback:

						_helpshiftService.ShowRatingFeedback();

						// Show Thank you dialog
						yield return _commandFactory.Get<ShowModalDialogCommand<RateMeThankYouRoot>>().ExecuteAsync(null);


						// Tracked only after the thank-you dialog closes, so submitted_feedback
						// comes after it.
						_trackingService.TrackRatingFunnel("submitted_feedback", stepIndex);
						stepIndex++;
						break;

					case RateMeFeedbackRoot.Result.NotNow:
						_trackingService.TrackRatingFunnel("no_feedback", stepIndex);
						stepIndex++;
						break;	
				}

				break;
			case RateMeYesNoRoot.Result.Cancel:
				// Cancel only tracks the event and saves no flag, so later prompts remain possible
				// if the conditions allow.
				_trackingService.TrackRatingFunnel("cancel", stepIndex);
				stepIndex++;
				break;
		}

		yield break;
	}
}
