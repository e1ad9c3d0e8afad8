/*
 * Waits until the gameplay state model has no active shot bubble. It finishes at once if none is
 * active; otherwise it rechecks on each gameplay state change and ends on the next frame after the
 * bubble clears, removing its listener.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class WaitForShotBubbleCommand : AsyncCommand
	{
		private bool _canContinue;

		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }

		[Inject]
		public GameplaySignals _gameplaySignals { private get; set; }

		public WaitForShotBubbleCommand() : base()
		{
		}

		protected override IEnumerator Run()
		{
			// Subscribes before the first check, so a state change that clears the bubble during
			// this run still releases the loop.
			_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);

			if (_gameplayStateModel.activeShotBubble == null)
			{
				_canContinue = true;
			}

			while (!_canContinue)
			{
				yield return null;
			}

			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
		}

		private void HandleGameplayStateChanged()
		{
			if (_gameplayStateModel.activeShotBubble == null)
			{
				_canContinue = true;
			}
		}
	}
}
