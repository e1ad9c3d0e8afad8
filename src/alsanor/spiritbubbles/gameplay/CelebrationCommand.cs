/*
 * Plays the level-won celebration. It starts the winning animations for cannon and companion and
 * the objective, fireworks and voice sounds, then waits for the objective-complete animation. It
 * does not finish until at least two seconds of real time have passed since it began.
 */
using System.Collections;
using UnityEngine;

using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay
{
	public class CelebrationCommand : AsyncCommand
	{
		const float MINIMUM_CEREMONIAL_TIME = 2.0f;

		[Inject] public CommandFactory _commandFactory { protected get; set; }
		[Inject] public CannonModel _cannonModel { private get; set; }
		[Inject] public ICannonEngine _cannonEngine { private get; set; }
		[Inject] public ICompanionEngine _companionEngine { private get; set; }
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		protected override IEnumerator Run()
		{
			float timeStarted = Time.realtimeSinceStartup;
			_cannonModel.SnapshotStateBeforeFireworks();

			_cannonEngine.PlayCharacterAnimation(CannonCharacterAnimation.Winning);
			_companionEngine.PlayCharacterAnimation(CompanionCharacterAnimation.Winning);

			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.OBJECTIVE_COMPLETE, immediate: true);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.FIREWORKS, immediate: true);
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Voice.RACCOON_CELEBRATION_LEVEL_WON, immediate: true);

			yield return _commandFactory.Get<ShowObjectiveCompleteAnimationCommand>().ExecuteAsync();

			// Real time is used, so the minimum also holds when the time scale is zero or slowed.
			// If the objective animation took 1.5 s, this waits about 0.5 s more; if it took 3 s,
			// the loop ends at once.
			while(Time.realtimeSinceStartup < timeStarted + MINIMUM_CEREMONIAL_TIME)
			{
				yield return null;
			}
		}
	}
}
