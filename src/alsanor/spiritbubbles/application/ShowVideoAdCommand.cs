/*
 * Plays one rewarded video ad as a coroutine and records how it ended. ExecuteAsync stores the
 * origin and level for tracking and starts Run. Run subscribes to service status changes, shows
 * the ad and waits frame by frame until the reward callback or a status change calls
 * FinishShowingWithResult. That method tracks the outcome, clears the waiting flag and sets
 * Result, so callers should read Result only after yielding on the returned coroutine. Afterwards
 * the listener is removed and ads are refreshed.
 */
using System;
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class ShowVideoAdCommand : BaseAsyncCommand
	{
		/// <summary>
		/// Success is an alias for End, so both share one value and fall into the same switch case.
		/// </summary>
		public enum ShowResult
		{
			End,
			Fail,
			Cancel,
			Success = End
		}

		private string _origin;

		private int _levelId;

		private bool _isShowingAd;

		/// <summary>
		/// Real time rather than scaled game time, so changing the time scale does not distort the
		/// measured ad length.
		/// </summary>
		private float _adStartTime;

		[Inject]
		public IVideoAdsService _videoAdsService
		{
			private get;
			set;
		}

		[Inject]
		public CommandFactory _commandFactory
		{
			private get;
			set;
		}

		public ShowResult Result
		{
			get;
			private set;
		}

		public Coroutine ExecuteAsync(string origin, int levelId)
		{
			_origin = origin;
			_levelId = levelId;
			return StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			SBDebug.AddBreadcrumb("Starting to watch a video ad");
			_videoAdsService.VideoAdsStatusUpdatedSignal.AddListener(HandleVideoAdsStatusUpdated);
			_isShowingAd = true;
			_adStartTime = Time.realtimeSinceStartup;
			Track("start");
			_videoAdsService.ShowAd(delegate(string currency, int amount)
			{
				HandleReward(currency, amount);
			});
			// Polls once per frame; if neither the reward callback nor an ending status arrives,
			// the coroutine keeps waiting.
			while (_isShowingAd)
			{
				yield return null;
			}
			_videoAdsService.VideoAdsStatusUpdatedSignal.RemoveListener(HandleVideoAdsStatusUpdated);
			_commandFactory.Get<RefreshVideoAdsCommand>().Execute();
			SBDebug.AddBreadcrumb("Finished watching a video ad");
		}

		private void HandleReward(string currency, int amount)
		{
			string rewardData = $"currency={currency}, amount={amount}";
			SBDebug.AddBreadcrumb("Finished watching video ad, rewards: " + rewardData);
			// Only a reward of exactly one life is accepted; e.g. lives with amount 2, or any
			// other currency, is tracked as a failure and grants nothing.
			if (currency == VideoAdsConstants.CURRENCY_LIVES && amount == 1)
			{
				AwardLives(amount);
				FinishShowingWithResult(ShowResult.End);
			}
			else
			{
				SBDebug.LogError("Invalid video ad reward format", rewardData);
				FinishShowingWithResult(ShowResult.Fail);
			}
		}

		private void AwardLives(int amount)
		{
			for (int i = 0; i < amount; i++)
			{
				// Each life is added with the current UTC time.
				_commandFactory.Get<AddLiveCommand>().Execute(DateTime.UtcNow);
			}
		}

		private void HandleVideoAdsStatusUpdated(VideoAdsService.State newState)
		{
			switch (newState)
			{
			default:
				FinishShowingWithResult(ShowResult.Fail);
				SBDebug.LogWarning("Unexpected VideoAdsService state while watching an ad", newState.ToString());
				break;
			// These intermediate states leave the ad running; only the cases below end the wait.
			case VideoAdsService.State.RequestingCurrency:
			case VideoAdsService.State.AwardedCurrency:
			case VideoAdsService.State.CompletedOffer:
				break;
			case VideoAdsService.State.AbortedOffer:
				FinishShowingWithResult(ShowResult.Cancel);
				break;
			case VideoAdsService.State.OffersUnavailable:
			case VideoAdsService.State.DeviceBlacklisted:
			case VideoAdsService.State.Error:
				FinishShowingWithResult(ShowResult.Fail);
				break;
			}
		}

		private void FinishShowingWithResult(ShowResult result)
		{
			switch (result)
			{
			case ShowResult.End:
				Track("end");
				break;
			case ShowResult.Fail:
				Track("fail");
				break;
			case ShowResult.Cancel:
				Track("cancel");
				break;
			}
			_isShowingAd = false;
			Result = result;
		}

		private void Track(string userAction, int netLives = 0)
		{
			// Whole seconds since the ad started, truncated; e.g. 31.8 seconds gives 31.
			int adTime = (int)(Time.realtimeSinceStartup - _adStartTime);
			VideoAdTrackingData trackingData = new VideoAdTrackingData(adTime, _origin, _levelId, "fyber", userAction, netLives);
			_commandFactory.Get<TrackVideoAdCommand>().Execute(trackingData);
		}
	}
}
