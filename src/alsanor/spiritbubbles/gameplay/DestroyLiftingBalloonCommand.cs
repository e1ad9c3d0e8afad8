/*
 * Pops one lifting balloon: it unlinks the balloon from its grid node in both directions, hands it
 * to the balloon engine to animate and despawn, then plays the popped sound effect.
 */
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay
{
	public class DestroyLiftingBalloonCommand : BaseNoAllocCommand
	{
		[Inject]
		public ILiftingBalloonEngine _liftingBalloonEngine { private get; set; }

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		public void Execute(LiftingBalloonData balloon)
		{
			balloon.connectedGridNode.attachedBalloons.Remove(balloon);
			balloon.connectedGridNode = null;
			_liftingBalloonEngine.DestroyBalloon(balloon);

			var playSoundData = new PlaySoundCommand.Data().
				ConfigureAsSFX(Sounds.Gameplay.LIFTING_BALLOON_POPPED, 0.5f, 1f, 1);
					
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(playSoundData);
		}
	}
}
