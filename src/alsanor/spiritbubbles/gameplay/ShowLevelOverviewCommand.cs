/*
 * Plays the level overview camera pan. The camera is moved up by the distance the level scroll
 * allows, then slides back down to its start position, and a tap or drag speeds up the rest. The
 * scroll model is held in WaitingForOverviewToFinish during the pan and restored at the end. The
 * routine does not finish while the time scale is zero.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class ShowLevelOverviewCommand : AsyncCommand
	{
		const float OVERVIEW_SPEED = 3f;
		const float QUICK_OVERVIEW_COEFFICIENT = 12;
		const float MAX_WAIT_TIME = 3f;

		private bool _hasTappedOrDragged;

		[Inject] public LevelScrollModel _levelScrollModel { private get; set; }
		[Inject] public IGameplayInputEngine _gameplayInputEngine { private get; set; }
		[Inject] public IGameplayCameraEngine _gameplayCameraEngine{ private get; set; }
		[Inject] public ILevelScrollEngine _levelScrollEngine { private get; set; }
		[Inject] public GameplayUISignals _gameplayUISignals { private get; set; }

		protected override IEnumerator Run()
		{
			_hasTappedOrDragged = false;
			_gameplayInputEngine.TapSignal.AddListener(HandleTap);
			_gameplayInputEngine.DragSignal.AddListener(HandleDrag);
			var skipDialogRoot = SceneRoot.GetInstance<GameplayScrollSkipDialogRoot>();
			skipDialogRoot.Show();

			// The previous scroll state is saved here and written back once the camera is in
			// place.
			var oldLevelScrollState = _levelScrollModel.state;
			_levelScrollModel.state = LevelScrollState.WaitingForOverviewToFinish;
			var cameraTransform = _gameplayCameraEngine.GetCamera().transform;
			var targetPosition = cameraTransform.position;
			// The target is the camera's current position, so the pan starts above it by
			// DistanceAllowedToMove.
			cameraTransform.position += Vector3.up * _levelScrollEngine.DistanceAllowedToMove;

			// The camera slides at 3 units per second of scaled time, so a 12-unit distance takes
			// about 4 s without input.
			while (cameraTransform.position.y > targetPosition.y &&
				   !_hasTappedOrDragged)
			{
				cameraTransform.Translate(Vector3.down * OVERVIEW_SPEED * Time.deltaTime);
				yield return null;
			}

			_gameplayInputEngine.TapSignal.RemoveListener(HandleTap);
			_gameplayInputEngine.DragSignal.RemoveListener(HandleDrag);
			skipDialogRoot.Hide();

			// After a skip, a tween covers the rest at twelve times the normal speed, capped at 3
			// s. For 9 units left, that is 9 / (3 × 12) = 0.25 s.
			if (cameraTransform.position.y > targetPosition.y)
			{
				var quickLeftOverviewTime = (cameraTransform.position.y - targetPosition.y) / (OVERVIEW_SPEED * QUICK_OVERVIEW_COEFFICIENT);
				quickLeftOverviewTime = Mathf.Min(quickLeftOverviewTime, MAX_WAIT_TIME);
				yield return cameraTransform.DOMove(targetPosition, quickLeftOverviewTime).WaitForCompletion();
			}

			_gameplayUISignals.toUI.setPauseButtonEnabled.Dispatch(false);
			bool sentWarning = false;
			// Waits out a zero time scale, such as the pause menu the warning names, and logs the
			// warning only once.
			while (Time.timeScale <= 0)
			{
				if (!sentWarning)
				{
					SBDebug.LogWarning("Pause overview routine because of pause menu!");
					sentWarning = true;
				}
				yield return null;
			}

			// Snapping to the target removes any overshoot below it left by the last per-frame
			// step of the slide loop.
			cameraTransform.position = targetPosition;
			_levelScrollModel.state = oldLevelScrollState;
		}

		void HandleTap(Vector2 position)
		{
			_hasTappedOrDragged = true;
		}

		void HandleDrag(Vector2 position, GameplayInputEngine.DragInputState dragInputState)
		{
			_hasTappedOrDragged = true;
		}
	}
}
