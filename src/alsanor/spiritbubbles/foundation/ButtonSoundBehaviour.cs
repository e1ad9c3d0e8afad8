/*
 * Tags a button with the kind of click sound it gets, or none.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.foundation {
   public class ButtonSoundBehaviour : MonoBehaviour {
      public enum Type {
         None = 0 ,
         Normal ,
         Big ,
      }

      public Type type;
   }
}
