/*
 * Opening the delimiter hides its sprite and disables its collider. Closing it turns both back on.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class FireObjectiveDelimiterBehaviour : DataBehaviour<FireObjectiveDelimiterData>
  {
    public SpriteRenderer sprite;
    public Collider2D collider;

    public void SetIsOpen(bool isOpen)
    {
      sprite.enabled = !isOpen;
      collider.enabled = !isOpen;
    }
  }
}
