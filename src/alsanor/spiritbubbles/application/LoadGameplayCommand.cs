/*
 * Loads the Gameplay scene for one level. It logs a breadcrumb, resets the time scale, shows the
 * loading screen, loads the scene, and hands the start parameters to GameplayRoot.Startup.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application {
	public class LoadGameplayCommand : BaseAsyncCommand
	{
		[Inject]
		public CommandFactory _commandFactory { private get; set; }

		public UnityEngine.Coroutine ExecuteAsync(GameplayStartParameters data)
		{
			return StartCoroutine(Run(data));
		}

		IEnumerator Run(GameplayStartParameters data)
		{
			string loadingMessage = "Loading level: " + data.levelName;
			// data and its tierPath must be non-null. The breadcrumb gains nodePath and tier only
			// when IsValid returns true.
			if (data.tierPath.IsValid())
				loadingMessage += ", nodePath: " + data.tierPath.nodePath + ", tier: " + data.tierPath.tier;

			SBDebug.AddBreadcrumb(loadingMessage);

			ApplicationController.SetTimeScaleToOne();
			yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync();

			yield return SceneManager.LoadSceneAsync("Gameplay");

			yield return SceneRoot.GetInstance<GameplayRoot>().Startup(data);
		}
	}
}
