/*
 * Spends one life and never lets the count go below zero.
 */
using System;
using UnityEngine;

namespace alsanor.spiritbubbles.application
{
    public class UseLiveCommand : BaseChangeLivesCommand {

		[Inject]
		public ConfigService _configService { private get; set; }

        protected override void ChangeLives(LivesModel livesModel, DateTime now) {
            LivesConfig config = _configService.GetConfig<LivesConfig>();
            // While lives are full the regeneration time is not advanced, so spending a life from
            // full restarts the countdown from now.
            if (config.IsFull(livesModel) == true ) {
                livesModel.nextIncrementTime = now.AddSeconds(config.incrementTimeIntervalSeconds);
            }

            livesModel.lives--;
            livesModel.lives = Mathf.Max(0, livesModel.lives);
        }
    }
}
