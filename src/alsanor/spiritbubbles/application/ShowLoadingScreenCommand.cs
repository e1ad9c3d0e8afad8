/*
 * Shows the loading screen for the current city while input is blocked. If one is already shown,
 * it only raises the display count. Otherwise it loads the animator scene and one of the city's
 * loading-screen art scenes additively. It wires the art and the hint into the animator, plays the
 * show animation, and then passes the animator to LoadingRoot.Show, which loads the Loading scene.
 * A city without loading screens falls back to the plain Loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using alsanor.spiritbubbles.city;
using Alsanor.SignalAlsanor.Patterns;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
	public class ShowLoadingScreenCommand : AsyncCommand
	{
		[Inject]
		public ContentService _contentService { private get; set; }
		[Inject]
		public CommandFactory _commandFactory { private get; set; }
		[Inject]
		public IBlockInputEngine _blockInputEngine { private get; set; }
		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		protected override IEnumerator Run()
		{
			if (LoadingRoot.IsBeingDisplayedOrLoaded())
			{
				// Raises the display count without loading anything, so a matching Hide is still
				// needed.
				LoadingRoot.Show();
				yield break;
			}

			var blockToken = _blockInputEngine.LockInput("ShowLoadingScreenCommand");

			var loadingScreens = _contentService.GetCurrentCityContent().GetLoadingScreens();
			CityArtLoadingScreenAnimator loadingScreenAnimator = null;
			if (loadingScreens.Count == 0) 
			{
				var worldCityConfig = _contentService.GetCurrentCityContent().GetWorldCityConfig();
				// Only cities not flagged ciOnly log a missing loading screen.
				if (!worldCityConfig.ciOnly)
				{
					SBDebug.LogError("No loading screens for city", "City: " + worldCityConfig.cityId);
				}
			}
			else 
			{
				// async load animator scene
				var loadAnimatorSceneCommand = _commandFactory.Get<LoadSceneAdditiveCommand<LoadingScreenAnimatorRoot>>();
				yield return loadAnimatorSceneCommand.ExecuteAsync(null);

				// The animator comes from the scene root of the animator scene that was just
				// loaded additively.
				loadingScreenAnimator = loadAnimatorSceneCommand.LoadedSceneRoot.animator;

				// load loading city art scene
				var loadingScreenId = loadingScreens.Any();
				yield return _contentService.GetCurrentCityContentLoader().LoadCityScene(loadingScreenId);
				var loadingScreenArtRoot = SceneRoot.GetInstance<LoadingScreenArtRoot>();

				// setup animator
				var hintText = AreHintsUnlocked() ? GetHintText() : string.Empty;
				// Empty hint text selects the panel without hints.
				loadingScreenAnimator.SetHintAndStartLoadingLabelAnimation(hintText);
				// The art image is moved under the animator, so from here on it moves with the
				// animator.
				loadingScreenAnimator.SetBackgroundArt(loadingScreenArtRoot.backgroundImage);

				// clean up
				loadingScreenAnimator.Unparent();
				// only destroy the art loaded, do not unload the scene
				GameObject.Destroy(loadAnimatorSceneCommand.LoadedSceneRoot);
				GameObject.Destroy(loadingScreenArtRoot);

				// start show animation
				yield return loadingScreenAnimator.PlayShowAnimation();
			}
			// Playing the show animation first lets the art cover the screen before LoadingRoot
			// loads the Loading scene. The animator, now a root object, is then kept across that
			// load by DontDestroyOnLoad.
			LoadingRoot.Show(loadingScreenAnimator);

			yield return null; // wait a frame so that the texture is no longer used

			_blockInputEngine.UnlockInput(blockToken);
		}

		private bool AreHintsUnlocked() 
		{
			if (_userDataModel.progress != null)
			{
				var maxTierPath = _userDataModel.progress.GetMaxTierPath();
				// For example, city 1 at level 11 unlocks hints, city 1 at level 10 does not, and
				// any city above 1 does.
				if (maxTierPath.City > 1 || maxTierPath.Level > 10)
				{
					return true;
				}
			}
			return false;
		}

		private static string GetHintText() 
		{
			var loadingHints = new List<string>() 
			{
				LocaKeys.HINT_tip_general_1,
				LocaKeys.HINT_tip_general_2,
				LocaKeys.HINT_tip_general_3,
				LocaKeys.HINT_tip_general_4,
				LocaKeys.HINT_tip_general_5
			};

			// The key chosen by Any() is localized.
			return L.Format(loadingHints.Any());
		}
	}
}
