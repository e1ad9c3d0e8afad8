/*
 * On Awake, gives each Button under this object, inactive ones included, a click listener that
 * plays a sound effect. The sound depends on an optional ButtonSoundBehaviour on the same object:
 * a missing component or Normal gives the small click, Big gives the big click, and None adds no
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace alsanor.spiritbubbles.foundation {
   public class ButtonSoundInitializer : MonoBehaviour {
      void Awake() {
         Button[] buttonList = GetComponentsInChildren<Button> ( true );
         foreach( Button button in buttonList ) {
            UnityEngine.Events.UnityAction buttonClickAction = null;

            ButtonSoundBehaviour soundBehaviour = button.GetComponent<ButtonSoundBehaviour>();
            if( soundBehaviour == null ) {
               buttonClickAction = PlaySmallButtonSound;
            } else {
               switch( soundBehaviour.type ) {
               case ButtonSoundBehaviour.Type.None:
                  break;

               case ButtonSoundBehaviour.Type.Normal:
                  buttonClickAction = PlaySmallButtonSound;
                  break;

               case ButtonSoundBehaviour.Type.Big:
                  buttonClickAction = PlayBigButtonSound;
                  break;

               // Catches values outside the enum; it logs the value and leaves the button with no
               // listener.
               default:
                  SBDebug.LogError ( "Unknown button sound behaviour type: " + soundBehaviour.type );
                  break;
               }
            }


            if( buttonClickAction != null ) {
               button.onClick.AddListener( buttonClickAction );
            }
            
            
         }
      }

      void PlaySmallButtonSound() {
         // Pitch is drawn anew on each click, from 0.8 to 1, so repeated clicks sound slightly
         // different.
         AudioEngine.Instance.PlaySFX ( Sounds.UI.SMALL_BUTTON_CLICK , variationIndex: 0 , pitch: Random.Range( 0.8f , 1f ) );
      }

      void PlayBigButtonSound() {
         // The variation index excludes the upper bound, so a count of 3 picks 0, 1 or 2.
         AudioEngine.Instance.PlaySFX ( Sounds.UI.BIG_BUTTON_CLICK , variationIndex: Random.Range( 0 , Sounds.UI.BIG_BUTTON_CLICK_VARIATIONS ) , pitch: 1f );
      }
   }
}
