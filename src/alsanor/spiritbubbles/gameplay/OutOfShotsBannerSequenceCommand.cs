/*
 * Shows the out-of-shots banner, loading its scene additively when no instance exists. The banner
 * stays up until 1.2 s of unscaled time have passed or the objectives become complete, and
 * completion also sets ShouldRestartDueToChanges for the caller. Both listeners are attached
 * before the scene load, so loading time counts toward the display time.
 */
using System.Collections;
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class OutOfShotsBannerSequenceCommand : AsyncCommand
	{
		const float BANNER_DISPLAY_TIME = 1.2f;
		/// <summary>
		/// Accumulates unscaled frame time, so the banner times out even while the time scale is
		/// zero.
		/// </summary>
		float _bannerDisplayTimeCountdown;
		bool _bannerShouldHide = false;

		public bool ShouldRestartDueToChanges { get; private set; }

		[Inject] public CommandFactory _commandFactory { private get; set; }
		[Inject] public GameplaySignals _gameplaySignals { private get; set; }
		[Inject] public ObjectivesModel _objectivesModel { private get; set; }
		[Inject] public IUpdateEngine _updateEngine { private get; set; }

		protected override IEnumerator Run()
		{
			_gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChanged);
			_updateEngine.UnscaledUpdateSignal.AddListener(HandleUnscaledUpdate);

			var outOfShotsRoot = SceneRoot.GetInstance<GameplayOutOfShotsRoot>();
			if (!outOfShotsRoot)
			{
				var command = _commandFactory.Get<LoadSceneAdditiveCommand<GameplayOutOfShotsRoot>>();
				yield return command.ExecuteAsync();
				outOfShotsRoot = command.LoadedSceneRoot;
			}

			outOfShotsRoot.Show();

			// At 60 fps the timeout flag is set on the frame where the accumulated time first
			// exceeds 1.2 s, around the 73rd frame.
			while (!_bannerShouldHide && !ShouldRestartDueToChanges) {
				yield return null;
			}

			// The listeners stay attached until the hide finishes, so a completion during the hide
			// animation still sets the restart flag.
			yield return outOfShotsRoot.Hide();

			_gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChanged);
			_updateEngine.UnscaledUpdateSignal.RemoveListener(HandleUnscaledUpdate);
		}

		void HandleObjectiveStateChanged()
		{
			if (_objectivesModel.IsComplete) {
				ShouldRestartDueToChanges = true;
			}
		}

		void HandleUnscaledUpdate(float dt)
		{
			_bannerDisplayTimeCountdown += dt;
			if (!_bannerShouldHide && _bannerDisplayTimeCountdown > BANNER_DISPLAY_TIME) {
				_bannerShouldHide = true;
			}
		}
	}
}
