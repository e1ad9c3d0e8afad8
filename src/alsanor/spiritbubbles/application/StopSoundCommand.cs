/*
 * Asks the injected audio engine to stop sound effects playing the given id.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
   public class StopSoundCommand : BaseCommand {
      [Inject]
      public IAudioEngine _audioEngine { private get; set; }

      public void Execute(string soundId ) {
         _audioEngine.StopSFX ( soundId );
      }
   }
}
