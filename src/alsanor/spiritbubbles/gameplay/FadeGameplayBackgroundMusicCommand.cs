/*
 * Fades the gameplay background music towards the given end volume through the audio engine.
 */
using strange.extensions.injector.api;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
	public class FadeGameplayBackgroundMusicCommand : BaseCommand
	{
		[Inject]
		public IAudioEngine _audioEngine {private get; set;}

		public void Execute(float endVolume)
		{
			_audioEngine.FadeMusic(Sounds.Music.GAMEPLAY_BACKGROUND_MUSIC, 0, endVolume);
		}
	}
}
