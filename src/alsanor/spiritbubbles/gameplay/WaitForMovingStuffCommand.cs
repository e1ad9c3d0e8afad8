/*
 * Waits until movement settles. Every half second of unscaled time it asks the sensor whether
 * anything is still moving. It finishes after four checks that find no movement, after 20 seconds
 * in total, or as soon as gameplay or objective state changes, which also sets
 * WasAbortedDueToGameplayOrObjectiveChanges. Its listeners are added at the start and removed when
 * it finishes.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class WaitForMovingStuffCommand : AsyncCommand
	{
		private const float WAIT_TIME_BETWEEN_CHECKS = 0.5f;
		private const float MAXIMUM_WAIT_TIME = 20f;
		private const int MAXIMUM_CHECKS_WITHOUT_MOVEMENT = 4;

		public bool WasAbortedDueToGameplayOrObjectiveChanges { get; private set; }

		[Inject]
		public GameplaySignals _gameplaySignals { private get; set; }

		[Inject]
		public IUpdateEngine _updateEngine { private get; set; }

		[Inject]
		public IMovingElementsSensorEngine _movingElementsSensorEngine { private get; set; }

		private float _checkTimer;
		private float _totalWaitTime;
		private int _checksWithoutMovement;

		public WaitForMovingStuffCommand ()
		{
		}

		protected override IEnumerator Run ()
		{
			_checksWithoutMovement = 0;
			_checkTimer = 0f;
			_totalWaitTime = 0f;

			_updateEngine.UnscaledUpdateSignal.AddListener(HandleUnscaledUpdate);
			_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
			_gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChanged);

			while (IsWaiting)
				yield return null;

			_updateEngine.UnscaledUpdateSignal.RemoveListener(HandleUnscaledUpdate);
			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
			_gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChanged);
		}

		private void HandleUnscaledUpdate (float dt)
		{
			_checkTimer += dt;
			_totalWaitTime += dt;

			// Strictly greater, so each check runs on the first frame past half a second;
			// resetting to zero then drops the overshoot.
			if (_checkTimer > WAIT_TIME_BETWEEN_CHECKS)
			{
				CheckForMovingStuff();
				_checkTimer = 0f;
			}
		}

		private void HandleGameplayStateChanged ()
		{
			WasAbortedDueToGameplayOrObjectiveChanges = true;
		}

		private void HandleObjectiveStateChanged ()
		{
			WasAbortedDueToGameplayOrObjectiveChanges = true;
		}

		private void CheckForMovingStuff ()
		{
			if (!_movingElementsSensorEngine.HasMovingElements())
			{
				// Counts idle checks in total, not in a row, because a check that sees movement
				// does not reset the count. The sequence idle, moving, idle, idle, idle ends at
				// the fifth check, after about 2.5 seconds.
				_checksWithoutMovement++;
			}
		}

		private bool IsWaiting {
			get {
				return !WasAbortedDueToGameplayOrObjectiveChanges &&
					_totalWaitTime < MAXIMUM_WAIT_TIME &&
					_checksWithoutMovement < MAXIMUM_CHECKS_WITHOUT_MOVEMENT;
			}
		}
	}
}
