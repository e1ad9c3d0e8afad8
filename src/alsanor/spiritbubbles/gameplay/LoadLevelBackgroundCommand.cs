/*
 * Loads a level's background scene through the current city's content loader. If the loaded scene
 * has a LevelBackgroundRoot, its camera and parallax coefficient go to the background engine.
 * Callers can yield on the returned coroutine to wait for both steps.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class LoadLevelBackgroundCommand : BaseAsyncCommand
	{
		[Inject]
		public ContentService _contentService { private get; set; }

		[Inject]
		public ILevelBackgroundEngine _levelBackgroundEngine { private get; set; }

		public Coroutine ExecuteAsync(string backgroundId)
		{
			return StartCoroutine(Run(backgroundId));
		}

		private IEnumerator Run(string backgroundId)
		{
			// A null or empty id skips both the loading and the binding.
			if (string.IsNullOrEmpty(backgroundId))
			{
				yield break;
			}

			yield return _contentService.GetCurrentCityContentLoader().LoadCityScene(backgroundId);

			// a background scene without a root brings no camera to bind
			LevelBackgroundRoot levelBackgroundRoot = SceneRoot.GetInstance<LevelBackgroundRoot>();
			if (levelBackgroundRoot != null)
			{
				_levelBackgroundEngine.BindCamera(levelBackgroundRoot.sceneCamera, levelBackgroundRoot.parallaxCoefficient);
			}
		}
	}
}
