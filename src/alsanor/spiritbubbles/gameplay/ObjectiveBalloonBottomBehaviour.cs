/*
 * Links a balloon's bottom part to its main balloon behaviour.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class ObjectiveBalloonBottomBehaviour : MonoBehaviour
  {
    public ObjectiveBalloonBehaviour balloonBehaviour;
  }
}
