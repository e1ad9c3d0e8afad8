/*
 * Loads the scoring config into the score model and tells the UI to show a score of zero. It must
 * run before any command reads chain rewards or combo multipliers.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using alsanor.spiritbubbles.gameplay.config;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class SetupScoreCommand : BaseCommand
    {
        [Inject]
        public ScoreModel _scoreModel { private get; set; }

        [Inject]
        public GameplayUISignals _gameplayUISignals { private get; set; }

        [Inject]
        public application.ConfigService _configService { private get; set; }

        public void Execute()
        {
            application.ScoringConfig config = _configService.GetConfig<application.ScoringConfig>();
            _scoreModel.Setup(config);

            _gameplayUISignals.toUI.updateScore.Dispatch(0);
        }
    }
}
