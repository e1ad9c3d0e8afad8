/*
 * Loads and starts a gameplay level. It loads the level config by name with the tier overrides,
 * applies any resource-reward override to the start parameters, and sets up the level. Then it
 * reports that the Gameplay context finished loading and runs StartLevelCommand. The load_level
 * performance measurement covers config loading and setup, but not the level start.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.injector.api;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayStartupCommand : BaseAsyncCommand
	{
		[Inject] public ApplicationSignals _applicationSignals { private get; set; }
		[Inject] public CommandFactory _commandFactory { private get; set; }

		public Coroutine ExecuteAsync(GameplayStartParameters data)
		{
			return StartCoroutine(Run(data));
		}

		IEnumerator Run(GameplayStartParameters data)
		{
			LevelTierOverrides overrides = data.overrides;
			var isTierPathValid = data.tierPath.IsValid();
			// The measurement is labelled with the tier path text, and its last argument is true
			// when that path is invalid.
			var trackPerformanceCommand = _commandFactory.Get<TrackPerformanceCommand>().Start("load_level", data.tierPath.ToString(), !isTierPathValid);
			var loadConfigCommand = _commandFactory.Get<LoadLevelConfigCommand>();
			yield return loadConfigCommand.ExecuteAsync(data.levelName, overrides);
			var config = loadConfigCommand.result;

			// A null override keeps the parameters' own rewards. Otherwise the override replaces
			// them before SetupLevelCommand reads the data.
			if(overrides.resourceRewards != null)
			{
				data.resourceRewards = overrides.resourceRewards;
				SBDebug.AddBreadcrumb("Patching resource rewards.");
			}

			yield return _commandFactory.Get<SetupLevelCommand>().ExecuteAsync(data, config);
			trackPerformanceCommand.Stop();
			_applicationSignals.contextFinishedLoading.Dispatch("Gameplay");

			yield return _commandFactory.Get<StartLevelCommand>().ExecuteAsync(config);
		}
	}
}
