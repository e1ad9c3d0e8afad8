/*
 * Scene component of a plain bouncer, holding the sprite that the removal animation receives.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class BouncerBehaviour : DataBehaviour<BouncerData>
    {
        public SpriteRenderer spriteRenderer;
    }
}
