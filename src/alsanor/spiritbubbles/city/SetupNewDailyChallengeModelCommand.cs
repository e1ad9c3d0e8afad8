/*
 * Builds a fresh daily challenge model. Execute gives it a new uuid, a weighted random reward from
 * the config, a refresh time at the configured hour and minute, and nodes picked by
 * SelectDailyChallengeLevelsCommand. It also sets a rolling history of recent objectives, an
 * objective drawn using that history, and the current city. The model is only returned; the caller
 * stores and saves it.
 */
using System; 
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.city
{
		public class SetupNewDailyChallengeModelCommand : BaseCommand {
			/// <summary>
			/// Length of the objective history: at most two past objectives are kept.
			/// </summary>
			public const int MAX_MEMORY = 2;

			[Inject]
			public UserDataModel _userDataModel { private get; set; }
			[Inject]
			public ConfigService _configService { private get; set; }
			[Inject]
			public IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptions { private get; set; }
			[Inject]
			public CommandFactory _commandFactory { private get; set; }

			DailyChallengeConfig _dailyChallengeConfig;

			public virtual DailyChallengeModel Execute() {
				DailyChallengeModel result = new DailyChallengeModel();
				DailyChallengeModel priorDailyChallengeModel = _userDataModel.inventory.dailyChallengeModel;
				result.uuid = Guid.NewGuid().ToString("N");
				_dailyChallengeConfig = _configService.GetConfig<DailyChallengeConfig>();
				result.reward = SelectReward(_dailyChallengeConfig.possibleRewards);
				result.collected = false;
				result.refreshTime = NextRefreshTime(DateTime.Now, _dailyChallengeConfig.refreshTimeHour,_dailyChallengeConfig.refreshTimeMinute);
				result.creationTime = DateTime.Now;
				result.remainingNodes = _commandFactory.Get<SelectDailyChallengeLevelsCommand>().Execute(_dailyChallengeConfig.levelsRequired);
				// valid is false whenever fewer nodes were found than levelsRequired.
				result.valid = result.remainingNodes.Count == _dailyChallengeConfig.levelsRequired;
				// The history comes from the prior model, which must still be in the inventory
				// when this runs.
				result.pastObjectives = CreateObjectiveHistory(priorDailyChallengeModel.pastObjectives, priorDailyChallengeModel.objective, priorDailyChallengeModel.valid);
				result.objective = _dailyChallengeItemDescriptions.GetRandomIndex(result.pastObjectives);
				result.city = _userDataModel.progress.worldProgress.currentCity;

				return result;
			}

			Reward SelectReward(List<RewardPossibility> possibleRewards) {
				int possibilityCount = possibleRewards.Count;
				// Every reward is enabled, and each one's chance is its weight for
				// RandomIndexGenerator.
				float[] possibilityChances = new float[possibilityCount];
				bool[] possibilitiesEnabled = new bool[possibilityCount];
				for(int i = 0; i < possibilityCount; i++) { 
					possibilityChances[i] = possibleRewards[i].chance;
					possibilitiesEnabled[i] = true;
				}
				int rewardIndex = RandomIndexGenerator.GetIndex(possibilityChances, possibilitiesEnabled);

				BoostType boostType = possibleRewards[rewardIndex].boostType;

				//set the rewards with the reward chances
				return new Reward(boostType, possibleRewards[rewardIndex].count);
			}

			public static DateTime NextRefreshTime(DateTime currentTime, int refreshTimeHour, int refreshTimeMinute)
			{
				// Example: with a 4:00 refresh at 14:30, today's 4:00 has passed, so tomorrow's
				// 4:00 is returned; at 3:00 today's is kept. At exactly 4:00 the time also moves
				// to the next day because the test is <=. Seconds are always zero.
				DateTime result = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, refreshTimeHour, refreshTimeMinute, 0);
				if (result <= currentTime) {
					result = result.AddDays(1);
				}
				return result;
			}

			/// <summary>
			/// The prior list is changed in place and returned, so the new model holds the same
			/// list object. Oldest entries are dropped first: with MAX_MEMORY 2 and history [a, b],
			/// adding c gives [b, c]. An invalid prior challenge leaves the list unchanged.
			/// </summary>
			List<int> CreateObjectiveHistory(List<int> pastObjectives, int lastObjective, bool isPriorValid) {
				if (isPriorValid) {
					while(pastObjectives.Count >= MAX_MEMORY) {
						pastObjectives.RemoveAt(0);
					}
					pastObjectives.Add(lastObjective);
				}
				return pastObjectives;
			}
		}
}
