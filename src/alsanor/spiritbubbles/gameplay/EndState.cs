/*
 * Drives the end of a level. It waits for the last shot bubble, and when the objective is not
 * complete also for falling bubbles and running boosts and power-ups. A completed objective leads
 * to celebration and rewards; a failed one leads to the failure sequence. That sequence can
 * restart this whole routine or return to ShootingState after extra shots were bought. Otherwise
 * both outcomes end with round tracking, a GameLogic pause and the results sequence.
 */
using System.Collections;
using strange.extensions.injector.api;
using UnityEngine;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.city;

namespace alsanor.spiritbubbles.gameplay
{
	public class EndState : State
	{
		[Inject] public CoroutineRunner _coroutineRunner { private get; set; }
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }
		[Inject] public CommandFactory _commandFactory { private get; set; }
		[Inject] public ObjectivesModel _objectivesModel { private get; set; }
		[Inject] public ICannonEngine _cannonEngine { private get; set; }
		[Inject] public ICompanionEngine _companionEngine { private get; set; }
		[Inject] public GameplayUISignals _gameplayUISignals { private get; set; }

		/// <summary>
		/// Keeps repeated failure passes from restarting the losing animations, and lets cheering
		/// play only after a loss animation.
		/// </summary>
		bool _isCharacterFailAnimationActive;

		protected override void HandleStart(State previousState)
		{
			StartEndOfLevelRoutine();
		}

		void StartEndOfLevelRoutine()
		{
			_coroutineRunner.StartRoutine(EndOfLevelRoutine());
		}

		IEnumerator EndOfLevelRoutine()
		{
			yield return _commandFactory.Get<WaitForShotBubbleCommand>().ExecuteAsync();

			// IsComplete is checked again below rather than reusing this result, so a change
			// during these waits still leads to the celebration branch.
			if (!_objectivesModel.IsComplete) {
				yield return _commandFactory.Get<WaitForFallingBubblesCommand>().ExecuteAsync();
				yield return _commandFactory.Get<WaitForBoostsAndPowerupsCommand>().ExecuteAsync();
			}

			if (_objectivesModel.IsComplete) {
				_commandFactory.Get<FadeGameplayBackgroundMusicCommand>().Execute(Sounds.Music.GAMEPLAY_MUSIC_FADE_OUT_VOLUME);
				_gameplayUISignals.toUI.setPauseButtonEnabled.Dispatch(false);
				// The out-of-shots scene may not be loaded, so it is hidden only when an instance
				// exists.
				var outOfShotsRoot = SceneRoot.GetInstance<GameplayOutOfShotsRoot>();
				if (outOfShotsRoot != null)
				{
					outOfShotsRoot.Hide();
				}
				yield return _commandFactory.Get<CelebrationCommand>().ExecuteAsync();
			}

			// Results are compiled after the celebration and before any rewards. The same
			// parameters then feed rewards, tracking and the results sequence.
			GameplayResultsParameters gameplayResultsParameters = _commandFactory.Get<CompileGameplayResultsCommand>().Execute();
			_gameplayNoAllocCommands.UpdateGatheredResourcesCommand.Execute();

			if (_objectivesModel.IsComplete) {
				_commandFactory.Get<CelebrationAndRewardsCommand>().Execute(gameplayResultsParameters);
			}
			else {
				StartLosingAnimationsForCharacters();
				var objectiveFailedSequence = _commandFactory.Get<ObjectiveFailedSequenceCommand>();
				yield return objectiveFailedSequence.ExecuteAsync();
				// A restart starts a fresh coroutine and ends this one, so every wait and
				// objective check runs again. The losing-animation flag keeps the animations from
				// starting twice.
				if (objectiveFailedSequence.ShouldRestartDueToChanges) {
					StartEndOfLevelRoutine();
					yield break;
				}
				// Bought extra shots return play to ShootingState and skip tracking and results;
				// cheering replaces the losing animations first.
				if (objectiveFailedSequence.HasPurchasedExtraShots) {
					StartCheeringAnimationsForCharacters();
					ChangeState(new ShootingState());
					yield break;
				}
			}

			_commandFactory.Get<TrackEndRoundCommand>().Execute(gameplayResultsParameters, false);
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);
			yield return _commandFactory.Get<ResultsSequenceCommand>().ExecuteAsync(gameplayResultsParameters);
		}

		void StartLosingAnimationsForCharacters()
		{
			if (!_isCharacterFailAnimationActive) {
				_cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Losing);
				_companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Losing);
				_isCharacterFailAnimationActive = true;
			}
		}

		// mirrors StartLosingAnimationsForCharacters
		void StartCheeringAnimationsForCharacters()
		{
			if (_isCharacterFailAnimationActive) {
				_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Voice.RACCOON_CELEBRATION, immediate: true);
				_cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Cheer);
				_companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Cheer);
				_isCharacterFailAnimationActive = false;
			}
		}
	}
}
