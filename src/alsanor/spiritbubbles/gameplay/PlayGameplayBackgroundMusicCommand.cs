/*
 * Plays the gameplay background music at its music volume constant. It configures a default
 * PlaySoundCommand.Data as music and runs the shared no-alloc play sound command.
 */
using strange.extensions.injector.api;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class PlayGameplayBackgroundMusicCommand : BaseCommand
	{
		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands {private get; set;}

		public void Execute()
		{
			var playSoundData = default(PlaySoundCommand.Data).ConfigureAsMusic(
				Sounds.Music.GAMEPLAY_BACKGROUND_MUSIC,
				Sounds.Music.GAMEPLAY_MUSIC_VOLUME
			);

			_gameplayNoAllocCommands.PlaySoundCommand.Execute(playSoundData);
		}
	}
}
