/*
 * Catches up life regeneration to the given time, adding one life for each elapsed interval until
 * the lives are full.
 */
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class UpdateLivesCommand : BaseCommand
    {
        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }
		
		[Inject]
		public ConfigService _configService { private get; set; }

        public void Execute(DateTime now) {
            if (_userDataModel.inventory == null) {
                return;
            }
            LivesConfig livesConfig = _configService.GetConfig<LivesConfig>();
            LivesModel livesModel = _userDataModel.inventory.livesModel;

            // For example, with a 600 s interval, next time T, now T+1500 s and 2 of 5 lives,
            // lives are added at T, T+600 and T+1200. The loop then stops because T+1800 is after
            // now. Once lives are full, the time stops advancing.
            while (!livesConfig.IsFull(livesModel) && livesModel.nextIncrementTime <= now) {
                _commandFactory.Get<AddLiveCommand>().Execute(now);
                livesModel.nextIncrementTime =
                    livesModel.nextIncrementTime.AddSeconds(livesConfig.incrementTimeIntervalSeconds);
            }
        }
    }
}
