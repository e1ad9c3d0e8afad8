/*
 * Sends one analytics event describing the current daily challenge. The event holds its uuid,
 * city, remaining node count, objective, reward amount and type, a state string and a numeric
 * creation day. A model without a reward is repaired on the spot instead of tracked.
 */
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.city
{
    public class TrackDailyChallengeCommand : BaseCommand {
			[Inject]
			public UserDataModel _userDataModel { private get; set; }
			[Inject]
			public ITrackingService _trackingService { private get; set; }

			public virtual void Execute()
			{
				IUserInventoryReadonly userInventory = _userDataModel.GetInventory();
				DailyChallengeModel dailyChallengeModel = userInventory.GetDailyChallengeModel();
				// A null reward is replaced with an empty one and the model is marked invalid, and
				// no event is sent; the change is made on the model itself.
				if (dailyChallengeModel.reward == null) {
					dailyChallengeModel.reward = new Reward();
					dailyChallengeModel.valid = false;
					SBDebug.LogWarning("Daily challenge reward was null");
					return;
				}

				Dictionary<string, object> dayliChallengeData = new Dictionary<string, object>();
				dayliChallengeData["uuid"] = dailyChallengeModel.uuid;
				dayliChallengeData["city"] = dailyChallengeModel.city;
				dayliChallengeData["itms_remain"] = dailyChallengeModel.remainingNodes.Count;
				dayliChallengeData["o_index"] = dailyChallengeModel.objective;
				dayliChallengeData["r_amount"] = dailyChallengeModel.reward.count;
				dayliChallengeData["r_type"] = (int) dailyChallengeModel.reward.type;
				dayliChallengeData["chl_state"] = GetDailyChallengeState(dailyChallengeModel);
				dayliChallengeData["start_ts"] = GetCreationDayTimestamp(dailyChallengeModel.creationTime);

				_trackingService.TrackDailyChallenge(dayliChallengeData);
			}

			/// <summary>
			/// Checks run in precedence order: invalid wins over collected, and collected over time
			/// up, so a collected challenge past its refresh time reports collected.
			/// </summary>
			string GetDailyChallengeState(DailyChallengeModel dailyChallenge) {
				if(!dailyChallenge.valid) {
					return "invalid";
				}

				if(dailyChallenge.collected) {
					return "collected";
				}

				if(dailyChallenge.TimeUp()) {
					return "timeup";
				}
				
				return "in_progress";
			}


			/// <summary>
			/// Packs the date into the digits year, month, day: month 3 and day 7 add 307 to year
			/// times 10000. The time of day is dropped.
			/// </summary>
			int GetCreationDayTimestamp(System.DateTime creationTime) {
				return creationTime.Year * 10000 + creationTime.Month * 100 + creationTime.Day;
			}
		}
}
