/*
 * Adds one life when the count is below the maximum that the config gives for this lives model.
 * The base command saves only if the count changed.
 */
using System;

namespace alsanor.spiritbubbles.application
{
    public class AddLiveCommand : BaseChangeLivesCommand
    {
        [Inject]
        public ConfigService _configService { private get; set; }

        protected override void ChangeLives(LivesModel livesModel, DateTime now) {
            LivesConfig livesConfig = _configService.GetConfig<LivesConfig>();
            if (livesModel.lives < livesConfig.GetLivesMax(livesModel)) {
                livesModel.lives++;
            }
        }
    }
}
