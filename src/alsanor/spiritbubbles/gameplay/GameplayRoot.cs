/*
 * Entry point of the gameplay scene. Startup passes the start parameters to a
 * GameplayStartupCommand and returns its coroutine so callers can wait on it, and
 * post-construction resets the sorting layer index provider.
 */
using UnityEngine;
using Alsanor.Signals;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;
using alsanor.spiritbubbles.city.config;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayRoot : SceneRoot
	{
		[Inject]
		public CommandFactory _commandFactory{ private get; set; }

		public Coroutine Startup(GameplayStartParameters data)
		{
			return _commandFactory.Get<GameplayStartupCommand>().ExecuteAsync(data);
		}

		public override void OnPostConstruct()
		{
			SortingLayerIndexProvider.Reset();
		}
	}
}
