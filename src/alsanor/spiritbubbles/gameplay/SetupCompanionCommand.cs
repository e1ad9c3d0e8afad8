/*
 * Prepares the companion for a level as a coroutine. It looks up the companion config for the
 * level's designated power-up type and enables the UI gauge only if that config exists. It then
 * either loads the Spine character, installs it and resets the companion model, or disables the
 * model and hides the figure. ExecuteAsync returns the Coroutine, so a caller can yield on it
 * until loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class SetupCompanionCommand : BaseAsyncCommand
    {
        private const float DEFAULT_NEEDED_FOR_SPAWN = 4.2f; // collected amount needed before a power-up is spawned
        
        [Inject]
        public GameplayUISignals _gameplayUISignals { private get; set; }

        [Inject]
        public CompanionModel _companionModel { private get; set; }

        [Inject]
        public ICompanionEngine _companionEngine { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }

        [Inject]
        public ContentService _contentService { private get; set; }

        public SetupCompanionCommand()
        {
        }

        public Coroutine ExecuteAsync(LevelConfig levelConfig, string companionId)
        {
            return _coroutineRunner.StartRoutine(Run(levelConfig, companionId));
        }

        private IEnumerator Run(LevelConfig levelConfig, string companionId)
        {
            var companionsConfig = _configService.GetConfig<CompanionsConfig>();
            var companionPowerUpType = levelConfig.designatedCompanion;
            var companionConfig = companionsConfig.ConfigForType(companionPowerUpType);
            var allSpineCharacters = _contentService.ListSpineCharacters();

            // Sent before any loading, so the gauge shows or hides even while the character is
            // still loading.
            _gameplayUISignals.toUI.setCompanionGaugeEnabled.Dispatch(companionConfig != null);

            // An unknown id is logged and replaced by a fallback id, so setup goes on instead of
            // failing.
            if (!allSpineCharacters.Contains(companionId))
            {
                SBDebug.LogError("Setup Companion with invalid Spine companion id: " + companionId, null);
                companionId = "PelicanGameplay";
            }

            if (companionConfig != null)
            {
                var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacter(companionId);
                // The model is untouched until the character has loaded, so collections that
                // arrive earlier see its previous state.
                yield return characterLoadOperation.Await();
                var character = characterLoadOperation.GetResult();
                _companionEngine.SetupWithSpineCharacter(character);
                _companionModel.isEnabled = true;
                _companionModel.powerUpType = companionPowerUpType;
                _companionModel.fillUpSpeed = companionConfig.fillUpSpeed;
                _companionModel.collected = 0;
                _companionModel.unspawnedPowerUpsCount = 0;
                // Every counter is reset, so charge never carries over between setups. The
                // threshold is the fixed default, not a config value.
                _companionModel.neededForSpawn = DEFAULT_NEEDED_FOR_SPAWN;

                _gameplayUISignals.toUI.setCompanionPowerUpType.Dispatch(companionPowerUpType);
                // The gauge starts empty, matching collected = 0.
                _gameplayUISignals.toUI.setCompanionGaugeProgress.Dispatch(0f);
            }
            else
            {
                // With no config the companion is off, so CollectForCompanionCommand adds nothing.
                _companionModel.isEnabled = false;
                _companionEngine.HideCompanion();
            }
        }
    }
}
