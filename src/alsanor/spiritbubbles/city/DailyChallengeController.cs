/*
 * Watches the daily challenge once per second. It listens to the timer service from
 * post-construction until deconstruction. On each tick it either announces that the current
 * challenge has expired and redraws the city, or sends the remaining time to the UI.
 */
using System;
using UnityEngine;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.city {
	public class DailyChallengeController : BaseCommandController {
		[Inject]
		public ITimerServiceEngine _timerServiceEngine { private get; set; }
		[Inject]
		public ICityEngine _cityEngine { private get; set; }
		[Inject]
		public CityModel _cityModel { private get; set; }
		[Inject]
		public UserDataModel _userDataModel { private get; set; }
		[Inject]
		public CitySignals _citySignals { private get; set; }

		string _timedOutDailyChallengeUUID = string.Empty;

		protected override void OnPostConstruct() {
			_timerServiceEngine.perSecondUpdateSignal.AddListener(TimerTick);
		}

		protected override void OnDeconstruct() {
			_timerServiceEngine.perSecondUpdateSignal.RemoveListener(TimerTick);
		}

		private void TimerTick(DateTime utcNow) {
			DailyChallengeModel dailyChallengeModel = _userDataModel.GetInventory().GetDailyChallengeModel();

			// Storing the expired challenge's uuid makes the time-up signal and the city update
			// fire once per challenge. Later ticks for the same uuid fall through to the IsActive
			// branch.
			if (dailyChallengeModel.TimeUp() && _timedOutDailyChallengeUUID != dailyChallengeModel.uuid)
			{
				_timedOutDailyChallengeUUID = dailyChallengeModel.uuid;
				_citySignals.dailyChallengeSignals.timeUpDailyChallenge.Dispatch(_timedOutDailyChallengeUUID);
				_cityEngine.UpdateCity(_cityModel);
			}
			else if (dailyChallengeModel.IsActive())
			{
				// Remaining time is measured against local DateTime.Now, the same clock the
				// refresh time is built from.
				TimeSpan timeLeft = dailyChallengeModel.refreshTime.Subtract(DateTime.Now);
				_citySignals.dailyChallengeSignals.tickDailyChallenge.Dispatch(timeLeft);
			}
		}
	}
}
