/*
 * Turns a sound request into a call on the injected audio engine. Callers either pass an id to the
 * short Execute, which fills a Data with variation 0, volume and pitch 1 and no ducking, or build
 * a Data through its Configure methods. Execute(Data) then sends that Data to PlaySFX or
 * PlayMusic, chosen by isSFX.
 */
using UnityEngine;
using System;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application {
   public class PlaySoundCommand : BaseCommand {
      [Inject]
      public IAudioEngine _audioEngine { private get; set; }

      // sounds always play at once and are not capped here; immediate and maxSimultaneous are taken for callers written for a queued player
      public void Execute(string soundId, bool isSFX = true, bool immediate = true ) {
         PlaySoundCommand.Data data = new PlaySoundCommand.Data();
         data.isSFX = isSFX;
         data.soundId = soundId;
         data.variationIndex = 0;
         data.volume = 1f;
         data.pitch = 1f;
         data.duck = false;

         Execute ( data );
      }

      public void Execute( Data data ) {
         // The music path drops duck, since PlayMusic takes no ducking flag.
         if( data.isSFX ) {
            _audioEngine.PlaySFX ( data.soundId , data.duck , data.variationIndex , data.pitch , data.volume );
         }
         else {
            _audioEngine.PlayMusic ( data.soundId , data.variationIndex , data.pitch , data.volume );
         }
      }



      public struct Data {
         public bool isSFX;
         public string soundId;
         public int variationIndex;
         public float volume;
         public float pitch;
         public bool duck;

         /// <summary>
         /// Random.Range on ints excludes the max, so variations = 3 picks 0, 1 or 2, and the
         /// default of 1 always picks 0.
         /// </summary>
         public Data ConfigureAsSFX( string sound, float volume = 1f, float pitch = 1f, int variations = 1, int maxSimultaneous = 0) {
            int variationIndex = UnityEngine.Random.Range ( 0 , variations );
            return ConfigureAsSFXVariation ( sound , variationIndex , volume , pitch );
         }

         /// <summary>
         /// Sets the fields on this struct and returns a copy of it.
         /// </summary>
         public Data ConfigureAsSFXVariation( string soundId, int variationIndex, float volume = 1f, float pitch = 1f ) {
            this.isSFX = true;
            this.soundId = soundId;
            this.variationIndex = variationIndex;
            this.volume = volume;
            this.pitch = pitch;
            this.duck = false;

            return this;
         }

         /// <summary>
         /// variationIndex and duck are not set here, so they keep whatever values the struct
         /// already held.
         /// </summary>
         public Data ConfigureAsMusic( string soundId, float volume = 1f, float pitch = 1f ) {
            this.isSFX = false;
            this.soundId = soundId;
            this.volume = volume;
            this.pitch = pitch;

            return this;
         }

      }
   }
}
